/*
 * Shows a full-screen splash image on a fixed timeline and then asks for the main menu. Update
 * waits 1.2 seconds and fades the image in over 0.45 seconds. It holds it for m_fSplashTimer
 * seconds (3 by default), fades it out over 0.45 seconds and then returns MAIN_MENU; every other
 * call returns 0. Draw paints the image with the alpha Update computed.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace WP7_Framework
{
    class CSplashState : IBaseState
    {
        private float m_fCurrentTime;
        /// <summary>
        /// Hold time in seconds between the end of the fade-in and the start of the fade-out.
        /// </summary>
        public float m_fSplashTimer = 3;
        private float m_fStartFadeTime;
        private bool m_bFadeIn;
        private bool m_bFadeOut;
        private float m_fAlpha;
        private int m_nSplashImage;

        public CSplashState()
        {
            m_eStateType = EStateType.SPLASH;
            m_nSplashImage = CTextureManager.GetInstance.LoadTexture("Cranky_Alien_Splash");
            m_fStartFadeTime = 0.0f;
            m_bFadeIn = true;
            m_bFadeOut = false;
            m_fAlpha = 0.0f;
            m_fCurrentTime = 0;
        }

        /// <summary>
        /// set how long we want the splash screen to be seen before advancing to the MainMenuState
        /// </summary>
        /// <param name="fTime">time in Seconds</param>
        public void SetSplashScreenTimer(float fTime)
        {
            m_fSplashTimer = fTime;
        }

        public override int Update(GameTime gameTime)
        {
            // Keeps counting after the wait ends, so the delay check only holds the timeline back
            // once.
            m_fStartFadeTime += gameTime.ElapsedGameTime.Milliseconds * .001f;
            if (m_fStartFadeTime < 1.2f)//i dont know why, but without this a long black screen appears, fades in black then image then fade out then image.
                return 0;
            if (m_bFadeIn)
            {
                m_fCurrentTime += gameTime.ElapsedGameTime.Milliseconds * .001f;
                // Alpha grows linearly, e.g. 0.225 seconds into the fade gives 0.5.
                m_fAlpha = m_fCurrentTime / .45f;
                if (m_fAlpha  >= 1.0)
                {
                    m_fCurrentTime = 0;
                    m_fAlpha = 1.0f;
                    m_bFadeIn = false;
                }
            }
            else if (m_bFadeOut)//fade out
            {
                m_fCurrentTime += gameTime.ElapsedGameTime.Milliseconds * .001f;
                // Mirror of the fade-in: after 0.3 seconds alpha is about 0.33.
                m_fAlpha = 1.0f - (m_fCurrentTime / .45f);
                if (m_fAlpha <= 0)
                {
                    m_fCurrentTime = 0;
                    m_fAlpha = 0.0f;
                    m_bFadeOut = false;
                    return (int)EStateType.MAIN_MENU;
                }
            }
            else//after fading
            {
                m_fCurrentTime += gameTime.ElapsedGameTime.Milliseconds * .001f;
                // Changing the timer with SetSplashScreenTimer only has an effect before this
                // phase ends.
                if (m_fCurrentTime >= m_fSplashTimer)
                {
                    m_fCurrentTime = 0;
                    m_bFadeOut = true;
                }
            }

            return 0;
        }
        public override void Draw()
        {
            CTextureManager.GetInstance.Draw(m_nSplashImage, new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight), Color.White * m_fAlpha);
        }
    }//end class
}//end namespace
