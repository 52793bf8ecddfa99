/*
 * Draws an image region at layer 1 with a white tint, and draws a reflection copy when asked. All
 * three rectangles start empty, so a caller has to set them before drawing.
 */
namespace WP7_Framework
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class CParallaxObject : IBaseObject
    {
        public Rectangle m_rSourceRect;
        public Rectangle m_rReflectionSourceRect;
        public Rectangle m_rReflectionDestRect;

        public CParallaxObject(int nImage)
        {
            m_cColor = Color.White;
            m_nDrawLayer = 1;
            m_nImage = nImage;
            m_rSourceRect = new Rectangle();
            m_rReflectionSourceRect = new Rectangle();
            m_rReflectionDestRect = new Rectangle();
        }

        public override void Draw()
        {
            CTextureManager.GetInstance.Draw(m_nImage, m_rSourceRect, m_rDestinationRect, m_cColor);
        }

        public void DrawReflection()
        {
            // The reflection sits 270 pixels below the main rectangle at a fixed 100 by 80 size,
            // and it is recomputed on each call.
            m_rReflectionDestRect.X = m_rDestinationRect.X;
            m_rReflectionDestRect.Y = m_rDestinationRect.Y + 270;
            m_rReflectionDestRect.Width = 100;
            m_rReflectionDestRect.Height = 80;

            CTextureManager.GetInstance.Draw(m_nImage, m_rReflectionSourceRect, m_rReflectionDestRect, m_cColor);
        }
    }
}
