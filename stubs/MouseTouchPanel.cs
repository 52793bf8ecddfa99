// Stand-in for the mouse-as-touch input that XNA's touch panel gives a Windows game and MonoGame DesktopGL 3.8 lacks:
// its SDL platform never hands the mouse (nor a touch screen) to TouchPanel, so EnableMouseGestures alone sends nothing.
// Each frame the left button is passed on as touch events, through TouchPanel's own (internal) entry point, so that
// the touch panel makes its Tap and FreeDrag gestures from them.
using System.Reflection;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public class MouseTouchPanel : GameComponent
    {
        private static readonly MethodInfo s_cAddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);
        private bool m_bWasDown;

        public MouseTouchPanel(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState cMouse = Mouse.GetState();
            bool bIsDown = cMouse.LeftButton == ButtonState.Pressed;
            if (bIsDown || m_bWasDown)
            {
                TouchLocationState eState = !bIsDown ? TouchLocationState.Released : m_bWasDown ? TouchLocationState.Moved : TouchLocationState.Pressed;
                s_cAddEvent.Invoke(null, new object[] { 0, eState, new Vector2(cMouse.X, cMouse.Y), true });
            }
            m_bWasDown = bIsDown;
        }
    }
}
