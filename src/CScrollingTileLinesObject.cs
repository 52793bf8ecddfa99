/*
 * Animates eight vertical line sprites scrolling left across two fixed horizontal lines, and tilts
 * each vertical line according to its X position. Coordinates assume an 800-wide layout: the lines
 * start 100 pixels apart and jump back to X 800 once they pass 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class CScrollingTileLinesObject : IBaseObject
    {
        public System.Collections.Generic.List<Rectangle> m_rVerticalLines; 
        public Rectangle m_rHorizontalLine;
        public Rectangle m_rSmallHorizontalLine;
        public float m_fAngleRange;

        public int m_nHorizontalLines;
        public int m_nVerticalLines;
        public float m_fVelocity;

        public CScrollingTileLinesObject(float fAngleRange, string szHorizontalLine, string szVerticalLine)
        {
            m_rHorizontalLine = new Rectangle(0, 440, 800, 4);
            m_rSmallHorizontalLine = new Rectangle(0, 400, 800, 2);

            m_rVerticalLines = new System.Collections.Generic.List<Rectangle>();

            for (int i = 1; i < 9; ++i)
            {
                // Lines start at X 100, 200 and so on up to 800, each 8 wide and 170 tall.
                Rectangle rVert = new Rectangle(i * 100, 368, 8, 170);
                m_rVerticalLines.Add(rVert);
            }

            m_fVelocity = 0.35f;

            m_fAngleRange = fAngleRange;

            m_nHorizontalLines = CTextureManager.GetInstance.LoadTexture(szHorizontalLine);
            m_nVerticalLines = CTextureManager.GetInstance.LoadTexture(szVerticalLine);
        }

        public override int Update(GameTime gameTime)
        {
            // Moves 0.35 pixels per millisecond, truncated; a 16 ms frame gives 5.6, which becomes
            // 5.
            int nChange = (int) (m_fVelocity * gameTime.ElapsedGameTime.Milliseconds);

            for (int i = 0; i < 8; ++i)
            {
                m_rVerticalLines[i] = new Rectangle(m_rVerticalLines[i].X - nChange, m_rVerticalLines[i].Y, m_rVerticalLines[i].Width, m_rVerticalLines[i].Height);

                // Any line left of 0 jumps back to the right edge at 800.
                if (m_rVerticalLines[i].X < 0)
                {
                    m_rVerticalLines[i] = new Rectangle(800, m_rVerticalLines[i].Y, m_rVerticalLines[i].Width, m_rVerticalLines[i].Height);
                }
            }

            return (int) EStateReturn.STILL_ALIVE;
        }

        public override void Draw()
        {
            for (int i = 0; i < 8; ++i)
            {
                // Maps X from 0..800 onto -1..1, so a line at X 0 tilts by -m_fAngleRange, stands
                // straight at 400 and tilts by +m_fAngleRange at 800. It rotates about the top
                // centre of the 4x3 source area.
                float fXOffset = m_rVerticalLines[i].X / 400.0f - 1.0f;
                float fAngle = m_fAngleRange * fXOffset;
                CTextureManager.GetInstance.Draw(m_nVerticalLines, m_rVerticalLines[i], new Rectangle(0,0,4,3), Color.White,fAngle,new Vector2(2.0f,0.0f),SpriteEffects.None,0.0f);
            }

            // Both horizontal lines use the same texture.
            CTextureManager.GetInstance.Draw(m_nHorizontalLines, m_rHorizontalLine, Color.White);
            CTextureManager.GetInstance.Draw(m_nHorizontalLines, m_rSmallHorizontalLine, Color.White);
            
        }
    }
}
