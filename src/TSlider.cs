/*
 * Groups a slider's untouched and touched textures and its bar texture, each loaded through the
 * shared texture manager as an integer value, with separate rectangles for the slider and the bar.
 */
using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    public struct TSlider
    {
        public TSlider(string szUntouchedSlider, string szTouchedSlider, string szSliderBar, 
            Rectangle rSlider, Rectangle rSliderBar)
        {
            m_nUntouchedSlider = CTextureManager.GetInstance.LoadTexture(szUntouchedSlider);
            m_nTouchedSlider = CTextureManager.GetInstance.LoadTexture(szTouchedSlider);
            m_nSliderBar = CTextureManager.GetInstance.LoadTexture(szSliderBar);
            m_rSliderRectangle = rSlider;
            m_rSliderBarRectangle = rSliderBar;
        }

        public int m_nUntouchedSlider;
        public int m_nTouchedSlider;
        public int m_nSliderBar;
        public Rectangle m_rSliderRectangle;
        public Rectangle m_rSliderBarRectangle;
    }
}
