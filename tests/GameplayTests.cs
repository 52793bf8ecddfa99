/*
 * Plays levels through the real game loop, using GameHost to press keys, tap and step frames, and
 * reads private fields to check the results. The helpers start from the main menu, reach a level
 * and run the player, jumping at given level x positions. The tests cover finishing a level and
 * saving its keys, dying in a trap, the pause menu, and reading saved keys back after the game is
 * restarted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static WP7_Framework.Tests.GameHost;

namespace WP7_Framework.Tests
{
    public class GameplayTests
    {
        /// <summary>From the main menu, Play, then the level that many rows down.</summary>
        internal static void StartLevel(int nDown)
        {
            // The first Enter picks Play; the waits let transitions end, since the menus read keys
            // only between transitions.
            MenuTests.ToMainMenu();
            Press(Keys.Enter);
            Seconds(1.2f);
            // Each Down moves the level selection one row, so nDown counts rows from the first
            // level.
            for (int i = 0; i < nDown; ++i) Press(Keys.Down);
            Press(Keys.Enter);
            Seconds(0.2f);
            Assert.IsType<CGameplayState>(Top());
        }

        /// <summary>No keys won yet on any level.</summary>
        internal static void NoProgress() => Run(() => CApplicationSettings.GetInstance.Clear());

        /// <summary>
        /// Both read private fields of the gameplay state on top of the stack, so they fail if
        /// another state is there.
        /// </summary>
        internal static CPlayer Player() => (CPlayer)Get(Top(), "m_cPlayer");
        internal static CLevel Level() => (CLevel)Get(Top(), "m_cLevel");

        /// <summary>Runs, pressing Space to jump once the player reaches each x, while the level is played.</summary>
        internal static void RunAndJumpAt(params int[] nJumpXs)
        {
            // The player stays idle at its spawn until this first Space starts the run.
            Press(Keys.Space);
            int nNext = 0, nFrame = 0, nLastY = Player().m_rDestinationRect.Y;
            // Gives up after 900 frames (15 s at 60 fps), when the gameplay state is left or when
            // the player goes idle after dying.
            for (; nFrame < 60 * 15 && Top() is CGameplayState && !Player().IsIdle(); ++nFrame)
            {
                Rectangle rPlayer = Player().m_rDestinationRect;
                if (nNext < nJumpXs.Length && rPlayer.X >= nJumpXs[nNext])
                {
                    // Screen y grows downward, so a smaller y than last frame means the jump has
                    // begun and the next x is targeted. Until then, Space goes down on even frames
                    // and up on odd ones, so it is pressed fresh each time.
                    if (rPlayer.Y < nLastY) ++nNext;
                    else Hold(nFrame % 2 == 0 ? new[] { Keys.Space } : new Keys[0]);
                }
                else Hold();
                nLastY = rPlayer.Y;
                Frames(1);
            }
            // Releases Space so a held key does not carry into the next test step.
            Hold();
        }

        [Fact]
        public void PlayingLevelOneToTheGoalSavesItsKeysAndUnlocksLevelTwo()
        {
            NoProgress();
            StartLevel(0);
            Assert.True(Player().IsIdle());
            // Two frames let the level start its music before the check.
            Frames(2);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // These level x positions are where each jump in level one has to start.
            RunAndJumpAt(420, 940, 1185, 1400, 1690);

            Assert.IsType<CLevelSelect>(MenuTests.Screen());
            var cSettings = CApplicationSettings.GetInstance;
            // All three keys of level one are stored as 1.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { cSettings.GetValue("000Level 1keyOne"), cSettings.GetValue("000Level 1keyTwo"), cSettings.GetValue("000Level 1keyThree") });
            Assert.True(File.Exists(SaveFile));
            var cEntries = (List<TLevelSelectEntry>)Get(MenuTests.Screen(), "m_cLevelSelectEntries");
            Assert.False(cEntries[1].m_bLocked);
            // Three keys won in total, all from level one.
            Assert.Equal(3, Get(MenuTests.Screen(), "m_nTotalKeys"));
        }

        [Fact]
        public void ATrapKillsThePlayerAndResetsItsKeysAndTriggers()
        {
            NoProgress();
            StartLevel(0);
            Vector2 vSpawn = Level().m_vSpawnPoint;
            // The trigger is fired by hand so the test can check that death sets it back.
            Level().m_cEventTriggers[0].TriggerEvent();

            // a jump takes the first key, then the run ends in the pit's trap
            RunAndJumpAt(420);

            Assert.True(Player().IsIdle());
            Assert.True(Player().IsDead());
            // KillPlayer puts the rectangle at the spawn point cut to whole pixels.
            Assert.Equal(new Point((int)vSpawn.X, (int)vSpawn.Y), Player().m_rDestinationRect.Location);
            var cLevelData = (CLevelData)Get(Level(), "m_cLevelData");
            Assert.False(cLevelData.m_cKeyOne.TurnedOn);
            Assert.False(((CKey[])Get(Level(), "m_cKeys"))[0].AlreadyCollected);
            Assert.False((bool)Get(Level().m_cEventTriggers[0], "m_bHasBeenTriggered"));

            // a key is taken on the way, lighting its icon
            Press(Keys.Space);
            // Up to 120 frames, holding Space once past x 420, until the first key's icon lights.
            for (int i = 0; i < 120 && !cLevelData.m_cKeyOne.TurnedOn; ++i)
            {
                Hold(Player().m_rDestinationRect.X >= 420 ? new[] { Keys.Space } : new Keys[0]);
                Frames(1);
            }
            Hold();
            Assert.True(cLevelData.m_cKeyOne.TurnedOn);
            Assert.True(((CKey[])Get(Level(), "m_cKeys"))[0].AlreadyCollected);
        }
    
        [Fact]
        public void PauseResumesRestartsAndLeavesForTheMenus()
        {
            NoProgress();
            // the looping song, carried on from other tests, could be at its end, where a pause is lost;
            // stopped, the level plays it from its start, and Escape comes long before that end
            Run(() => MediaPlayer.Stop());
            StartLevel(0);
            Press(Keys.Space);
            // Half a second of running, so the later comparison of x shows that the pause froze
            // the player.
            Seconds(0.5f);
            int nX = Player().m_rDestinationRect.X;

            Press(Keys.Escape);
            Assert.IsType<CPauseScreen>(MenuTests.Screen());
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            // The pause menu reads no keys until its transition has ended.
            Seconds(0.6f);
            Press(Keys.Enter);
            Assert.IsType<CGameplayState>(Top());
            // An unchanged x shows the player did not move while paused.
            Assert.Equal(nX, Player().m_rDestinationRect.X);
            Frames(1);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // the pause button, top left, is a tap target
            Tap(60, 70);
            Assert.IsType<CPauseScreen>(MenuTests.Screen());
            Seconds(0.6f);
            // The second pause entry restarts the level, putting the player back idle at the
            // spawn.
            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.IsType<CGameplayState>(Top());
            Assert.True(Player().IsIdle());
            Assert.Equal(Level().m_vSpawnPoint.X, Player().m_rDestinationRect.X);

            Press(Keys.Escape);
            Seconds(0.6f);
            // Two rows down is the pause entry that leads to the main menu.
            Press(Keys.Down);
            Press(Keys.Down);
            Press(Keys.Enter);
            Assert.IsType<CMainMenuScreen>(MenuTests.Screen());

            // Level Select, as coded, also leaves for the main menu
            Seconds(0.7f);
            Press(Keys.Enter);
            Seconds(1.2f);
            Press(Keys.Enter);
            Seconds(0.2f);
            Press(Keys.Escape);
            Seconds(0.6f);
            Press(Keys.Up);
            Press(Keys.Enter);
            Assert.IsType<CMainMenuScreen>(MenuTests.Screen());
        }

        [Fact]
        public void KeysSavedAreReadBackByANewStart()
        {
            // Makes sure a game is running, so the settings singleton exists before it is written.
            Frames(10);
            Run(() =>
            {
                CApplicationSettings cSettings = CApplicationSettings.GetInstance;
                cSettings.Clear();
                cSettings.SetValue("000Level 1keyOne", 1);
                cSettings.SetValue("000Level 1keyTwo", 0);
                cSettings.SetValue("000Level 1keyThree", 1);
                cSettings.SetValue("000Level 1unlock", 0);
                cSettings.Save();
            });
            // NewStart, run by the next game start, drops the settings singleton, so the values
            // checked after this come from the save file.
            Stop();
            Frames(10);
            Assert.Equal(1, CApplicationSettings.GetInstance.GetValue("000Level 1keyThree"));

            MenuTests.ToMainMenu();
            Press(Keys.Enter);
            Seconds(1.2f);
            var cEntries = (List<TLevelSelectEntry>)Get(MenuTests.Screen(), "m_cLevelSelectEntries");
            // The flags of the first entry match the saved 1, 0, 1.
            Assert.True(cEntries[0].m_bKeyOne && !cEntries[0].m_bKeyTwo && cEntries[0].m_bKeyThree);
            Assert.False(cEntries[1].m_bLocked);
            // Two keys in total: keyOne and keyThree are set to 1 and keyTwo to 0.
            Assert.Equal(2, Get(MenuTests.Screen(), "m_nTotalKeys"));
        }
    }
}
