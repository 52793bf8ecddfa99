/*
 * Runs the real Program.Main on the host and polls the top state from the test thread until the
 * main menu appears, then checks that Escape ends Main. The local Top returns null when reading
 * the state stack throws ArgumentOutOfRangeException, which can happen while the game is changing
 * states. A second test checks that Ctrl+F switches full screen once per press.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace WP7_Framework.Tests
{
    public class StartTests
    {
        /// <summary>The top state, read from outside the game's loop while it may be changing.</summary>
        static IBaseState Top()
        {
            try { return GameHost.Top(); } catch (ArgumentOutOfRangeException) { return null; }
        }

        [Fact]
        public async Task ProgramStartsOnTheSplashThenReachesTheMainMenu()
        {
            GameHost.Stop();
            GameHost.NewStart();
            Type tProgram = typeof(Game1).Assembly.GetType("WP7_Framework.Program");
            // The task completes when Main returns.
            var cMain = GameHost.Post(() => GameHost.Call(null, tProgram, "Main", (object)new string[0]));

            var tWatch = System.Diagnostics.Stopwatch.StartNew();
            bool bSawSplash = false;
            // The polling gives up after 30 seconds, checking every 20 milliseconds.
            while (!(Top() is CMainMenuState) && tWatch.Elapsed.TotalSeconds < 30)
            {
                // The splash may be on top only briefly, so every poll records whether it was
                // seen.
                bSawSplash |= Top() is CSplashState;
                Thread.Sleep(20);
            }
            Assert.True(bSawSplash);
            Assert.IsType<CMainMenuState>(Top());
            Assert.Equal(800, Game1.graphics.PreferredBackBufferWidth);

            // Escape on the main menu ends the game: Program.Main returns
            Thread.Sleep(1000);
            GameHost.Hold(Keys.Escape);
            // WhenAny yields cMain only if Main returned within ten seconds.
            Assert.Same(cMain, await Task.WhenAny(cMain, Task.Delay(10000)));
            GameHost.Hold();
            CStateManager.GetInstance.ClearStates();
        }
    
        [Fact]
        public void CtrlFTogglesFullScreenOncePerPress()
        {
            GameHost.Frames(1);
            Assert.False(Game1.graphics.IsFullScreen);
            GameHost.Hold(Keys.LeftControl, Keys.F);
            GameHost.Frames(2);
            Assert.True(Game1.graphics.IsFullScreen);
            // Releasing both keys lets the next Ctrl+F count as a new press; the right Control key
            // works as well as the left.
            GameHost.Hold();
            GameHost.Frames(1);
            GameHost.Press(Keys.RightControl, Keys.F);
            Assert.False(Game1.graphics.IsFullScreen);
        }
    }
}
