using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

namespace WP7_Framework
{
    /// <summary>
    /// IBaseState is the base class for all states the game can be in. Classes that derive from this can have 
    /// logic that pertains to a particular state of the game, such as pause, main menu, gameplay etc...each of
    /// those states can have logic to update, and draw themselves accordingly for each state
    /// </summary>
    public abstract class IBaseState
    {
        protected ContentManager m_cContentManager;
        protected SpriteBatch m_cSpriteBatch;
        protected EStateType m_eStateType;

        /// <summary>
        /// Numbering starts at 1 because Update returns 0 to mean "stay in this state".
        /// </summary>
        public enum EStateType
        {
            SPLASH = 1,
            MAIN_MENU = 2,
            LEVEL_SELECT = 3,
            GAMEPLAY = 4,
            PAUSE = 5,
            EXIT_PAUSE = 6,
            RELOAD_LEVEL = 7,
            HIGHSCORES = 8,
            CREDITS = 9
        }
       

        protected IBaseState() { }

        /// <summary>
        /// sets an instance of the content manager
        /// </summary>
        /// <param name="cContent">pointer an instance of the content manager</param>
        public virtual void Init(ContentManager cContent, SpriteBatch cSpriteBatch)
        {
            m_cContentManager = cContent;
            m_cSpriteBatch = cSpriteBatch;
        }

        /// <summary>
        /// For updating any logic that pertains to a given state
        /// </summary>
        /// <param name="gameTime">instance of gameTime</param>
        /// <returns>returns an int which represents a state to advance to. the return values
        /// are defined in the enum EStateType. if we don't advance the state
        /// we return 0</returns>
        public virtual int Update(GameTime gameTime)
        {
            // The base state never requests a transition.
            return 0;
        }


        public virtual void Draw()
        {
            // The black copy goes first, 6 px lower and right, so the orange label drawn next sits
            // on top as a shadowed outline.
            DrawTextOutline();
            // The caller must have called Begin on the sprite batch before this.
            m_cSpriteBatch.DrawString(Game1.m_cSpriteFont, m_eStateType.ToString(), new Vector2(5, 5), Color.OrangeRed);
        }

        public void DrawTextOutline()
        {
            m_cSpriteBatch.DrawString(Game1.m_cSpriteFont, m_eStateType.ToString(), new Vector2(11, 11), Color.Black);
        }


        /// <summary>
        /// Empty by default; states override it to release what they hold.
        /// </summary>
        public virtual void shutDown()
        { }


        /// <summary>
        /// Draw for my special effects(FX) libarary
        /// </summary>
        public virtual void DrawFX()
        {
        }

    }//end class


}//end namespace
