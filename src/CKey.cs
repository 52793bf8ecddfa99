/*
 * Holds one collectible key of a level. At construction its pixels are copied from the source
 * rectangle of its texture, so the player can test it pixel by pixel. It counts as collidable, is
 * drawn and has its effect drawn only while AlreadyCollected is false. Drawing shifts its level
 * rectangle by the camera position, while GetCollisionRect stays in level coordinates.
 */
using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    /// <summary>
    /// A key of the level: drawn with its effect until the player collects it
    /// </summary>
    class CKey : IBaseObject
    {
        public Rectangle m_rSourceRect;

        private bool m_bAlreadyCollected;
        private CPointEmitter m_cFX;
        private CCamera m_cCamera;
        private Rectangle m_rDrawRect;
        /// <summary>
        /// One colour per texel of the source rectangle, row by row, so a 32x32 source gives 1024
        /// entries.
        /// </summary>
        private Color[] m_cPixels;

        public bool AlreadyCollected
        {
            get { return m_bAlreadyCollected; }
            set { m_bAlreadyCollected = value; }
        }

        /// <summary>
        /// Once collected, the key stops taking part in collisions, so the player cannot collect it
        /// twice.
        /// </summary>
        public bool IsCollidable()          { return !m_bAlreadyCollected; }
        public Rectangle GetCollisionRect() { return m_rDestinationRect; }
        public Color[] GetPixels()          { return m_cPixels; }

        public CKey(int nImageID, Color cColor, Rectangle rSource, Rectangle rDestination, int nID, CPointEmitter cFX)
        {
            m_nImage = nImageID;
            m_cColor = cColor;
            m_rSourceRect = rSource;
            m_rDestinationRect = rDestination;
            m_cFX = cFX;

            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;
            m_eObjectType = EObjectType.OBJECT_LEVEL_VISUAL;

            // Per Pixel Collision
            int nNumPixels = m_rSourceRect.Width * m_rSourceRect.Height;
            m_cPixels = new Color[nNumPixels];
            // Reads only the source rectangle of the texture, which lets a key share a sheet with
            // other images.
            m_cTextureManager.GetTexture(nImageID).GetData<Color>(0, m_rSourceRect, m_cPixels, 0, nNumPixels);
        }

        public override int Update(GameTime gameTime)
        {
            // The effect keeps updating after collection, though DrawFX no longer draws it.
            m_cFX.Update(gameTime);
            return base.Update(gameTime);
        }

        public override void Draw()
        {
            if (!m_bAlreadyCollected)
            {
                // The destination is in level coordinates, so a copy is shifted by the camera
                // before drawing and the collision rectangle stays unchanged.
                m_rDrawRect = m_rDestinationRect;
                m_rDrawRect.X -= (int)m_cCamera.GetPosition().X;
                m_rDrawRect.Y -= (int)m_cCamera.GetPosition().Y;

                m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDrawRect, m_cColor);
            }
        }

        public override void DrawFX()
        {
            if (!m_bAlreadyCollected)
            {
                m_cFX.Draw();
            }
        }
    }
}
