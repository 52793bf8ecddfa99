/*
 * Builds and runs the options menu: a column of text entries plus a Back entry, which fade in and
 * out through the IMenuScreen transition helpers. Update works as a small state machine. While
 * fading in, it only advances the fade. Once idle, it reads at most one touch gesture per frame,
 * and a touch on Back records the main menu as the target and starts the fade-out. The target
 * screen type is returned only on the frame the fade-out finishes; every other call returns
 * NO_SCREEN.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class COptionsScreen : IMenuScreen
    {
        /// <summary>
        /// Screen to hand back when the fade-out ends; it is set only when Back is touched.
        /// </summary>
        IMenuScreen.EScreenType m_eReturnType;
        protected TMenuEntry m_cBack;

        public COptionsScreen(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected, SpriteFont cSpriteFont)
        {
            m_fTransitionTime = fTransitionTime;
            m_fStartAlpha = nStartAlpha;
            m_fCurrentAlpha = m_fStartAlpha;

            m_bTransitionOff = false;
            m_bTransitionOn = true;

            m_vOriginPoint = vOriginPoint;
            m_nCurrentSelection = 0;

            m_vStartPos = vStartPos;
            // This overwrites the origin just stored with the start position, so drawing begins
            // from vStartPos; the vOriginPoint parameter is still used below to place the entries.
            m_vOriginPoint.X = vStartPos.X;
            m_vOriginPoint.Y = vStartPos.Y;

            m_vEndPos = vEndPos;

            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;

            // Create all our entries
            m_cAllEntries = new List<TMenuEntry>();

            float fTweenYPos = 0;

            string[] szOptions = { "Options", "Screen"};
            int nOptions = szOptions.GetLength(0);
            for (int i = 0; i < nOptions; i++)
            {
                TMenuEntry entry = new TMenuEntry(szOptions[i],new Vector2(vOriginPoint.X, vOriginPoint.Y +fTweenYPos),"Menus/rjs_button_half", cSpriteFont, null);
                m_cAllEntries.Add(entry);
                // Each entry is placed fTweenOffset below the previous one; with an offset of 50
                // the two entries get Y values vOriginPoint.Y and vOriginPoint.Y + 50.
                fTweenYPos += fTweenOffset;
            }

            // Back has a fixed screen position that does not depend on the origin.
            m_cBack = new TMenuEntry("Back", new Vector2(600, 375), "Menus/rjs_button_half", cSpriteFont, null);

            // Set the type
            m_eScreenType = IMenuScreen.EScreenType.OPTIONS_SCREEN;
        }

        public override IMenuScreen.EScreenType Update(GameTime gameTime)
        {
            if (m_bTransitionOn == true)
            {
                m_bTransitionOn = TransitionOn(gameTime);
            }
            // Check for TransitionOff
            else if (m_bTransitionOff == true)
            {
                m_bTransitionOff = TransitionOff(gameTime);
                // TransitionOff returns false once the fade is complete, and only then is the
                // stored target returned.
                if (m_bTransitionOff == false)
                {
                    return m_eReturnType;
                }
            }

            // Check for touch/click
            if ((m_bTransitionOff == false) && (m_bTransitionOn == false))
            {
                // Touch is checked only while neither transition runs, which includes the same
                // frame on which the fade-in finishes. Only one gesture is consumed per Update,
                // and a gesture that misses Back is read and dropped.
                if (TouchPanel.IsGestureAvailable)
                {
                    GestureSample gesture = TouchPanel.ReadGesture();
                    Vector2 vPosition = new Vector2(gesture.Position.X, gesture.Position.Y);

                    //-------------------
                    // Check for back button
                    if (m_cBack.MenuEntryTouched(vPosition, m_cBack.m_vOffset))
                    {
                        m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                        m_bTransitionOff = true;
                    }
                }
            }

            return IMenuScreen.EScreenType.NO_SCREEN;
        }

        public override void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        {
            int nEntryCount = m_cAllEntries.Count;

            for (int i = 0; i < nEntryCount; i++)
            {
                // Every entry uses the not-selected colour scaled by the current alpha, so the
                // text fades with the screen; m_nCurrentSelection plays no part here.
                sSpriteBatch.DrawString(cSpriteFont, m_cAllEntries[i].m_szEntryName,
                                         m_vOriginPoint + m_cAllEntries[i].m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
            }

            // Back is drawn at its own m_vOffset without m_vOriginPoint added, matching the fixed
            // position used for its touch test.
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
        }
    }
}
