/*
 * Represents a level visual that can be set off once and then slides by a fixed distance. Update
 * latches a visible flag as soon as the destination rectangle overlaps the camera rectangle, and
 * CanBeTriggered is true only for a visible, untriggered instance. Before triggering, an optional
 * vibration swaps the current offset among four corner offsets at a set interval. After
 * TriggerEvent, Update eases the offset from zero to start minus end over 0.6 seconds. Draw paints
 * nothing, so the effect reaches the screen only through GetCurrentOffset, and Reset rearms the
 * slide without clearing visibility.
 */
namespace WP7_Framework
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class CEventTrigger : IBaseObject
    {
        public Rectangle m_rSourceRect;

        private Rectangle m_rDrawRect;
        private CCamera m_cCamera;
        private bool m_bIsVisible;
        private bool m_bHasBeenTriggered;
        private bool m_bFinished;
        /// <summary>
        /// Length of the slide in seconds; the constructor sets it to 0.6 and Update uses it as the
        /// divisor for the interpolation fraction.
        /// </summary>
        private float m_fEventTime;
        private float m_fCurrentTime;
        private Vector2 m_vStartPosition;
        private Vector2 m_vEndPosition;
        private Vector2 m_vCurrentOffset;
        private bool m_bVibrate;
        private Random m_rRand;
        private float m_fVibrateFrequency;
        private float m_fVibrateTimer;
        private Vector2[] m_vVibrateOffsets;

        public CEventTrigger(int nImageID, Color cColor, Rectangle rSourceRect, Rectangle rDestinationRect, Vector2 vStart, Vector2 vEnd, bool bVibrate, float fXVibrate, float fYVibrate, float fVibrateFrequency)
        {
            m_nImage = nImageID;
            m_cColor = cColor;
            m_rSourceRect = rSourceRect;
            m_rDestinationRect = rDestinationRect;
            m_vStartPosition = vStart;
            m_vEndPosition = vEnd;

            m_bHasBeenTriggered = false;
            m_bIsVisible = false;
            m_bFinished = false;

            m_fEventTime = 0.6f;
            m_fCurrentTime = 0.0f;
            m_vCurrentOffset = new Vector2(0.0f, 0.0f);

            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;

            m_eObjectType = EObjectType.OBJECT_LEVEL_VISUAL;

            m_fVibrateFrequency = fVibrateFrequency;
            m_fVibrateTimer = 0.0f;
            m_bVibrate = bVibrate;

            m_rRand = new Random();

            // Holds the four mirror images of the vibration amount; for example, 2 and 1 give
            // (2,1), (2,-1), (-2,1) and (-2,-1).
            m_vVibrateOffsets = new Vector2[4];
            m_vVibrateOffsets[0] = new Vector2(fXVibrate, fYVibrate);
            m_vVibrateOffsets[1] = new Vector2(fXVibrate, -fYVibrate);
            m_vVibrateOffsets[2] = new Vector2(-fXVibrate, fYVibrate);
            m_vVibrateOffsets[3] = new Vector2(-fXVibrate, -fYVibrate);
        }

        public Vector2 GetCurrentOffset()
        {
            return m_vCurrentOffset;
        }

        public bool CanBeTriggered()
        {
            return m_bIsVisible && !m_bHasBeenTriggered;
        }

        public void TriggerEvent()
        {
            m_bHasBeenTriggered = true;
  
        }

        /// <summary>
        /// Visibility and the vibration timer are left as they are, so a trigger that has already
        /// been seen can fire again at once.
        /// </summary>
        public void Reset()
        {
            m_bHasBeenTriggered = false;
            m_bFinished = false;
            m_fCurrentTime = 0.0f;
            m_vCurrentOffset = Vector2.Zero;
        }

        public override int Update(GameTime gameTime)
        {
            // Visibility is set only here and never cleared, so once seen on camera the trigger
            // stays armed until it fires.
            if (m_rDestinationRect.Intersects(m_cCamera.GetRect()))
            {
                m_bIsVisible = true;

            }
            if (m_bVibrate&&!m_bHasBeenTriggered)
            {
                m_fVibrateTimer +=(float) gameTime.ElapsedGameTime.TotalSeconds;
                // The timer is zeroed rather than reduced, so any time past the interval is
                // dropped.
                if(m_fVibrateTimer>=m_fVibrateFrequency)
                {
                    m_fVibrateTimer = 0.0f;
                    int nRandomVibrateOffset = m_rRand.Next(m_vVibrateOffsets.Length);
                    m_vCurrentOffset = m_vVibrateOffsets[nRandomVibrateOffset];
                }
            }

            if (m_bHasBeenTriggered&&!m_bFinished)
            {
                m_fCurrentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (m_fCurrentTime >= m_fEventTime)
                {
                    // Clamping makes the final fraction exactly 1, so the offset ends at start
                    // minus end.
                    m_fCurrentTime = m_fEventTime;
                    m_bFinished = true;
                }

                // For example, start (0,0), end (0,100) and 0.3 s elapsed give fraction 0.5, Lerp
                // (0,50) and offset (0,-50); at time zero the offset is zero.
                m_vCurrentOffset = m_vStartPosition - Vector2.Lerp(m_vStartPosition, m_vEndPosition, m_fCurrentTime / m_fEventTime);

            }

            return base.Update(gameTime);
        }

        public override void Draw()
        {

        }
    }
}
