/*
 * A trap drawn as a textured rectangle, but only while it overlaps the camera's view. Update
 * recomputes visibility on each call and Draw clears it after drawing, so a trap draws at most
 * once per Update. IsCollidable reports that same visibility flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WP7_Framework
{
    class CStaticTrap : IBaseObject
    {
        public Rectangle m_rSourceRect;
        private Rectangle m_rDrawRect;
        private CCamera m_cCamera;
        private bool m_bIsVisible;//is the given trap is viewable to the player?
        private int m_nEventHandle;
        private bool m_bIsCollidable;

        public bool IsCollidable() { return m_bIsVisible; }

        public CStaticTrap(int nImageID, Color cColor, Rectangle rSourceRect,
            Rectangle rDestinationRect)
        {
            m_nImage = nImageID;
            m_cColor = cColor;
            m_rSourceRect = rSourceRect;
            m_rDestinationRect = rDestinationRect;
            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;
            m_eObjectType = EObjectType.OBJECT_TRAP_RECT;

        }

        public override int Update(GameTime gameTime)
        {
            m_bIsVisible = false;

            // The destination rectangle is compared with the camera rectangle in the same
            // coordinates.
            if (m_rDestinationRect.Intersects(m_cCamera.GetRect()))
            {
                m_bIsVisible = true;
            }
            return base.Update(gameTime);
        }//end undate


        public override void Draw()
        {
            if (m_nImage != -1 && m_bIsVisible)
            {
                m_rDrawRect = m_rDestinationRect;
                // Shifts a copy by the camera position, so the stored destination rectangle is
                // never changed.
                m_rDrawRect.X += (int)m_cCamera.GetPosition().X;
                m_rDrawRect.Y += (int)m_cCamera.GetPosition().Y;
                m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDrawRect, m_cColor);
                m_bIsVisible = false;
            }
        }
    }//end class
}//end namespace
