using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    /// <summary>
    /// Five end/rafter pairs spaced 200 px apart scroll left and wrap around. The count 5 is
    /// repeated in the constructor and in every loop, so all of them must change together.
    /// </summary>
    class CScrollingRaftersObject : IBaseObject
    {
        public float m_fVelocity;

        public int m_nWidth;
        public int m_nEnd;
        public int m_nPosRafter;
        public int m_nNegRafter;

        public List<Rectangle> m_rEndRects;
        public List<Rectangle> m_rRafterRects;

        public Rectangle m_rTempEnd;
        public Rectangle m_rTempRafter;

        // Make sure the first end point is the one that is already on the left of the screen
        // so the rafter count will fit right.
        public CScrollingRaftersObject(Vector2 vEndSize, Vector2 vRafterSize, float fVelocity,
                                        string szEnd, string szPosRafter, string szNegRafter)
        {
            m_rEndRects = new List<Rectangle>();
            m_rRafterRects= new List<Rectangle>();
            for (int i = 0; i < 5; i++)
            {
                // Ends start at x = 0, 200, 400, 600 and 800. Each rafter starts at the same x as
                // its end, and Update repositions it on the first frame.
                Rectangle rEnd = new Rectangle(200 * i, 0, (int)vEndSize.X, (int)vEndSize.Y);
                Rectangle rRafter = new Rectangle(200 * i, 0, (int)vRafterSize.X, (int)vRafterSize.Y);
                m_rEndRects.Add(rEnd);
                m_rRafterRects.Add(rRafter);
            }

            m_fVelocity = fVelocity;
            // Full rafter width. Update rescales the rafter rectangles' Width from this value
            // every frame, so their own Width can't serve as the base.
            m_nWidth = (int)vRafterSize.X;
            m_nEnd = CTextureManager.GetInstance.LoadTexture(szEnd);
            m_nPosRafter = CTextureManager.GetInstance.LoadTexture(szPosRafter);
            m_nNegRafter = CTextureManager.GetInstance.LoadTexture(szNegRafter);
        }

        public override int Update(GameTime gameTime)
        {
            for (int i = 0; i < 5; i++)
            {
                // Rectangle is a struct, so these are copies. The write-back below is what keeps
                // the changes.
                m_rTempEnd = m_rEndRects[i];
                m_rTempRafter = m_rRafterRects[i];

                // Truncated to whole pixels. For example, 0.1 * 16 ms = 1.6 becomes 1 px.
                m_rTempEnd.X -= (int)(m_fVelocity * gameTime.ElapsedGameTime.Milliseconds);

                // If we're on the left side of the screen, we don't need to scale the hook
                if (m_rTempEnd.X < 0)
                {
                    // This means that we're offscreen and we have to reset to the right,
                    // 200 pixels after the last end point.
                    if (m_rTempEnd.X < -(m_rTempEnd.Width + m_rTempRafter.Width))
                    {
                        // 5 * 200 = 1000, the extra 72 s a fudge factor, it makes the scrolling a lot smoother
                        m_rTempEnd.X = 1000-72;
                    }
                    else
                    {
                        // While sliding off the left edge, the rafter stays attached to the end's
                        // right side. Its width stays whatever the middle band last set.
                        m_rTempRafter.X = m_rTempEnd.X + m_rTempEnd.Width;
                    }
                }
                // If we're on the right side, start scaling the hook
                else if (m_rTempEnd.X > 400)
                {
                    // Same as (X - 400) / 400. For example, X = 600 gives 0.5 and X = 800 gives
                    // 1.0, so the rafter grows as the end nears the right edge.
                    float fScale = 1.0f - ((800 - m_rTempEnd.X) / 400.0f);
                    m_rTempRafter.Width = (int)(m_nWidth * fScale);
                    // The rafter hangs to the left of the end, finishing at the end's left edge.
                    m_rTempRafter.X = m_rTempEnd.X - m_rTempRafter.Width;
                }
                // If we're in the middle, then we need to stretch the rafter the other way
                // so it appears to be in a loopback spot.
                // We're on the left side
                else
                {
                    m_rTempRafter.X = m_rTempEnd.X + m_rTempEnd.Width;
                    // X = 0 gives 1.0, X = 200 gives 0.5, and X = 400 gives 0. The rafter shrinks
                    // to nothing at mid-screen and then regrows on the other side.
                    float fScale = (400 - m_rTempEnd.X) / 400.0f;
                    m_rTempRafter.Width = (int)(m_nWidth * fScale);
                }

                m_rEndRects[i] = m_rTempEnd;
                m_rRafterRects[i] = m_rTempRafter;
            }

            // Equals EStateReturn.STILL_ALIVE.
            return 0;
        }

        public void DrawRafters()
        {
            for (int i = 0; i < 5; i++)
            {
                m_rTempEnd = m_rEndRects[i];
                m_rTempRafter = m_rRafterRects[i];

                // Must use the same 400 threshold as Update, so the Neg texture is drawn exactly
                // when the rafter extends to the left of its end.
                if (m_rTempEnd.X > 400)
                {
                    CTextureManager.GetInstance.Draw(m_nNegRafter, m_rTempRafter, Color.White);
                }
                else
                {
                    CTextureManager.GetInstance.Draw(m_nPosRafter, m_rTempRafter, Color.White);
                }
            }
        }

        public void DrawEnds()
        {
            for (int i = 0; i < 5; i++)
            {
                m_rTempEnd = m_rEndRects[i];
                CTextureManager.GetInstance.Draw(m_nEnd, m_rTempEnd, Color.White);
            }
        }
    }
}
