/*
 * Runs the menu phase as a stack of menu screens, where only the top screen is updated and drawn.
 * Each frame the top screen's returned type either pushes a new screen or rewinds to the main
 * menu. It can also become a result for the caller: START_GAME after saving the chosen level name
 * and settings, RELOAD_LEVEL, or EXIT_TO_MENU and EXIT_GAME when the top screen is a pause screen.
 * Otherwise the frame reports STILL_ALIVE.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class CMainMenuState : IBaseState
    {
        /// <summary>
        /// The last element is the active screen; the constructor adds the first, and every branch
        /// in Update leaves at least one.
        /// </summary>
        private System.Collections.Generic.List<IMenuScreen> m_cMenus;
        private string m_szLevelToLoad;

        private TLevelSelectEntry m_cLevelSettings;

        public int m_nBackgroundImage;
        public Rectangle m_rBackgroundRect;

        /// <summary>
        /// Null until a START_GAME result is handled; after that it holds the full level name taken
        /// from the screen that chose it.
        /// </summary>
        public string GetLevelToLoad()
        {
            return m_szLevelToLoad;
        }

        public TLevelSelectEntry LevelSettings()
        {
            return m_cLevelSettings;
        }
        /// <summary>
        /// The caller supplies the bottom screen, and Update behaves differently when the top
        /// screen reports PAUSE_SCREEN as its type.
        /// </summary>
        public CMainMenuState(IMenuScreen cScreen)
        {
            m_eStateType = IBaseState.EStateType.MAIN_MENU;

            m_cMenus = new System.Collections.Generic.List<IMenuScreen>();

            m_nBackgroundImage = CTextureManager.GetInstance.LoadTexture("Backgrounds/Menu_Background");
            m_rBackgroundRect = new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight);

            m_cMenus.Add(cScreen);
        }
        public override int Update(GameTime gameTime)
        {
            // Only the top screen gets input and time each frame.
            IMenuScreen.EScreenType eScreenReturn = m_cMenus[m_cMenus.Count - 1].Update(gameTime);

            if (eScreenReturn != IMenuScreen.EScreenType.NO_SCREEN)
            {
                switch (eScreenReturn)
                {
                    case IMenuScreen.EScreenType.START_GAME:
                        {
                            // From a pause screen, START_GAME becomes EXIT_GAME and no level is
                            // loaded.
                            if (m_cMenus[m_cMenus.Count - 1].m_eScreenType == IMenuScreen.EScreenType.PAUSE_SCREEN)
                            {
                                return (int)EStateReturn.EXIT_GAME;
                            }
                            // The level name and settings are copied from the top screen before
                            // returning START_GAME.
                            m_szLevelToLoad = m_cMenus[m_cMenus.Count - 1].LevelToLoad();
                            m_cLevelSettings = m_cMenus[m_cMenus.Count - 1].LevelSettings();
                            return (int)EStateReturn.START_GAME;
                        }
                    case IMenuScreen.EScreenType.RELOAD_LEVEL:
                        {
                            return (int) EStateReturn.RELOAD_LEVEL;
                        }
                    case IMenuScreen.EScreenType.LEVEL_SELECT_SCREEN:
                        {
                            if (m_cMenus[m_cMenus.Count - 1].m_eScreenType == IMenuScreen.EScreenType.PAUSE_SCREEN)
                            {
                                return (int) EStateReturn.EXIT_TO_MENU;
                            }
                            // A fresh level-select screen is built each time, so the manifest and
                            // saved keys are read again; its 60-pixel spacing matches the fixed
                            // step CLevelSelect uses when the selection moves.
                            CLevelSelect cScreen = new CLevelSelect(0.5f, 0, new Vector2(0.0f, 0.0f), new Vector2(100.0f, 100), 60.0f, new Vector2(100.0f, 100.0f), Color.Goldenrod, Color.OrangeRed);
                            m_cMenus.Add(cScreen);
                            break;
                        }
                    case IMenuScreen.EScreenType.MAIN_MENU_SCREEN:
                        {
                            if (m_cMenus[m_cMenus.Count - 1].m_eScreenType == IMenuScreen.EScreenType.PAUSE_SCREEN)
                            {
                                return (int) EStateReturn.EXIT_TO_MENU;
                            }
                            // If the bottom screen is the main menu, every screen above it is
                            // popped, so with three screens indices 2 and 1 are removed, and the
                            // menu replays its transition in. Otherwise the stack is replaced by a
                            // new main menu screen.
                            if (m_cMenus[0].m_eScreenType == IMenuScreen.EScreenType.MAIN_MENU_SCREEN)
                            {
                                int nSize = m_cMenus.Count-1;
                                for (int i = nSize; i > 0 ; --i)
                                {
                                    m_cMenus.RemoveAt(i);
                                }

                                m_cMenus[0].m_bTransitionOn = true;
                                m_cMenus[0].PlayTransitionOnSound();
                            }
                            else
                            {
                                m_cMenus.Clear();
                                CMainMenuScreen cMainMenuStateScreen = new CMainMenuScreen(0.55f, 0, new Vector2(0.0f, 0.0f), new Vector2(-200, 250.0f), 50.0f, new Vector2(100.0f,250), Color.White, Color.OrangeRed, Game1.m_cSpriteFont);
                                m_cMenus.Add(cMainMenuStateScreen);
                            }

                            break;
                        }
                    case IMenuScreen.EScreenType.OPTIONS_SCREEN:
                        {
                            // Pushed on top, so this screen's own return value decides what comes
                            // next.
                            COptionsScreen cOptionsScreen = new COptionsScreen(1.2f, 0, new Vector2(0.0f, 0.0f), new Vector2(-200.0f, 100.0f), 60.0f, new Vector2(100.0f,100.0f), Color.Red, Color.OrangeRed, Game1.m_cSpriteFont);
                            m_cMenus.Add(cOptionsScreen);
                            break;
                        }

                    case IMenuScreen.EScreenType.HOW_TO_PLAY_SCREEN:
                        {
                            CHowToPlayScreen cHowToScreen = new CHowToPlayScreen(0.5f, 0, new Vector2(0.0f, 0.0f),new Vector2(-200.0f, 100.0f),60.0f,new Vector2(100.0f,100.0f),Color.White,Color.OrangeRed,Game1.m_cSpriteFont);
                            m_cMenus.Add(cHowToScreen);
                            break;
                        }
                    case IMenuScreen.EScreenType.CREDITS_SCREEN:
                        {
                            CCreditsScreen cCreditsScreen = new CCreditsScreen(0.5f, 0, new Vector2(0.0f, 0.0f), new Vector2(-200.0f, 100.0f), 50.0f, new Vector2(100.0f, 100.0f), Color.White, Color.OrangeRed, Game1.m_cSpriteFont);
                            m_cMenus.Add(cCreditsScreen);
                            break;
                        }
                    case IMenuScreen.EScreenType.PAUSE_SCREEN:
                        {
                            CPauseScreen cPauseStateScreen = new CPauseScreen(0.5f, 0, new Vector2(0.0f, 0.0f), new Vector2(100.0f, 250.0f), 60.0f, new Vector2(100.0f, 250.0f), Color.White, Color.OrangeRed, Game1.m_cSpriteFont);
                            break;
                        }
                }
            }
            
            return (int)EStateReturn.STILL_ALIVE;
        }

        public override void Draw()
        {
            // Only the top screen is drawn, and the full-screen background is skipped when that
            // screen is a pause screen.
            if (m_cMenus[m_cMenus.Count-1].m_eScreenType != IMenuScreen.EScreenType.PAUSE_SCREEN)
            {
                CTextureManager.GetInstance.Draw(m_nBackgroundImage, m_rBackgroundRect, Color.White);
            }

            m_cMenus[m_cMenus.Count - 1].Draw(m_cSpriteBatch,Game1.m_cSpriteFont);
        }
    }
}
