namespace WP7_Framework
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;


    /// <summary>
    /// This class manages the push and popping of states.
    /// </summary>
    class CStateManager
    {
        static CStateManager instance;
        /// <summary>
        /// Used as a stack: the last element is the top, and only it receives Update.
        /// </summary>
        private List<IBaseState> gameStates;

        /// <summary>
        /// The values that the states return from Update, for Game1 to switch on
        /// </summary>
        public enum EStateSelection
        {
            /// <summary>
            /// These values must stay equal to the matching EStateReturn values. 0 is absent, so
            /// Game1 leaves the stack alone when a state returns it.
            /// </summary>
            MAIN_MENU_STATE = 2,
            LEVEL_SELECT_STATE = 3,
            GAMEPLAY_STATE = 4,
            PAUSE_MENU_STATE = 5,
            BACK_TO_GAME_STATE = 6,
            RELOAD_LEVEL_STATE = 7
        }

        private CStateManager()
        {
            gameStates = new List<IBaseState>();
        }

        /// <summary>
        /// Get instance to support Singleton pattern
        /// </summary>
            public static CStateManager GetInstance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access.
                    instance = new CStateManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// This function will add a new state to the top of the stack and
        /// have that new state immediately take control focus
        /// </summary>
        /// <param name="gameState"></param>
        public void PushState(IBaseState gameState)
        {
            // Null states are ignored rather than pushed.
            if (gameState != null)
            {
                gameStates.Add(gameState);
            }
        }

        /// <summary>
        /// This function will remove the current state on the stop of is stack
        /// and return control back to the state previously pushed onto the stack
        /// </summary>
        public IBaseState PopState()
        {
            int nSize = gameStates.Count;
            if (nSize > 0)
            {
                IBaseState gTmp = gameStates[nSize - 1];
                // shutDown runs before removal. Callers still read from or reuse the returned
                // state afterwards.
                gTmp.shutDown();
                gameStates.RemoveAt(nSize - 1);
                return gTmp;
            }
            // An empty stack returns null, and Game1 casts the result without checking.
            return null;
        }

        /// <summary>
        /// This function will update the state at the top of the stack. 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public int Update(GameTime gameTime)
        {
            // Update the state the is currently on the top of the stack.
            return gameStates[gameStates.Count - 1].Update(gameTime);
        }

        public void ClearStates()
        {
            // Unlike PopState, this does not call shutDown on the removed states.
            gameStates.Clear();
        }

        /// <summary>
        /// This function will draw all the states on the stack. 
        /// </summary>
        public void Draw()
        {
            int nSize = gameStates.Count;
            // Bottom to top, so the top state is drawn last. A paused gameplay state stays visible
            // under the pause menu.
            for (int i = 0; i < nSize; ++i)
            {
                gameStates[i].Draw();
            }
        }

        /// <summary>
        /// This function will draw all the states on the stack. 
        /// </summary>
        public void DrawFX()
        {
            // Same bottom-to-top order as Draw, run inside Game1's additive batch.
            int nSize = gameStates.Count;
            for (int i = 0; i < nSize; ++i)
            {
                gameStates[i].DrawFX();
            }
        }
    }
}
