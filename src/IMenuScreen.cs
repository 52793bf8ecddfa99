/*
 * Base class for menu screens. It holds the entry list, colours, selection index and a timed
 * transition that slides the origin point between a start and an end position while fading alpha.
 * A subclass such as the credits screen calls TransitionOn each frame until it returns false, and
 * later TransitionOff until it returns false. TransitionOff counts down from where TransitionOn
 * stopped, so on-then-off is the expected order. The base Draw places entries relative to the
 * current origin point, so they move with the transition.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace WP7_Framework
{
    class IMenuScreen
    {
        /// <summary>
        /// Screen codes returned by Update; NO_SCREEN (0) means stay on the current screen.
        /// </summary>
        public enum EScreenType
        {
            NO_SCREEN = 0,
	        MAIN_MENU_SCREEN,
	        OPTIONS_SCREEN,
            HOW_TO_PLAY_SCREEN,
            CREDITS_SCREEN,
            LEVEL_SELECT_SCREEN,
            PAUSE_SCREEN,
            RELOAD_LEVEL,
            START_GAME,
        }
        
        public EScreenType m_eScreenType;
        protected List<TMenuEntry> m_cAllEntries;
        protected int m_nCurrentSelection;
        protected Vector2 m_vOriginPoint;
        protected Color m_colorNotSelected;
        protected Color m_colorSelected;
        protected float m_fTransitionTime;
        /// <summary>
        /// Seconds elapsed in the current transition; it is held at m_fTransitionTime after
        /// TransitionOn finishes and at 0 after TransitionOff finishes.
        /// </summary>
        protected float m_fCurrentTransitionTime;
        protected float m_fStartAlpha;
        protected float m_fCurrentAlpha;

        protected Vector2 m_vStartPos;
        protected Vector2 m_vEndPos;
        public bool m_bTransitionOn;
        public bool m_bTransitionOff;

        protected bool m_bBack;
        protected string m_szLevelToLoad;
        protected TLevelSelectEntry m_tLevelSettings;


        protected SoundEffect m_aTransitionOn;
        protected SoundEffect m_aTransitionOff;
        /// <summary>
        /// Index that Draw shows in the selected colour; it is separate from m_nCurrentSelection,
        /// which the constructors only set to 0.
        /// </summary>
        protected int m_nSelected;

        public void PlayTransitionOnSound()
        {
            if (m_aTransitionOn != null)
            {
                m_aTransitionOn.Play();
            }
        }
        
        public void PlayTransitionOffSound()
        {
            if (m_aTransitionOff != null)
            {
                m_aTransitionOff.Play();
            }
        }

        public string LevelToLoad() { return m_szLevelToLoad; }

        public TLevelSelectEntry LevelSettings() { return m_tLevelSettings; }

        public IMenuScreen()
        {            
        }

        public IMenuScreen(float fTransitionTime, float fStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected, List<String> szEntryTexts, SpriteFont cSpriteFont)
        {
            m_fTransitionTime = fTransitionTime;
            m_fStartAlpha = fStartAlpha;
            m_fCurrentAlpha = m_fStartAlpha;

            m_bTransitionOff = false;
            m_bTransitionOn = true;

            m_vOriginPoint = vOriginPoint;
            m_nCurrentSelection = 0;

            m_vStartPos = vStartPos;
            m_vEndPos = vEndPos;
            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;

           m_cAllEntries =  new List<TMenuEntry>();

           float fOffset = 0.0f;
           // Entries stack downward fTweenOffset apart; e.g. an origin y of 250 with an offset of
           // 50 gives y values of 250, 300 and 350.
           int nSize = szEntryTexts.Count;
           for (int i = 0; i < nSize; ++i)
           {
               TMenuEntry cMenuEntry = new TMenuEntry(szEntryTexts[i], new Vector2(vOriginPoint.X, vOriginPoint.Y + fOffset), "none", cSpriteFont, null);

               m_cAllEntries.Add(cMenuEntry);
               fOffset += fTweenOffset;
           }
                            
            m_eScreenType = EScreenType.NO_SCREEN;
        }

        public virtual EScreenType Update(GameTime gameTime)
        {            
            return EScreenType.NO_SCREEN;
        }        

        public virtual void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        {
            int nSize = m_cAllEntries.Count;
            for (int i = 0; i < nSize; ++i)
            {
                Rectangle cRect = m_cAllEntries[i].m_rBackgroundRect;
                // The entry's rectangle is shifted by the current origin, so backgrounds slide
                // with the text.
                cRect.X += (int)m_vOriginPoint.X;
                cRect.Y += (int)m_vOriginPoint.Y;
                CTextureManager.GetInstance.Draw(m_cAllEntries[i].m_nBackgroundImage, cRect, Color.White * m_fCurrentAlpha);
                DrawTextOutline(sSpriteBatch, cSpriteFont, i);

                if (m_nSelected != i)
                {
                    sSpriteBatch.DrawString(cSpriteFont, m_cAllEntries[i].m_szEntryName, m_vOriginPoint + m_cAllEntries[i].m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
                }
                else
                {
                    sSpriteBatch.DrawString(cSpriteFont, m_cAllEntries[i].m_szEntryName, m_vOriginPoint + m_cAllEntries[i].m_vOffset, m_colorSelected * m_fCurrentAlpha);
                }
            }
        }

        public void DrawTextOutline(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont, int i)
        {
            if (m_cAllEntries.Count > 0)
            {
                // A black copy offset by (8,2) under the coloured text acts as a drop shadow; i
                // must be a valid entry index, and only an empty list is skipped.
                sSpriteBatch.DrawString(cSpriteFont, m_cAllEntries[i].m_szEntryName, new Vector2(8, 2) + m_vOriginPoint + m_cAllEntries[i].m_vOffset, Color.Black * m_fCurrentAlpha);            
            }
        }

        /// <summary>
        /// Returns true while the transition is still running and false on the frame it finishes.
        /// </summary>
        public bool TransitionOn(GameTime gameTime)
        {
            // count time up to m_fCurrentTransitionTime
            // our tween value measures in seconds
            // so need to convert the gametime elapsed milliseconds into seconds
            m_fCurrentTransitionTime += (gameTime.ElapsedGameTime.Milliseconds * 0.001f); 

            if (m_fCurrentTransitionTime < m_fTransitionTime)
            {
                // q runs from 0 to 1; e.g. a 0.5 s transition at 0.25 s gives q of 0.5, so alpha
                // is halfway from the start alpha to 1 and the origin is halfway from start to
                // end.
                float q = m_fCurrentTransitionTime / m_fTransitionTime;

                float fStart = m_fStartAlpha;

                float alphaWeight = q * (1.0f - fStart);
                m_fCurrentAlpha = fStart + alphaWeight;
                m_vOriginPoint = m_vStartPos + (q * (m_vEndPos - m_vStartPos));            

            }
            else
            {
                m_fCurrentAlpha = 255.0f;
                m_vOriginPoint = m_vEndPos;
                // Clamping the time to the full duration lets TransitionOff count down from the
                // end state.
                m_fCurrentTransitionTime = m_fTransitionTime;
                return false;
            }

            return true;
        }

        public bool TransitionOff(GameTime gameTime)
        {
            m_fCurrentTransitionTime -= (gameTime.ElapsedGameTime.Milliseconds * 0.001f);

            // Counting down makes q fall from 1 to 0, so the origin slides back toward the start
            // and alpha falls toward the start alpha.
            if (m_fCurrentTransitionTime > 0.0f)
            {
                float q = m_fCurrentTransitionTime / m_fTransitionTime;

                float fStart = m_fStartAlpha;

                float alphaWeight = q * (1.0f - fStart);
                m_fCurrentAlpha = fStart + alphaWeight;
                m_vOriginPoint = m_vStartPos + (q * (m_vEndPos - m_vStartPos));            
            }
            else
            {
                m_fCurrentAlpha = 255.0f;
                // Ends at the start position with the timer at 0, ready for another TransitionOn.
                m_vOriginPoint = m_vStartPos;
                m_fCurrentTransitionTime = 0.0f;
                return false;
            }


            return true;            
        }
    }
}
