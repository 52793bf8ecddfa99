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
    }
}
