/*
 * Models one particle that moves along a screen-scaled velocity and spins at a fixed rate. Over
 * its lifespan it blends alpha, scale and colour between start and end values. Update advances it
 * and reports true once it has expired. Draw converts its world position to screen space by
 * subtracting a camera position. The owner places it with SetPosition and restarts it with Reset,
 * which clears only the age.
 */
using System;
using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    class CParticle
    {
        // Data
        public  float m_fParticleLifeSpan;
        private float m_fAge;
        private int   m_nImageID;

        // Transform
        private Vector2 m_vPosition;
        private Vector2 m_vOrigin;
        private Vector2 m_vVelocity;
        private Vector2 m_vDrawPosition;

        private float m_fSpeed;
        private float m_fScale;
        private float m_fStartScale;
        private float m_fEndScale;

        private float m_fAlpha;
        private float m_fStartAlpha;
        private float m_fEndAlpha;

        private float m_fRotation;
        private float m_fRotationRate;

        private Color m_cStartColor;
        private Color m_cEndColor;
        private Color m_cColor;

        private CTextureManager m_cTextureManager;
        private Rectangle       m_rSource;

        public void SetPosition(float x, float y)
        {
            m_vPosition.X = x;
            m_vPosition.Y = y;
        }

        public void Reset()
        {
            m_fAge = 0;
        }

        public CParticle(float fLifeSpan, int nImageID, Vector2 vOrigin, Vector2 vVelocity, float fStartScale, float fEndScale, float fStartAlpha, float fEndAlpha, float fRotation, float fRotationRate, Color cStartColor, Color cEndColor, float fSpeed, Random rRand)
        {
            float fWidthRatio = Game1.ScreenWidth / 800.0f;
            float fHeightRatio = Game1.ScreenHeight / 480.0f;

            m_fParticleLifeSpan = fLifeSpan;      
            m_nImageID          = nImageID;     
            m_vPosition         = new Vector2();      
            m_vOrigin           = vOrigin;      
            m_vVelocity         = vVelocity;
            // Velocity is authored for an 800x480 screen and scaled per axis; e.g. (100, 50) on a
            // 1600x960 screen becomes (200, 100).
            m_vVelocity.X       = vVelocity.X * fWidthRatio;
            m_vVelocity.Y       = vVelocity.Y * fHeightRatio;
            m_fStartScale            = m_fScale = fStartScale;      
            m_fEndScale         = fEndScale;      
            m_fStartAlpha            = fStartAlpha;      
            m_fEndAlpha         = fEndAlpha;      
            m_fRotation         = fRotation;      
            m_fRotationRate     = fRotationRate;      
            m_cColor            = m_cStartColor = cStartColor;      
            m_cEndColor         = cEndColor;      
            m_fSpeed            = fSpeed;
            m_cTextureManager   = CTextureManager.GetInstance;
            // Only the top-left 256x256 area of the image is drawn.
            m_rSource           = new Rectangle(0,0,256,256);
            m_vDrawPosition = new Vector2();

            // Starting at a random age in [0, lifespan) keeps particles that were created together
            // from fading and expiring in step.
            m_fAge = (float)rRand.NextDouble() * m_fParticleLifeSpan;
        }

        public bool Update(GameTime gameTime)
        {
            float fElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Position moves before the expiry test, so on its last frame the particle still moves
            // but keeps its previous alpha, scale and colour.
            m_vPosition += (m_vVelocity * fElapsed) * m_fSpeed;

            m_fAge += fElapsed;
            if (m_fAge >= m_fParticleLifeSpan)
                return true;
            
            // E.g. a lifespan of 2 s at age 1.5 s gives 0.75, so alpha is three quarters of the
            // way from start to end.
            float fAgeAsPercentOfLifespan = m_fAge / m_fParticleLifeSpan;

            m_fAlpha = MathHelper.Lerp(m_fStartAlpha, m_fEndAlpha, fAgeAsPercentOfLifespan);
            m_fRotation += m_fRotationRate * fElapsed;
            m_fScale = MathHelper.Lerp(m_fStartScale, m_fEndScale, fAgeAsPercentOfLifespan);
            m_cColor = Color.Lerp(m_cStartColor, m_cEndColor, fAgeAsPercentOfLifespan);

            return false;
        }

        public void Draw(Vector2 vCameraPosition)
        {
            Vector2.Subtract(ref m_vPosition, ref vCameraPosition, out m_vDrawPosition);
            // Scale is multiplied by the width ratio, so particle size follows screen width in the
            // same way the velocity does.
            m_cTextureManager.Draw(m_nImageID, m_vDrawPosition, m_rSource, m_cColor * m_fAlpha, m_fRotation, m_vOrigin, m_fScale * Game1.ScreenWidth / 800.0f, 0.0f);
        }
    }
}
