/*
 * Drives the game from a short splash to its main menu, then steers the menus with simulated keys,
 * taps and touches, checking which screen is on top after each wait. ToMainMenu must run first in
 * each test, and Screen reads the newest entry of the top state's menu list. The level-select test
 * clears saved progress first, so only the first level is unlocked.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;
using static WP7_Framework.Tests.GameHost;

namespace WP7_Framework.Tests
{
    public class MenuTests
    {
        /// <summary>Plays a short splash through Game1 to its main menu, ready for input.</summary>
        internal static void ToMainMenu()
        {
            Run(() =>
            {
                // Clearing first makes the splash the only state, so states left by an earlier
                // test cannot sit underneath it.
                CStateManager.GetInstance.ClearStates();
                var cSplash = new CSplashState();
                // A zero timer keeps the splash short, so the 2.3 seconds below is enough to reach
                // the main menu.
                cSplash.SetSplashScreenTimer(0);
                cSplash.Init(Game.Content, (Microsoft.Xna.Framework.Graphics.SpriteBatch)Get(Game, "spriteBatch"));
                CStateManager.GetInstance.PushState(cSplash);
            });
            Seconds(2.3f);
            Assert.IsType<CMainMenuScreen>(Screen());
            // The extra wait lets the menu settle before the caller sends any input.
            Seconds(0.7f);
        }

        /// <summary>The screen on top of the menu state on top of the game.</summary>
        internal static IMenuScreen Screen()
        {
            var cMenus = (List<IMenuScreen>)Get(Top(), "m_cMenus");
            // The last list entry is the screen on top; an empty list makes this index -1 and
            // throws ArgumentOutOfRangeException.
            return cMenus[cMenus.Count - 1];
        }

        [Fact]
        public void EachMainMenuPickReachesItsScreenAndComesBack()
        {
            ToMainMenu();

            Press(Keys.Enter);
            Seconds(1.2f);
            Assert.IsType<CLevelSelect>(Screen());
            Press(Keys.Escape);
            Seconds(1.2f);
            Assert.IsType<CMainMenuScreen>(Screen());

            // Coming back keeps the last selection, so each Down moves one entry further: Play 0,
            // Options 1, How to play 2, Credits 3.
            Press(Keys.Down);
            Press(Keys.Enter);
            // The Options screen gets a longer wait than the other screens, both on entry and on
            // leaving.
            Seconds(2.5f);
            Assert.IsType<COptionsScreen>(Screen());
            // Options and Credits are left by a tap at this point rather than by Escape.
            Tap(650, 390);
            Seconds(2.5f);
            Assert.IsType<CMainMenuScreen>(Screen());

            Press(Keys.Down);
            Press(Keys.Enter);
            Seconds(1.2f);
            Assert.IsType<CHowToPlayScreen>(Screen());
            Press(Keys.Escape);
            Seconds(1.2f);
            Assert.IsType<CMainMenuScreen>(Screen());

            Press(Keys.Down);
            Press(Keys.Enter);
            Seconds(1.2f);
            Assert.IsType<CCreditsScreen>(Screen());
            Tap(650, 390);
            Seconds(1.2f);
            Assert.IsType<CMainMenuScreen>(Screen());

            // Down from the last entry goes round to Play, and Up back to Credits
            Press(Keys.Down);
            Assert.Equal(0, Get(Screen(), "m_nSelected"));
            Press(Keys.Up);
            Assert.Equal(3, Get(Screen(), "m_nSelected"));

            // A tap on the Play entry starts it directly, without moving the selection first.
            Tap(150, 270);
            Seconds(1.2f);
            Assert.IsType<CLevelSelect>(Screen());
        }
    
        [Fact]
        public void LevelSelectStartsOnlyUnlockedLevelsAndScrollsByDrag()
        {
            // With no saved progress, Level 2 stays locked behind two keys.
            GameplayTests.NoProgress();
            ToMainMenu();
            Press(Keys.Enter);
            Seconds(1.2f);
            var cLevels = (CLevelSelect)Screen();
            var cEntries = (List<TLevelSelectEntry>)Get(cLevels, "m_cLevelSelectEntries");
            Assert.Equal(new[] { "Level 1", "Level 2" }, cEntries.Select(e => e.m_szDisplayName));
            Assert.False(cEntries[0].m_bLocked);
            Assert.True(cEntries[1].m_bLocked);
            Assert.Equal(2, cEntries[1].m_nNumKeysToUnlock);

            // the locked level does not start
            Press(Keys.Down);
            Press(Keys.Enter);
            Seconds(1.0f);
            // The same object still on top shows that Enter on the locked entry opened nothing.
            Assert.Same(cLevels, Screen());

            // a drag moves the list with the finger
            var vBefore = (Microsoft.Xna.Framework.Vector2)Get(cLevels, "m_vOriginPoint");
            // The finger moves 80 pixels down between Pressed and Moved, so the list origin's Y
            // should grow.
            Touch(Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Pressed, new Microsoft.Xna.Framework.Vector2(400, 300));
            Frames(1);
            Touch(Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Moved, new Microsoft.Xna.Framework.Vector2(400, 380));
            Frames(1);
            Touch(Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Released, new Microsoft.Xna.Framework.Vector2(400, 380));
            Frames(3);
            var vAfter = (Microsoft.Xna.Framework.Vector2)Get(cLevels, "m_vOriginPoint");
            Assert.True(vAfter.Y > vBefore.Y);

            // a tap on the unlocked level starts it
            Tap(vAfter.X + 20, vAfter.Y + 10);
            Frames(2);
            // Starting a level replaces the menu state, so the top state is checked instead of
            // Screen.
            Assert.IsType<CGameplayState>(Top());
        }
    }
}
