namespace WP7_Framework
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Base behaviour whose methods all do nothing, so a behaviour overrides only what it needs.
    /// </summary>
    public abstract class ICameraBehavior
    {
        public virtual void Init(CCamera cCamera, IBaseObject cTarget, bool bSmoothTransition) { }

        public virtual void Update(CCamera cCamera, IBaseObject cTarget, float fDeltaTime, ref Vector2 vCameraPosition) { }
        public virtual void FlipCamera(bool bFlipReverse) { }
    }

    /// <summary>
    /// This class is in charge of following and moving the camera smoothly towards a followable object.
    /// </summary>
	class CSmoothFollow : ICameraBehavior
	{
        // Private variable member
        private float m_fFollowDistance;
        private float m_fInterpolationSpeed;
        private Vector2 m_vTargetOffset;
        private Vector2 m_vTargetPosition;
        private Vector2 m_vVecTo;
        private Vector2 m_vCorrectionVector;
        private Vector2 m_vNewCameraPosition;

        /// <summary>
        /// This constructor will take in a distance to follow, as well as the speed to get there.
        /// </summary>
        /// <param name="fFollowDistance"></param>
        /// <param name="fInterpolationSpeed"></param>
		public CSmoothFollow(float fFollowDistance, float fInterpolationSpeed)
		{
			m_fFollowDistance = fFollowDistance;
			m_fInterpolationSpeed = fInterpolationSpeed;

			m_vTargetOffset = new Vector2();
			m_vTargetPosition = new Vector2();
			m_vVecTo = new Vector2();
			m_vCorrectionVector = new Vector2();
			m_vNewCameraPosition = new Vector2();
		}

        /// <summary>
        /// This function will we call at startup or while smoothly transitioning between target
        /// </summary>
        /// <param name="cCamera"></param>
        /// <param name="cTarget"></param>
        /// <param name="bSmoothTransition"></param>
        public override void Init(CCamera cCamera, IBaseObject cTarget, bool bSmoothTransition)
        {
            // On a smooth transition, the offset and camera are left as they are, and Update pulls
            // the camera toward the new target. The offset stays zero until a non-smooth Init has
            // run.
            if (!bSmoothTransition)
            {
                // The target sits 5% of the view width ahead and 10% of the height above. For
                // example, an 800x480 view gives (40, -48).
                m_vTargetOffset.X = cCamera.GetDimensions().X * 0.05f;
                m_vTargetOffset.Y = cCamera.GetDimensions().Y * -0.1f;
                // The camera position is its top-left corner, so half the view size is subtracted
                // to put the target point in the middle.
                cCamera.SetPosition(new Vector2(cTarget.m_rDestinationRect.X + m_vTargetOffset.X - cCamera.GetDimensions().X * 0.5f, cTarget.m_rDestinationRect.Y + m_vTargetOffset.Y - cCamera.GetDimensions().Y * 0.5f));
            }
        }

        /// <summary>
        /// Sets the sign of the horizontal lead rather than toggling it. Repeated calls with the
        /// same argument change nothing. Reverse leads to the left.
        /// </summary>
        public override void FlipCamera(bool bFlipReverse)
        {
            if (bFlipReverse)
            {
                if (m_vTargetOffset.X > 0)
                {
                    m_vTargetOffset.X = -m_vTargetOffset.X;
                }

            }
            else
            {
                if (m_vTargetOffset.X < 0)
                {
                    m_vTargetOffset.X = -m_vTargetOffset.X;
                }

            }
        }

        /// <summary>
        /// This function will update the camera movement.
        /// </summary>
        /// <param name="cCamera"></param>
        /// <param name="cTarget"></param>
        /// <param name="fDeltaTime"></param>
        /// <param name="vCameraPosition"></param>
        public override void Update(CCamera cCamera, IBaseObject cTarget, float fDeltaTime, ref Vector2 vCameraPosition)
        {
            // Update aims at the target's centre, while Init uses its top-left corner.
            m_vTargetPosition = new Vector2(cTarget.m_rDestinationRect.Center.X + m_vTargetOffset.X, cTarget.m_rDestinationRect.Center.Y + m_vTargetOffset.Y);

            Vector2 vCamCenterPoint = cCamera.GetCenterPoint();

            // Dead zone: within m_fFollowDistance the camera does not move.
            if (Vector2.Distance(cCamera.GetCenterPoint(), m_vTargetPosition) > m_fFollowDistance)
            {
                // Create correction vector
                Vector2.Subtract(ref m_vTargetPosition, ref vCamCenterPoint, out m_vVecTo);
                // The step is proportional to the remaining gap. For example, speed 5 at 0.016 s
                // closes 8% of it this frame.
                Vector2.Multiply(ref m_vVecTo, m_fInterpolationSpeed * fDeltaTime, out m_vCorrectionVector);
                // The new position is built from the vCameraPosition argument. The ref parameter
                // itself is never written here.
                Vector2.Add(ref vCameraPosition, ref m_vCorrectionVector, out m_vNewCameraPosition);

                cCamera.SetPosition(m_vNewCameraPosition);
            }
        }
	}
}
