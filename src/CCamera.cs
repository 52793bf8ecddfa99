/*
 * A single shared camera follows a target object through a swappable behavior. The target must be
 * set before SetBehavior, which otherwise ignores the behavior it is given. After that, Update
 * lets the behavior write a new position each frame and rebuilds the integer rectangle from the
 * position and dimensions. The position is the top left corner, and the centre is worked out from
 * it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    public class CCamera
    {
        /// <summary>
        /// Created on first use by GetInstance, and because the constructor is private every caller
        /// shares this one camera.
        /// </summary>
        private static CCamera instance;

        private ICameraBehavior m_cBehavior;
        private IBaseObject m_cTarget;

        private Vector2 m_vPosition;
        private Vector2 m_vDimensions;
        private Rectangle m_rRect;
        private Vector2 m_vCenter;

        private CCamera()
        {
            m_vPosition = new Vector2();
            m_vDimensions = new Vector2();
            m_vCenter = new Vector2();
            m_rRect = new Rectangle();
        }

        public static CCamera GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CCamera();
                }
                return instance;
            }
        }
        public Vector2 GetPosition()
        {
            return m_vPosition;
        }
        public Vector2 GetDimensions()
        {
            return m_vDimensions;
        }
        public Vector2 GetCenterPoint()
        {
            // Example: position (100, 50) with dimensions (800, 480) gives centre (500, 290).
            return new Vector2(m_vPosition.X + m_vDimensions.X * 0.5f, m_vPosition.Y + m_vDimensions.Y * 0.5f);
        }
        public float GetWidth()
        {
            return m_vDimensions.X;
        }
        public float GetHeight()
        {
            return m_vDimensions.Y;
        }
        public Rectangle GetRect()
        {
            return m_rRect;
        }

        public void SetPosition(Vector2 vPosition)
        {
            // Sets position of camera's top left corner
            m_vPosition = vPosition;
        }
        public void SetDimensions(Vector2 vDimensions)
        {
            m_vDimensions = vDimensions;
        }
        public void SetBehavior(ICameraBehavior cBehavior)
        {
            // Without a target nothing happens and any earlier behavior stays in place, since Init
            // needs the target passed to it.
            if (m_cTarget != null)
            {
                m_cBehavior = cBehavior;
                m_cBehavior.Init(this, m_cTarget, false);
                // Refreshes the rectangle at once so GetRect matches the current position and
                // dimensions before the next Update.
                SetRect(m_vPosition, m_vDimensions);
            }
        }
        public void SetTarget(IBaseObject cTarget)
        {
            // Changing the target does not re-run Init; the current behavior simply receives the
            // new target on the next Update.
            m_cTarget = cTarget;
        }
        public void FlipCamera(bool bFlipReverse)
        {
            // Assumes SetBehavior has already succeeded, because m_cBehavior stays null until
            // then.
            m_cBehavior.FlipCamera(bFlipReverse);
        }

        public void Update(float fDeltaTime)
        {
            if (m_cTarget != null && m_cBehavior != null)
            {
                // The behavior writes the new position straight into m_vPosition through the ref
                // argument.
                m_cBehavior.Update(this, m_cTarget, fDeltaTime, ref m_vPosition);
                SetRect(m_vPosition, m_vDimensions);
            }
        }

        private void SetRect(Vector2 vPos, Vector2 vDimensions)
        {
            // The casts truncate toward zero, so X 12.7 becomes 12 and -3.4 becomes -3.
            m_rRect.X = (int)(vPos.X);
            m_rRect.Y = (int)(vPos.Y);
            m_rRect.Width = (int)(vDimensions.X);
            m_rRect.Height = (int)(vDimensions.Y);

        }
    }
}
