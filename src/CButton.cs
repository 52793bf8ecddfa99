/*
 * Holds a button's untouched and touched textures, loaded through the shared texture manager as
 * integer values when constructed, together with the rectangle the button occupies on screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    public class CButton
    {
        public CButton(string tUntouched, string tTouched, Rectangle rRectangle)
        {
            m_tUntouchedButton = CTextureManager.GetInstance.LoadTexture(tUntouched);
            m_tTouchedButton = CTextureManager.GetInstance.LoadTexture(tTouched);
            m_rRectangle = rRectangle;
        }

        public int m_tUntouchedButton,
                   m_tTouchedButton;
        public Rectangle m_rRectangle;

        public bool ButtonTouched()
        {
            return false;
        }
    }
}
