/*
 * A menu entry with a name, draw offset, button and background texture loaded through the texture
 * manager. Its background rectangle is sized from the font so it frames the text, and
 * MenuEntryTouched tests a fixed 400 by 50 area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    public struct TMenuEntry
    {
        public TMenuEntry(string szEntryName, Vector2 vOffset,string szBGImageName, SpriteFont cSpriteFont, CButton cButton)
        {
            m_szEntryName = szEntryName;
            m_vOffset = vOffset;
            m_cButton = cButton;
            m_nBackgroundImage = CTextureManager.GetInstance.LoadTexture(szBGImageName);


            // The background starts 20 left and 10 above the offset, is 325 wide and is 20 taller
            // than the text; offset (50, 100) with text 30 high gives (30, 90, 325, 50).
            m_rBackgroundRect = new Rectangle((int)m_vOffset.X - 20, (int)m_vOffset.Y - 10,
                325, (int)cSpriteFont.MeasureString(szEntryName).Y + 20);
        }
        public string m_szEntryName;
        public Vector2 m_vOffset;

        public CButton m_cButton;

        public int m_nBackgroundImage;

        public bool MenuEntryTouched(Vector2 vTouchPoint, Vector2 vEntryPosition)
        {
            Rectangle button = new Rectangle((int)vEntryPosition.X, (int)vEntryPosition.Y, 400, 50);

            // Strict comparisons leave the area's edges outside the hit area.
            if (vTouchPoint.X > button.X && vTouchPoint.X < button.X + button.Width &&
                vTouchPoint.Y > button.Y && vTouchPoint.Y < button.Y + button.Height)
            {
               return true;
            }
               return false;
        }
        public Rectangle m_rBackgroundRect;
    }
}
