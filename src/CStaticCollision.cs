/*
 * Holds a static collision rectangle that can also be painted. Update recomputes a visible flag
 * from overlap with the camera rectangle, and IsCollidable returns that flag. Draw paints only
 * when an image is set and the flag is on, then clears the flag. As a result, IsCollidable must be
 * asked after Update and before Draw; asked between Draw and the next Update, it returns false for
 * a drawn object.
 */
namespace WP7_Framework
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class CStaticCollision : IBaseObject
    {
        public Rectangle m_rSourceRect;

        private Rectangle m_rDrawRect;
        private CCamera m_cCamera;
        private bool m_bIsVisible;
        private int m_nEventHandle;
        private bool m_bIsCollidable;
        public bool m_bIsPlatform;

        /// <summary>
        /// Collision follows camera visibility alone.
        /// </summary>
        public bool IsCollidable()
        {
            return m_bIsVisible;
        }

        public CStaticCollision(int nImageID, Color cColor, Rectangle rSourceRect, Rectangle rDestinationRect, bool bIsPlatform)
        {
            m_nImage = nImageID;
            m_cColor = cColor;
            m_rSourceRect = rSourceRect;
            m_rDestinationRect = rDestinationRect;
            m_bIsPlatform = bIsPlatform;

            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;

            m_eObjectType = EObjectType.OBJECT_COLLISION_RECT;
        }

        public override int Update(GameTime gameTime)
        {
            m_bIsVisible = false;

            if (m_rDestinationRect.Intersects(m_cCamera.GetRect()))
            {
                m_bIsVisible = true;
            }

            return base.Update(gameTime);
        }

        public override void Draw()
        {
            // An image ID of -1 leaves the rectangle as collision only.
            if (m_nImage != -1 && m_bIsVisible)
            {
                m_rDrawRect = m_rDestinationRect;
                // The camera position is truncated to whole pixels before it is added.
                m_rDrawRect.X += (int)m_cCamera.GetPosition().X;
                m_rDrawRect.Y += (int)m_cCamera.GetPosition().Y;

                m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDrawRect, m_cColor);

                m_bIsVisible = false;
            }
        }
    }
}
