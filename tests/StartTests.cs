using Microsoft.Xna.Framework.Input;
using Xunit;

namespace WP7_Framework.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramStartsOnTheSplashThenReachesTheMainMenu()
        {
            GameHost.Stop();
            GameHost.NewStart();
            Type tProgram = typeof(Game1).Assembly.GetType("WP7_Framework.Program");
            var cMain = GameHost.Post(() => GameHost.Call(null, tProgram, "Main", (object)new string[0]));

            var tWatch = System.Diagnostics.Stopwatch.StartNew();
            bool bSawSplash = false;
            while (!(GameHost.Top() is CMainMenuState) && tWatch.Elapsed.TotalSeconds < 30)
            {
                bSawSplash |= GameHost.Top() is CSplashState;
                Thread.Sleep(20);
            }
            Assert.True(bSawSplash);
            Assert.IsType<CMainMenuState>(GameHost.Top());
            Assert.Equal(800, Game1.graphics.PreferredBackBufferWidth);

            // Escape on the main menu ends the game: Program.Main returns
            Thread.Sleep(1000);
            GameHost.Hold(Keys.Escape);
            Assert.True(cMain.Wait(10000));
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
            GameHost.Hold();
            GameHost.Frames(1);
            GameHost.Press(Keys.RightControl, Keys.F);
            Assert.False(Game1.graphics.IsFullScreen);
        }
    }
}
