/*
 * Represents a trap that moves left at 500 units per second and advances its bubble animation on
 * each Update; Draw renders nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class CTrap : IBaseObject
    {
        public Vector2 m_vVelocity;
        public Vector2 m_vPosition;
        public CAnimation m_cAnimation;
            
        public CTrap(Vector2 vPosition)
        {
            m_eObjectType = EObjectType.OBJECT_PLAYER;
            m_cColor = Color.White;
            // The animation is sized from m_rDestinationRect before the 128x128 rectangle is
            // assigned below, so it receives the rectangle's earlier values.
            m_cAnimation = new CAnimation(@"Animations/Trap_Bubbles.ani", CAnimation.EAnimationType.ANIMATION_BUBBLE_TRAP, m_rDestinationRect.Width, m_rDestinationRect.Height);
            m_vVelocity = new Vector2(-500, 0);
            m_vPosition = vPosition;
            m_rDestinationRect = new Rectangle(300, 450, 128, 128);
        }

        public override int Update(GameTime gameTime)
        {
            // Velocity is per second, so milliseconds times 0.001 converts the frame time; for
            // example, 16 ms moves X by -500 × 0.016 = -8.
            m_vPosition += m_vVelocity * gameTime.ElapsedGameTime.Milliseconds * 0.001f;
            m_cAnimation.Update(gameTime);
            return 0;
        }

        public override void Draw()
        {
        }
    }
}
