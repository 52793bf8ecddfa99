/*
 * Runs the game loop. It sets up the window and touch input from static size fields, creates the
 * shared sprite batch, texture manager and font, and starts on a splash state. Each Update toggles
 * fullscreen on Ctrl+F and advances a storage state machine by one step per frame until a save
 * container is open. It then acts on the code returned by the state manager by clearing, pushing
 * or popping states. Draw renders all states in one normal sprite batch and their effects in a
 * second, additive one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace WP7_Framework
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Steps of the asynchronous storage setup, in the order that Update walks them.
        /// </summary>
        private enum SavingState
        {
            NotSaving,
            ReadyToSelectStorageDevice,
            SelectingStorageDevice,
            ReadyToOpenStorageContainer,
            OpeningStorageContainer,
            ReadyToSave
        };

        /// <summary>
        /// These are static so other classes can read the screen size, font and game without
        /// holding a reference.
        /// </summary>
        public static GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public static int ScreenHeight;
        public static int ScreenWidth;
        public static int Fullscreen;
        public static Color clearColor;
        /// <summary>
        /// Level name and settings are kept from the last level chosen, so that RELOAD_LEVEL_STATE
        /// can reload the same level.
        /// </summary>
        private string LevelToLoad;
        private TLevelSelectEntry LevelSettings;
        public static SpriteFont m_cSpriteFont;
        public static Game m_cTheGame;
        /// <summary>
        /// Previous and current Ctrl+F states, compared so that a held chord toggles fullscreen
        /// only once.
        /// </summary>
        private bool m_bControlAndFIsPressed;
        private bool m_bControlAndFWasPressed;

        private bool m_bAssignSaveLocation;
        public static StorageDevice storageDevice;

        private IAsyncResult asyncResult = null;
        /// <summary>
        /// Starts at device selection, so the first Update shows the storage selector.
        /// </summary>
        private SavingState savingState = SavingState.ReadyToSelectStorageDevice;
        StorageContainer storageContainer = null;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Initialize reads these statics, so they need to be set before the game starts; an
        /// nFullscreen value of 1 means full screen.
        /// </summary>
        public void SetDimensions(int nWidth, int nHeight, int nFullscreen)
        {
            ScreenWidth = nWidth;
            ScreenHeight = nHeight;
            Fullscreen = nFullscreen;
        }

        protected override void Initialize()
        {            
            graphics.IsFullScreen            = Fullscreen == 1;
            graphics.PreferredBackBufferHeight = ScreenHeight;
            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferMultiSampling     = true;              
            graphics.ApplyChanges();                    
            // Mouse gestures are turned on and a MouseTouchPanel component is added, so taps can
            // also come from a mouse.
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag;
            TouchPanel.EnableMouseGestures = true;
            Components.Add(new MouseTouchPanel(this));
            clearColor = Color.Black;
            m_cTheGame = this;

            m_bAssignSaveLocation = true;
            
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);            
            // This must come before anything that loads or draws textures, because Init creates
            // the texture list.
            CTextureManager.GetInstance.Init(this, spriteBatch);
            m_cSpriteFont = Content.Load<SpriteFont>("Megalopolis");
                                    
            CSplashState cSplash = new CSplashState();
            cSplash.Init(Content, spriteBatch);
            CStateManager.GetInstance.PushState(cSplash);
        }

        protected override void UnloadContent()
        { }

        protected override void Update(GameTime gameTime)
        {
            m_bControlAndFWasPressed = m_bControlAndFIsPressed;
            m_bControlAndFIsPressed = (Keyboard.GetState().IsKeyDown(Keys.LeftControl) || Keyboard.GetState().IsKeyDown(Keys.RightControl)) && Keyboard.GetState().IsKeyDown(Keys.F);

            if (m_bControlAndFIsPressed && !m_bControlAndFWasPressed)
            {
                graphics.IsFullScreen = !graphics.IsFullScreen;
                graphics.ApplyChanges();
            }

            // Cleared once a container is open, so the storage steps below stop running after the
            // settings are initialized.
            if (m_bAssignSaveLocation)
            {
                switch (savingState)
                {
                    case SavingState.ReadyToSelectStorageDevice:
                        // Each case does one step and moves on; the async calls are polled with
                        // IsCompleted on later frames, so Update never blocks.
                        asyncResult = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);                        
                        savingState = SavingState.SelectingStorageDevice;
                        break;

                    case SavingState.SelectingStorageDevice:
                        if (asyncResult.IsCompleted)
                        {
                            // The chosen device may be null or disconnected; the next state checks
                            // for that before opening a container.
                            storageDevice = StorageDevice.EndShowSelector(asyncResult);
                            savingState = SavingState.ReadyToOpenStorageContainer;
                        }
                        break;

                    case SavingState.ReadyToOpenStorageContainer:
                        if (storageDevice != null && storageDevice.IsConnected)
                        {
                            asyncResult = storageDevice.BeginOpenContainer("RunAndJumpAndStuff Data", null, null);
                            savingState = SavingState.OpeningStorageContainer;
                        }
                        else
                            // If the storage device isn't connected anymore, pick a new one
                            savingState = SavingState.ReadyToSelectStorageDevice;

                        break;

                    case SavingState.OpeningStorageContainer:
                        if (asyncResult.IsCompleted)
                        {
                            storageContainer = storageDevice.EndOpenContainer(asyncResult);
                            savingState = SavingState.ReadyToSave;
                        }
                        break;

                    case SavingState.ReadyToSave:
                        // A null container sends the machine back to open another one instead of
                        // initializing settings.
                        if (storageContainer == null)
                            savingState = SavingState.ReadyToOpenStorageContainer;
                        else
                        {
                            m_bAssignSaveLocation = false;
                            CApplicationSettings.GetInstance.Initialize("saveMe.sav", storageContainer);
                        }
                        break;
                }
            }

            // switch on the current state of the game and see if we need to switch back to the main menu
            // or load up the selected level
            int nState = CStateManager.GetInstance.Update(gameTime);
            // Codes are compared against EStateSelection values; any other code leaves the state
            // stack as it is.
            switch(nState)
            {
                case (int)CStateManager.EStateSelection.MAIN_MENU_STATE:

                    // Main menu and level select replace the whole stack, so no state below them
                    // stays alive.
                    CStateManager.GetInstance.ClearStates();
                    CMainMenuState cMainMenu = new CMainMenuState(new CMainMenuScreen(0.55f, 0, new Vector2(0.0f, 0.0f), new Vector2(-200.0f, 250.0f), 50.0f, new Vector2(100.0f, 250.0f), Color.White, Color.OrangeRed, m_cSpriteFont));
                    cMainMenu.Init(Content, spriteBatch);
                    CStateManager.GetInstance.PushState(cMainMenu);
                    break;
                
                case (int)CStateManager.EStateSelection.GAMEPLAY_STATE:

                    // The top state is cast to the menu state that chose the level, and its level
                    // name and settings are read before the stack is cleared.
                    CMainMenuState cRelevantLevelMenu = (CMainMenuState)CStateManager.GetInstance.PopState();
                    LevelToLoad = cRelevantLevelMenu.GetLevelToLoad();
                    LevelSettings = cRelevantLevelMenu.LevelSettings();

                    CStateManager.GetInstance.ClearStates();                               
                    CGameplayState cRelevantGameplayScreen = new CGameplayState();                    
                    cRelevantGameplayScreen.Init(Content, spriteBatch);                    
                    cRelevantGameplayScreen.LoadLevel(LevelToLoad, LevelSettings); // level ID                    
                    CStateManager.GetInstance.PushState(cRelevantGameplayScreen);

                    break;

                case (int)CStateManager.EStateSelection.LEVEL_SELECT_STATE:
                 
                    CStateManager.GetInstance.ClearStates();
                    CMainMenuState cLevelSelect = new CMainMenuState(new CLevelSelect(0.5f, 0, new Vector2(0.0f, 0.0f), new Vector2(100.0f, 100.0f), 60.0f, new Vector2(100.0f, 100.0f), Color.Goldenrod, Color.OrangeRed));
                    cLevelSelect.Init(Content, spriteBatch);                    
                    CStateManager.GetInstance.PushState(cLevelSelect);
                   
                    break;

                case (int)CStateManager.EStateSelection.PAUSE_MENU_STATE:

                    // The pause menu is pushed on top of gameplay without clearing, so
                    // BACK_TO_GAME_STATE can pop it and resume the same game.
                    CMainMenuState cPausedMenu = new CMainMenuState(new CPauseScreen(0.5f, 0, new Vector2(0.0f, 0.0f), new Vector2(100.0f, 250.0f), 60.0f, new Vector2(100.0f, 250.0f), 
                                                                       Color.White, Color.OrangeRed, m_cSpriteFont));
                    cPausedMenu.Init(Content, spriteBatch);                    
                    CStateManager.GetInstance.PushState(cPausedMenu);

                    break;

                case (int)CStateManager.EStateSelection.BACK_TO_GAME_STATE:

                    CStateManager.GetInstance.PopState();

                    break;            

                case (int)CStateManager.EStateSelection.RELOAD_LEVEL_STATE:

                    // Pops the pause menu and then the gameplay state beneath it, reloads that
                    // same instance with the stored level, and pushes it back.
                    CStateManager.GetInstance.PopState();
                    CGameplayState cRetryScreen = (CGameplayState)CStateManager.GetInstance.PopState();
                    cRetryScreen.LoadLevel(LevelToLoad, LevelSettings);
                    CStateManager.GetInstance.PushState(cRetryScreen);

                    break;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();            
            CStateManager.GetInstance.Draw();
            spriteBatch.End();

            // The second pass uses additive blending, so effects brighten what the first pass
            // drew.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            CStateManager.GetInstance.DrawFX();
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
