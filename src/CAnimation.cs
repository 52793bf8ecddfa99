/*
 * Loads a frame-based sprite animation from a binary file and copies each frame's pixels off the
 * sprite sheet at load time. It then steps through the frames on a timer. The constructor fills
 * one CFrame per file entry. Update moves m_nCurrentFrame while playing, and Draw, DrawReflection
 * and GetCurrentPixels all read the frame that index points at. Play, Stop and Reset only set the
 * playing flag or rewind the index, so they can be called in any order.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using System.IO.IsolatedStorage;

using System.IO;
#endregion

namespace WP7_Framework
{
    /// <summary>
    /// Holds one frame: its rectangle on the sprite sheet, a draw origin, how many seconds it stays
    /// on screen, and a copy of that rectangle's pixels.
    /// </summary>
    public class CFrame
    {
        public Rectangle m_rSource;
        public Vector2 m_vOrigin;
        public float m_fTweenTime;
        public Color[] m_cTextureData;

        public CFrame()
        {
            m_rSource = new Rectangle();
            m_vOrigin = new Vector2();
        }
    }

    class CAnimation 
    {
        

        public enum EAnimationType
        {
            ANIMATION_RUN = 0,
            ANIMATION_JUMP = 1,
            ANIMATION_FALL = 2,
            ANIMATION_WALL_SLIDE = 3,
            ANIMATION_DOUBLE_JUMP = 4,
            ANIMATION_TAKE_DAMAGE = 5,
            ANIMATION_DEATH = 6,
            ANIMATION_BUBBLE_TRAP = 7
        };

        /// <summary>
        /// Sized from the frame count in the file; every other member indexes it with
        /// m_nCurrentFrame, so it needs at least one entry before Update or Draw run.
        /// </summary>
        public CFrame[] m_cFrames;
        public int m_nSpriteSheet;
        public bool m_bIsPlaying;
        public int m_nCurrentFrame;
        public int m_nNumberOfFrames;
        public float m_fCurrentTime;
        public EAnimationType m_eAnimationType;

        private CTextureManager m_cTextureManager;
        public CAnimation(String szAnimationFileName, EAnimationType eAniType, int nDestWidth,int nDestHeight)
        {
            m_nCurrentFrame = 0;
            m_bIsPlaying = true;
            m_eAnimationType = eAniType;

            Stream stream = TitleContainer.OpenStream(szAnimationFileName);
            m_cTextureManager = CTextureManager.GetInstance;
            if (stream != null)
            {
                //load animation contents
                stream.Position = 0;
                // File layout read here: a length-prefixed sheet name, then an Int32 frame count,
                // then for each frame six Int32 values (source X, Y, width, height, origin X, Y)
                // and one Single.
                BinaryReader cReader = new BinaryReader(stream);
                String szSpriteFileName = cReader.ReadString();
                m_nSpriteSheet = CTextureManager.GetInstance.LoadTexture("Animations//" +
                    szSpriteFileName);

                m_nNumberOfFrames = cReader.ReadInt32();
                m_cFrames = new CFrame[m_nNumberOfFrames];

                for (int i = 0; i < m_nNumberOfFrames; ++i)
                {
                    m_cFrames[i] = new CFrame();
                    m_cFrames[i].m_rSource.X = cReader.ReadInt32();
                    m_cFrames[i].m_rSource.Y = cReader.ReadInt32();
                    m_cFrames[i].m_rSource.Width = cReader.ReadInt32();
                    m_cFrames[i].m_rSource.Height = cReader.ReadInt32();
                    m_cFrames[i].m_vOrigin.X = cReader.ReadInt32();
                    m_cFrames[i].m_vOrigin.Y = cReader.ReadInt32();
                    // The stored duration must still be read so the reader stays aligned on the
                    // next frame's fields.
                    m_cFrames[i].m_fTweenTime = cReader.ReadSingle();
                    // Each frame's duration is then set to 0.07 seconds, replacing the value from
                    // the file.
                    m_cFrames[i].m_fTweenTime = 0.07f;
                    // One Color per pixel of the source rectangle, e.g. a 64 by 64 frame copies
                    // 4096 colors from mip level 0 of the sheet.
                    int nNumPixels = m_cFrames[i].m_rSource.Width * m_cFrames[i].m_rSource.Height;
                    m_cFrames[i].m_cTextureData = new Color[nNumPixels];
                    m_cTextureManager.GetTexture(m_nSpriteSheet).GetData<Color>(0, m_cFrames[i].m_rSource,
                        m_cFrames[i].m_cTextureData, 0, nNumPixels);
                }

                cReader.Close();
            }
        }

        /// <summary>
        /// Returns the pixels copied at load time for the frame now showing, not a fresh read from
        /// the texture.
        /// </summary>
        public Color[] GetCurrentPixels(){
            return m_cFrames[m_nCurrentFrame].m_cTextureData;
        }

        /// <summary>
        /// Play animation
        /// </summary>
        public void Play()
        {
            m_bIsPlaying = true;
        }

        /// <summary>
        /// Stop/Reset animation frames
        /// </summary>
        public void Reset()
        {
            // Only rewinds to the first frame; the accumulated time and the playing flag are left
            // as they were.
            m_nCurrentFrame = 0;
        }

        /// <summary>
        /// Stop playing animation
        /// </summary>
        public void Stop()
        {
            m_bIsPlaying = false;
        }

        public void Update(GameTime gameTime)
        {
            if (m_bIsPlaying)
            {
                m_fCurrentTime += gameTime.ElapsedGameTime.Milliseconds * .001f;
                if (m_fCurrentTime >= m_cFrames[m_nCurrentFrame].m_fTweenTime)
                {
                    // The timer restarts at zero rather than keeping the overshoot, so at most one
                    // frame advances per call; with 0.07 s frames and 16 ms updates (0.016 s each)
                    // the frame changes on the fifth call, at 0.080 s, and wraps to the first
                    // frame after the last.
                    m_fCurrentTime = 0;
                    m_nCurrentFrame++;
                    if (m_nCurrentFrame >= m_nNumberOfFrames)
                    {
                        m_nCurrentFrame = 0;
                    }
                }
            }
        }

        public void Draw(Rectangle rDestinationRect, bool bDrawFlipped)
        {
            // Clears the stored origin of the current frame, so this draw and any later
            // DrawReflection of that frame use the rectangle's top-left corner.
            m_cFrames[m_nCurrentFrame].m_vOrigin = Vector2.Zero;
            if (!bDrawFlipped)
            {
                m_cTextureManager.Draw(m_nSpriteSheet, rDestinationRect, m_cFrames[m_nCurrentFrame].m_rSource,
                    Color.White, 0.0f, m_cFrames[m_nCurrentFrame].m_vOrigin, SpriteEffects.None, 1.0f);
            }
            else
            {
                m_cTextureManager.Draw(m_nSpriteSheet, rDestinationRect, m_cFrames[m_nCurrentFrame].m_rSource,
                    Color.White, 0.0f, m_cFrames[m_nCurrentFrame].m_vOrigin, SpriteEffects.FlipHorizontally, 1.0f);
            }
        }

        /// <summary>
        /// draws the animation upside down, mostly used for reflections.
        /// </summary>
        /// <param name="vPosition">position to draw the animation</param>
        public void DrawReflection(Vector2 vPosition)
        {
            // Draws at a point with scale 1 and a vertical flip, using the frame's stored origin.
            CTextureManager.GetInstance.Draw(m_nSpriteSheet, vPosition, m_cFrames[m_nCurrentFrame].m_rSource,
                Color.White, 0.0f, m_cFrames[m_nCurrentFrame].m_vOrigin, 1.0f,
                SpriteEffects.FlipVertically, 1.0f);
        }
    }//end class
}//end namespace
