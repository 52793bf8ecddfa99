/*
 * Groups a level's three key icons with a backdrop rectangle and draws them as one unit. The
 * constructor keeps the HUD objects the caller passes in and takes the shared texture manager. It
 * loads the backdrop texture once and keeps its ID, so each Draw only reuses that ID.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    public class CLevelData
    {
        // These are the 3 icons we need to remember for each level
        public CHudObject m_cKeyOne;
        public CHudObject m_cKeyTwo;
        public CHudObject m_cKeyThree;

        public int m_nBackDropID;
        public Rectangle m_rBackDrop;

        // Surprisingly, we access the texture manager enough
        public CTextureManager m_cTextureManager;

        /// <summary>
        /// Sets TurnedOn to false on each of the three key icons; the icon objects themselves are
        /// kept and still receive Draw calls.
        /// </summary>
        public void TurnOffAllIcons()
        {
            m_cKeyOne.TurnedOn = false;
            m_cKeyTwo.TurnedOn = false;
            m_cKeyThree.TurnedOn = false;
        }

        public CLevelData(CHudObject cKeyOne, CHudObject cKeyTwo, CHudObject cKeyThree, Rectangle rBackdrop)
        {
            m_cKeyOne = cKeyOne;
            m_cKeyTwo = cKeyTwo;
            m_cKeyThree = cKeyThree;

            m_rBackDrop = rBackdrop;

            m_cTextureManager = CTextureManager.GetInstance;

            // The texture path is fixed, so every level's backdrop uses the same image and only
            // m_rBackDrop differs between levels.
            m_nBackDropID = m_cTextureManager.LoadTexture("Menus/rjs_button_half");
        }

        public void Draw()
        {
            // The backdrop is submitted before the three icons, so when draws are layered in call
            // order the icons appear on top of it.
            m_cTextureManager.Draw(m_nBackDropID, m_rBackDrop, Color.White);

            m_cKeyOne.Draw();
            m_cKeyTwo.Draw();
            m_cKeyThree.Draw();
        }
    }
}
