using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    /// <summary>
    /// The runner. Idle at its spawn point until StartRunning, then it runs to the right on its own,
    /// falls with gravity and jumps from the ground. The camera follows it.
    /// </summary>
    class CPlayer : IBaseObject
    {
        public CAnimation m_cAnimation;

        private CAnimation m_cRunAnimation;
        private CAnimation m_cJumpAnimation;
        private CCamera m_cCamera;

        private Vector2 m_vPosition;
        private Vector2 m_vVelocity;
        private Rectangle m_rPreviousRect;
        private Rectangle m_rDrawRect;

        private float m_fRunSpeed;
        private float m_fGravity;
        private float m_fJumpSpeed;

        private bool m_bIsIdle;
        private bool m_bIsDead;
        private bool m_bOnGround;

        /// <summary>
        /// Creates the player at its spawn point; the scales take the 1280x720 level units to the screen
        /// </summary>
        public CPlayer(Vector2 vSpawnPoint, float fHeightScale, float fWidthScale)
        {
            m_eObjectType = EObjectType.OBJECT_PLAYER;
            m_cColor = Color.White;
            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;

            // At a scale of 1, a jump rises 900²/(2·2000) = 202.5 units in 0.45 s. A width scale
            // of 0.625 gives a run speed of 250.
            m_fRunSpeed = 400.0f * fWidthScale;
            m_fGravity = 2000.0f * fHeightScale;
            m_fJumpSpeed = 900.0f * fHeightScale;

            m_rDestinationRect = new Rectangle((int)vSpawnPoint.X, (int)vSpawnPoint.Y, (int)(64 * fWidthScale), (int)(64 * fHeightScale));
            m_cRunAnimation = new CAnimation("Animations/run.ani", CAnimation.EAnimationType.ANIMATION_RUN, m_rDestinationRect.Width, m_rDestinationRect.Height);
            m_cJumpAnimation = new CAnimation("Animations/jump.ani", CAnimation.EAnimationType.ANIMATION_JUMP, m_rDestinationRect.Width, m_rDestinationRect.Height);

            // idle at the spawn point as after a death, but alive
            KillPlayer(vSpawnPoint);
            // This must follow KillPlayer, which marks the player dead.
            m_bIsDead = false;
        }

        public bool IsIdle() { return m_bIsIdle; }
        public bool IsDead() { return m_bIsDead; }

        public void StartRunning()
        {
            m_bIsIdle = false;
            m_bIsDead = false;
        }

        public void Jump()
        {
            // This is true only after Collisions landed the player since the last Update, because
            // Update clears m_bOnGround.
            if (m_bOnGround)
            {
                m_vVelocity.Y = -m_fJumpSpeed;
                m_bOnGround = false;
            }
        }

        /// <summary>
        /// The player dies and comes back idle at the spawn point
        /// </summary>
        public void KillPlayer(Vector2 vSpawnPoint)
        {
            m_bIsDead = true;
            m_bIsIdle = true;
            m_bOnGround = false;
            m_vPosition = vSpawnPoint;
            m_vVelocity = Vector2.Zero;
            m_rDestinationRect.X = (int)m_vPosition.X;
            m_rDestinationRect.Y = (int)m_vPosition.Y;
            m_rPreviousRect = m_rDestinationRect;
            m_cAnimation = m_cRunAnimation;
            m_cAnimation.Reset();
        }

        public override int Update(GameTime gameTime)
        {
            if (m_bIsIdle)
            {
                return 0;
            }

            float fDeltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The animation is picked from last frame's ground state, which is then cleared.
            // Collisions must run after Update each frame to set it again, or the player counts as
            // airborne.
            m_cAnimation = m_bOnGround ? m_cRunAnimation : m_cJumpAnimation;
            m_bOnGround = false;

            // Horizontal speed is forced every frame, so a side hit needs no velocity reset.
            m_vVelocity.X = m_fRunSpeed;
            m_vVelocity.Y += m_fGravity * fDeltaTime;
            m_vPosition += m_vVelocity * fDeltaTime;

            // The previous rectangle tells Collisions which side the player came from.
            m_rPreviousRect = m_rDestinationRect;
            m_rDestinationRect.X = (int)m_vPosition.X;
            m_rDestinationRect.Y = (int)m_vPosition.Y;

            m_cAnimation.Update(gameTime);
            return 0;
        }

        /// <summary>
        /// Keeps the player out of a collider: a block stops it from every side, a platform only holds it from above
        /// </summary>
        public void Collisions(Rectangle rCollider, bool bIsPlatform)
        {
            // One pixel below the feet, so that standing on the ground counts as touching it
            Rectangle rFeet = new Rectangle(m_rDestinationRect.X, m_rDestinationRect.Y, m_rDestinationRect.Width, m_rDestinationRect.Height + 1);
            if (!rFeet.Intersects(rCollider))
            {
                return;
            }

            // Landing: the feet were at or above the top last frame and the player is not rising.
            // Falling onto a platform resolves here too.
            if (m_rPreviousRect.Bottom <= rCollider.Top && m_vVelocity.Y >= 0)
            {
                m_vPosition.Y = rCollider.Top - m_rDestinationRect.Height;
                m_vVelocity.Y = 0;
                m_bOnGround = true;
            }
            else if (bIsPlatform || !m_rDestinationRect.Intersects(rCollider))
            {
                // Platforms hold only from above. A block reached only by the extra feet pixel
                // needs no push.
                return;
            }
            else if (m_rPreviousRect.Top >= rCollider.Bottom)
            {
                // A block resolves one side only, checked as bottom, then left, then right. If the
                // player already overlapped the block last frame, no branch moves it.
                m_vPosition.Y = rCollider.Bottom;
                m_vVelocity.Y = 0;
            }
            else if (m_rPreviousRect.Right <= rCollider.Left)
            {
                m_vPosition.X = rCollider.Left - m_rDestinationRect.Width;
            }
            else if (m_rPreviousRect.Left >= rCollider.Right)
            {
                m_vPosition.X = rCollider.Right;
            }

            m_rDestinationRect.X = (int)m_vPosition.X;
            m_rDestinationRect.Y = (int)m_vPosition.Y;
        }

        /// <summary>
        /// True when the player touches the object with a pixel that is not clear
        /// </summary>
        public bool CheckPerPixelCollisions(Rectangle rCollider, Color[] cPixels, Rectangle rSource)
        {
            return m_rDestinationRect.Intersects(rCollider) &&
                IntersectPixels(m_rDestinationRect, m_cAnimation.GetCurrentPixels(), rCollider, cPixels, rSource);
        }

        /// <summary>
        /// Per pixel test of two scaled rectangles: A is the player on its current frame, B an object drawn from rSourceB.
        /// An object without pixels is tested by its rectangle.
        /// </summary>
        public bool IntersectPixels(Rectangle rA, Color[] cPixelsA, Rectangle rB, Color[] cPixelsB, Rectangle rSourceB)
        {
            Rectangle rOverlap = Rectangle.Intersect(rA, rB);
            // An empty overlap skips the loops below and returns false.
            if (cPixelsB == null)
            {
                return !rOverlap.IsEmpty;
            }

            Rectangle rSourceA = m_cAnimation.m_cFrames[m_cAnimation.m_nCurrentFrame].m_rSource;
            for (int y = rOverlap.Top; y < rOverlap.Bottom; ++y)
            {
                for (int x = rOverlap.Left; x < rOverlap.Right; ++x)
                {
                    // Maps a screen pixel to the source by multiplying before dividing. For
                    // example, 40 pixels into an 80 wide rectangle drawn from a 64 wide source
                    // reads column 32. The source row times the source width gives the array
                    // offset.
                    Color cA = cPixelsA[(x - rA.X) * rSourceA.Width / rA.Width + (y - rA.Y) * rSourceA.Height / rA.Height * rSourceA.Width];
                    Color cB = cPixelsB[(x - rB.X) * rSourceB.Width / rB.Width + (y - rB.Y) * rSourceB.Height / rB.Height * rSourceB.Width];
                    if (cA.A != 0 && cB.A != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Draw()
        {
            m_rDrawRect = m_rDestinationRect;
            // The camera position is truncated to whole pixels before the shift.
            m_rDrawRect.X -= (int)m_cCamera.GetPosition().X;
            m_rDrawRect.Y -= (int)m_cCamera.GetPosition().Y;
            m_cAnimation.Draw(m_rDrawRect, false);
        }
    }
}
