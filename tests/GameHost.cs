using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using WP7_Framework;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WP7_Framework.Tests
{
    /// <summary>
    /// Owns one Game1 on the thread that created it (OpenGL needs that) and steps it frame by frame,
    /// pressing keys and tapping as MonoGame's own input does.
    /// </summary>
    static class GameHost
    {
        /// <summary>
        /// Reaches private and static members of both the game and MonoGame.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static BlockingCollection<Action> m_cQueue;
        static Thread m_cThread;
        static Game1 m_cGame;
        static TimeSpan m_tTotal;

        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "wp7-tests-" + Environment.ProcessId);

        static GameHost()
        {
            // This is set in the static constructor, before any game starts, so this process's
            // saves land in its own temp folder, where SaveFile looks.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
        }

        public static string SaveFile => Path.Combine(SaveFolder, "RunAndJumpAndStuff Data", "saveMe.sav");

        /// <summary>Runs an action on the game's thread, starting the game as Program does if none runs.</summary>
        public static T Run<T>(Func<T> fAction)
        {
            // The first call builds the game on the game thread. RunOneFrame gives it one update
            // and draw, so it is initialized before the action runs.
            if (m_cGame == null)
            {
                m_cGame = Post(() =>
                {
                    NewStart();
                    var cGame = new Game1();
                    cGame.SetDimensions(800, 480, 0);
                    cGame.RunOneFrame();
                    return cGame;
                }).Result;
            }
            return Post(fAction).Result;
        }

        public static void Run(Action fAction) => Run(() => { fAction(); return 0; });

        /// <summary>Queues an action for the game's thread, which every game of the tests runs on.</summary>
        public static Task<T> Post<T>(Func<T> fAction)
        {
            if (m_cThread == null)
            {
                m_cQueue = new BlockingCollection<Action>();
                // One background thread runs every queued action in order, and every game shares
                // it. Being a background thread, it does not keep the test process alive.
                m_cThread = new Thread(() => { foreach (Action a in m_cQueue.GetConsumingEnumerable()) a(); }) { IsBackground = true };
                m_cThread.Start();
            }
            var cTask = new TaskCompletionSource<T>();
            // An exception goes to the task, so Result or Wait rethrows it on the test's thread,
            // wrapped in an AggregateException.
            m_cQueue.Add(() => { try { cTask.SetResult(fAction()); } catch (Exception e) { cTask.SetException(e); } });
            return cTask.Task;
        }

        /// <summary>Forgets what a start of the program leaves in the singletons, as a new process would.</summary>
        public static void NewStart()
        {
            CStateManager.GetInstance.ClearStates();
            Set(null, "instance", null, typeof(CApplicationSettings));
        }

        /// <summary>Ends the game; the next Run starts a new one, as a new start of the program.</summary>
        public static void Stop()
        {
            if (m_cGame == null) return;
            // Waiting makes the dispose finish before m_cGame is cleared and the next Run builds a
            // new game.
            Post(() =>
            {
                m_cGame.Dispose();
                CStateManager.GetInstance.ClearStates();
                // as Game.Run's loop does after each frame: the disposed game's GL context goes now, on its own thread
                return Call(null, typeof(Microsoft.Xna.Framework.Graphics.GraphicsDevice), "DisposeContexts");
            }).Wait();
            m_cGame = null;
        }

        /// <summary>Steps the game by frames of 1/60 s, drawing each, as Game.Tick does.</summary>
        public static void Frames(int nFrames)
        {
            Run(() =>
            {
                for (int i = 0; i < nFrames; ++i)
                {
                    // 10,000,000 / 60 truncates to 166666 ticks per frame. m_tTotal keeps counting
                    // across games.
                    var tStep = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
                    m_tTotal += tStep;
                    var gameTime = new GameTime(m_tTotal, tStep);
                    Call(m_cGame, "Update", gameTime);
                    Call(m_cGame, "Draw", gameTime);
                }
            });
        }

        /// <summary>
        /// Truncates: 1.2 s gives 72 frames.
        /// </summary>
        public static void Seconds(float fSeconds) => Frames((int)(fSeconds * 60));

        /// <summary>Holds the keys down for a frame, then lets them go for a frame.</summary>
        public static void Press(params Keys[] eKeys)
        {
            // Releasing for a frame afterwards turns two Presses in a row into two separate key
            // presses.
            Hold(eKeys);
            Frames(1);
            Hold();
            Frames(1);
        }

        /// <summary>
        /// The keys stay held until the next Hold; a Hold with no keys releases them all.
        /// </summary>
        public static void Hold(params Keys[] eKeys) => Call(null, typeof(Keyboard), "SetKeys", new List<Keys>(eKeys));

        /// <summary>A finger down and up at a point of the screen, which the touch panel reads as a tap.</summary>
        public static void Tap(float fX, float fY)
        {
            // Both events are queued before the single frame that reads them.
            Touch(TouchLocationState.Pressed, new Vector2(fX, fY));
            Touch(TouchLocationState.Released, new Vector2(fX, fY));
            Frames(1);
        }

        public static void Touch(TouchLocationState eState, Vector2 vPosition) =>
            Call(null, typeof(TouchPanel), "AddEvent", 1, eState, vPosition, false);

        /// <summary>The state on top of CStateManager's stack.</summary>
        public static IBaseState Top()
        {
            var cStates = (List<IBaseState>)Get(CStateManager.GetInstance, "gameStates");
            // The last item of the list is the top; an empty stack gives null.
            return cStates.Count > 0 ? cStates[cStates.Count - 1] : null;
        }

        public static Game1 Game => m_cGame;

        /// <summary>
        /// tType is needed for static fields, where cObject is null.
        /// </summary>
        public static object Get(object cObject, string szField, Type tType = null) =>
            (tType ?? cObject.GetType()).GetField(szField, All).GetValue(cObject);

        public static void Set(object cObject, string szField, object oValue, Type tType = null) =>
            (tType ?? cObject.GetType()).GetField(szField, All).SetValue(cObject, oValue);

        public static object Call(object cObject, string szMethod, params object[] oArgs) =>
            Call(cObject, cObject.GetType(), szMethod, oArgs);

        public static object Call(object cObject, Type tType, string szMethod, params object[] oArgs)
        {
            for (Type t = tType; t != null; t = t.BaseType)
            {
                // Matches on name and argument count only, so the first overload with that count
                // wins. DeclaredOnly, together with the walk up BaseType, also reaches private
                // methods of base classes.
                MethodInfo m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == szMethod && x.GetParameters().Length == oArgs.Length);
                if (m != null) return m.Invoke(cObject, oArgs);
            }
            throw new MissingMethodException(tType.Name, szMethod);
        }
    }
}
