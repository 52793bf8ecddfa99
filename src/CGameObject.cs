/*
 * Represents one level tile that tracks whether it is in the camera's view, follows the offset of
 * an optional event trigger, and draws itself at its camera-relative position. The constructor
 * copies the tile's texels for trap and goal tiles so they can be used in per-pixel checks. Update
 * must run before Draw and before CanCollide, CanKill or FinishInSight, because all of those read
 * the visibility flag that Update sets. m_rCurrentOffset is the world-space rectangle that both
 * collision and drawing use.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    class CGameObject : IBaseObject
    {
        public Rectangle m_rSourceRect;
        Rectangle m_rDrawRect;
        Rectangle m_rCurrentOffset;
        CCamera m_cCamera;

        bool m_bIsVisible;

        int m_nEventHandle;
        bool m_bIsCollidable;
        bool m_bIsTrap;
        bool m_bIsPlatform;
        bool m_bIsGoal;
        CEventTrigger m_cEventRef;
                
        CGameObject m_cTop;
        CGameObject m_cBottom;
        CGameObject m_cLeft;
        CGameObject m_cRight;

        Color[] m_cPixels;
        

        bool m_bButton;

        public CGameObject TopAdjacent
        {
            get { return m_cTop; }
            set { m_cTop = value; }
        }
        public CGameObject BottomAdjacent
        {
            get { return m_cBottom; }
            set { m_cBottom = value; }
        }
        public CGameObject LeftAdjacent
        {
            get { return m_cLeft; }
            set { m_cLeft = value; }
        }
        public CGameObject RightAdjacent
        {
            get { return m_cRight; }
            set { m_cRight = value; }
        }
        
        public Color[] GetPixels()          { return m_cPixels; }
        public void SetIsButton(bool bButton) { m_bButton = bButton; }
        public bool IsCollidable()          { return m_bIsCollidable; }
        public bool IsPlatform()            { return m_bIsPlatform; }
        /// <summary>
        /// A hidden object never counts here, so a platform or block outside the camera is left out
        /// of CLevel's per-frame collision list even when its flag is set.
        /// </summary>
        public bool CanCollide()            { return (m_bIsPlatform && m_bIsVisible ) || (m_bIsCollidable && m_bIsVisible); }   // Return true if either is true
        public bool CanKill()               { return m_bIsTrap && m_bIsVisible; }
        public bool FinishInSight()         { return m_bIsGoal && m_bIsVisible; }
        /// <summary>
        /// Returns the world rectangle after any trigger movement, not the rectangle loaded from
        /// the level file.
        /// </summary>
        public Rectangle GetCollisionRect() { return m_rCurrentOffset; }
        
        /// <summary>
        /// Creates a level object from its tile, rectangles, optional event trigger and type flags
        /// </summary>
        public CGameObject(int nImageID, Color cColor, Rectangle rSourceRect, Rectangle rDestinationRect, CEventTrigger cEvent, bool bIsCollidable, bool bTrap, bool bPlatform, bool bGoal)
        {
            m_nImage = nImageID;            
            m_cColor = cColor;
            m_rSourceRect = rSourceRect;
            m_rDestinationRect = rDestinationRect;
            m_cEventRef = cEvent;
            m_bIsCollidable = bIsCollidable;
            m_bIsTrap = bTrap;
            m_bIsPlatform = bPlatform;
            m_bIsGoal = bGoal;

            m_cCamera = CCamera.GetInstance;
            m_cTextureManager = CTextureManager.GetInstance;

            m_eObjectType = EObjectType.OBJECT_LEVEL_VISUAL;

            // Per Pixel Collision
            if((nImageID != -1 && bTrap != false) || (nImageID != -1 && bGoal != false && rSourceRect.Width != 0))
            {
                // For example, a 32x48 source region gives 1536 entries, one Color per texel,
                // stored row by row.
                int nNumPixels = m_rSourceRect.Width * m_rSourceRect.Height;
                m_cPixels = new Color[nNumPixels];                
                // Copies only the source region of the tileset at mip level 0, so the array lines
                // up with m_rSourceRect for pixel tests.
                CTextureManager.GetInstance.GetTexture(nImageID).GetData<Color>(0, m_rSourceRect, m_cPixels, 0, nNumPixels);
            }
            else
            {
                m_cPixels = null;
            }

            // Objects without a trigger keep this rectangle unchanged for their whole life.
            m_rCurrentOffset = rDestinationRect;
        }

        public override int Update(GameTime gameTime)
        {
            // Visibility is cleared and recomputed every frame; it is tested against the rectangle
            // from the previous frame, because the trigger offset is applied below.
            m_bIsVisible = false;

            if(m_rCurrentOffset.Intersects(m_cCamera.GetRect()))
            {
                m_bIsVisible = true;
            }

            if(m_cEventRef != null)
            {
                // The trigger offset is subtracted from the loaded position: a destination X of
                // 500 and a trigger offset X of 40 give a current X of 460.
                m_rCurrentOffset.X = m_rDestinationRect.X - (int)m_cEventRef.GetCurrentOffset().X;
                m_rCurrentOffset.Y = m_rDestinationRect.Y - (int)m_cEventRef.GetCurrentOffset().Y;                
            }
            return base.Update(gameTime);
        }
        public override void Draw()
        {
            if(m_nImage != -1 && m_bIsVisible)
            {
                // Since we're using this rectangle to draw, save off the current offsets by a temp rectangle
                m_rDrawRect = m_rCurrentOffset;
                // Converts world space to screen space: a current X of 460 with the camera at X
                // 300 is drawn at X 160.
                m_rDrawRect.X -= (int)m_cCamera.GetPosition().X;
                m_rDrawRect.Y -= (int)m_cCamera.GetPosition().Y;
                
                m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDrawRect, m_cColor);
            }
            else if(m_bButton)
            {
                // This branch draws at the unshifted destination rectangle, ignoring both the
                // camera and any trigger offset.
                m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDestinationRect, m_cColor);
            }
        }
    }
}
