/*
 * Shows a fixed list of credit lines and a touchable back button over a dimmed backdrop, using the
 * slide-and-fade transition from IMenuScreen. Update runs TransitionOn until it reports done. It
 * then watches for a fresh Back/Escape press or a tap on the button; either one sets the return
 * screen to the main menu and starts TransitionOff. While that runs, input is ignored. Only the
 * frame on which TransitionOff finishes returns the stored screen type; every other frame returns
 * NO_SCREEN.
 */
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
    class CCreditsScreen : IMenuScreen
    {
        /// <summary>
        /// Screen reported once the exit transition ends; this class only ever sets it to
        /// MAIN_MENU_SCREEN.
        /// </summary>
        private EScreenType m_eReturnType;
        protected TMenuEntry m_cBack;

        /// <summary>
        /// Previous and current back-input states, compared so that one press triggers once even if
        /// it is held over many frames.
        /// </summary>
        private bool m_bBackWasDown;
        private bool m_bBackIsDown;

        public CCreditsScreen(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected, SpriteFont cSpriteFont)
        {
            // Layout is authored for an 800x480 screen and scaled to the real one; e.g. at
            // 1600x960 both ratios are 2, so the back button sits at (1200, 750).
            float fWidthRatio = Game1.ScreenWidth / 800.0f;
            float fHeightRatio = Game1.ScreenHeight / 480.0f;

            m_fTransitionTime = fTransitionTime;
            m_fStartAlpha = nStartAlpha;
            m_fCurrentAlpha = m_fStartAlpha;

            m_bTransitionOff = false;
            m_bTransitionOn = true;

            m_vOriginPoint = vOriginPoint;
            m_nCurrentSelection = 0;

            m_vStartPos = vStartPos;
            // The origin starts at the transition's start position, overriding the assignment
            // above, so the first drawn frame is at the beginning of the slide.
            m_vOriginPoint.X = vStartPos.X;
            m_vOriginPoint.Y = vStartPos.Y;
            m_vEndPos = vEndPos;
            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;

           m_cAllEntries =  new List<TMenuEntry>();

           float fOffset = 0.0f;

           // The single-space entry leaves a blank line between the two groups, since every entry
           // is placed fTweenOffset below the one before it.
           string[] szEntryTexts = { "CREATED BY", "      Sam and Robin Fenwick", " ", "SPECIAL THANKS", "      Taylor Marsh" };
           

           int nSize = szEntryTexts.GetLength(0);
           for (int i = 0; i < nSize; ++i)
           {
               TMenuEntry cMenuEntry = new TMenuEntry(szEntryTexts[i], new Vector2(vOriginPoint.X, vOriginPoint.Y + fOffset), "Menus/rjs_button_half", cSpriteFont, null);

               m_cAllEntries.Add(cMenuEntry);
               fOffset += fTweenOffset;
           }

           // The back button keeps its own position and is drawn without the origin point, so it
           // stays still while the credit lines slide.
           m_cBack = new TMenuEntry("Esc", new Vector2(600 * fWidthRatio, 375 * fHeightRatio), "Menus/rjs_button_half", cSpriteFont, null);
            
            m_eScreenType = EScreenType.CREDITS_SCREEN;
        }

        public override EScreenType Update(GameTime gameTime)
        {
            // transition on first
            if (m_bTransitionOn)
            {
                m_bTransitionOn = TransitionOn(gameTime);
            }
            else if (m_bTransitionOff)
            {
                m_bTransitionOff = TransitionOff(gameTime);
                if (!m_bTransitionOff)
                {
                    return m_eReturnType;
                }
            }

            // Checked after the transition calls, so input is read on the same frame that the
            // entry transition finishes.
            if (!m_bTransitionOff && !m_bTransitionOn)
            {
                m_bBackWasDown = m_bBackIsDown;
                m_bBackIsDown = (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed) || Keyboard.GetState().IsKeyDown(Keys.Escape);

                // Edge test that is true only on the frame the button goes from up to down.
                if (m_bBackIsDown && !m_bBackWasDown)
                {
                    m_eReturnType = EScreenType.MAIN_MENU_SCREEN;
                    m_bTransitionOff = true;
                }
                else if (TouchPanel.IsGestureAvailable)
                {
                    // One gesture is read per frame; a gesture that misses the button is consumed
                    // and dropped.
                    GestureSample sample = TouchPanel.ReadGesture();
                    Vector2 pos = new Vector2(sample.Position.X, sample.Position.Y);
                    if (m_cBack.MenuEntryTouched(pos, m_cBack.m_vOffset))
                    {
                        m_eReturnType = EScreenType.MAIN_MENU_SCREEN;
                        m_bTransitionOff = true;
                    }
                }
             }

            return EScreenType.NO_SCREEN;
        }

        public override void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        {
            // Darkens the whole screen with 30% black, using the texture manager's debug square,
            // before any text is drawn.
            CTextureManager.GetInstance.DrawDebugSquare(new Rectangle(0, 0, Game1.ScreenWidth,Game1.ScreenHeight), Color.Black * 0.3f);
            int nSize = m_cAllEntries.Count;
            for (int i = 0; i < nSize; ++i)
            {                
                DrawTextOutline(sSpriteBatch, cSpriteFont, i);

                sSpriteBatch.DrawString(cSpriteFont, m_cAllEntries[i].m_szEntryName, m_vOriginPoint + m_cAllEntries[i].m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
            }

            // Back button
            CTextureManager.GetInstance.Draw(m_cBack.m_nBackgroundImage, m_cBack.m_rBackgroundRect, Color.White * m_fCurrentAlpha);
            // A black copy offset by (8,2), with the coloured text drawn on top, gives the same
            // drop shadow that DrawTextOutline gives the credit lines.
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset + new Vector2(8,2), Color.Black * m_fCurrentAlpha);
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
        }
    }
}
