/*
 * Runs the pause menu. Four fixed entries are stacked at a scaled position, and Update plays the
 * transition-on before it reads any input. Up and down move the selection on a fresh press and
 * wrap around; A or Enter confirms, and otherwise one tap gesture is tested against each entry in
 * turn. A choice stores the screen to return and sets the transition-off flag, and the next Update
 * call clears that flag and returns the stored screen. Every other call returns NO_SCREEN. Draw
 * dims the whole screen, lays the pause logo over it and then lets the base class draw the
 * entries.
 */
namespace WP7_Framework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Input.Touch;

    class CPauseScreen : IMenuScreen
    {
        IMenuScreen.EScreenType m_eReturnType;
        int m_nPauseLogo;
        Rectangle m_rPauseLogoRect;

        bool m_bUpWasDown;
        bool m_bUpIsDown;
        bool m_bDownWasDown;
        bool m_bDownIsDown;

        public CPauseScreen(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset,
            Vector2 vEndPos, Color colorNotSelected, Color colorSelected, SpriteFont cSpriteFont)
        {
            // These factors scale from an 800 by 480 layout to the real screen; a 1280-wide screen
            // gives 1.6 across.
            float fWidthModifier = (float)Game1.ScreenWidth / 800;
            float fHeightModifier = (float)Game1.ScreenHeight / 480;


            m_fTransitionTime = fTransitionTime;
            m_fStartAlpha = nStartAlpha;
            m_fCurrentAlpha = m_fStartAlpha;

            m_bTransitionOff = false;
            m_bTransitionOn = true;

            m_vOriginPoint = vOriginPoint;

            m_nCurrentSelection = 0;

            m_vStartPos = vStartPos;
            m_vStartPos.X = vStartPos.X * fWidthModifier;
            m_vStartPos.Y = vStartPos.Y * fHeightModifier;
            // The stored origin takes the unscaled start parameter, and the tap tests in Update
            // add each entry's offset to this value.
            m_vOriginPoint.X = vStartPos.X;
            m_vOriginPoint.Y = vStartPos.Y;

            m_vEndPos = vEndPos;
            m_vEndPos.X = vEndPos.X * fWidthModifier;
            m_vEndPos.Y = vEndPos.Y * fHeightModifier;

            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;

            m_cAllEntries = new List<TMenuEntry>();

            float fOffset = 0;

            // The order here fixes the selection indexes 0 to 3 that Update maps to screens.
            string[] szMenuOptions = { "Resume",
                "Restart",
                "Main Menu", 
                "Level Select" };

            // Build out entries
            for (int i = 0, nCount = szMenuOptions.GetLength(0); i < nCount; i++)
            {
                // Each entry sits fTweenOffset below the one before it, so a tween of 60 gives
                // vertical offsets 0, 60, 120 and 180 from the origin parameter.
                TMenuEntry cNewEntry = new TMenuEntry(szMenuOptions[i],
                    new Vector2(vOriginPoint.X, vOriginPoint.Y + fOffset), 
                    "Menus/taldelix_button_half",
                    cSpriteFont, null);

                m_cAllEntries.Add(cNewEntry);
                fOffset += fTweenOffset;
            }

            m_eScreenType = IMenuScreen.EScreenType.PAUSE_SCREEN;

            m_nPauseLogo = CTextureManager.GetInstance.LoadTexture("Menus/pauseLogo");
            // One full-screen rectangle serves both the dimming square and the logo.
            m_rPauseLogoRect = new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight);
        }


		public override IMenuScreen.EScreenType Update(GameTime gameTime)
		{
            if (m_bTransitionOn)
            {
                // TransitionOn returns whether the fade is still running; the input block below
                // runs only once it returns false, which can happen in this same call.
                m_bTransitionOn = TransitionOn(gameTime);
            }
            else if (m_bTransitionOff)
            {

                // The flag was set by a choice on the previous call, so this call hands back the
                // stored screen without reading input.
                m_bTransitionOff = false;
                if (!m_bTransitionOff)
                {
                    return m_eReturnType;
                }

            }

            if (!m_bTransitionOff && !m_bTransitionOn)
            {
                // Copying the old state before reading the new one makes a held key move the
                // selection only once.
                m_bUpWasDown = m_bUpIsDown;
                m_bUpIsDown = GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Up);

                m_bDownWasDown = m_bDownIsDown;
                m_bDownIsDown = GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Down);

                if (m_bUpIsDown && !m_bUpWasDown)
                {
                    // Move Selection Up
                    m_nSelected--;
                    // Moving up from the first entry wraps to the last one, index 3 with four
                    // entries.
                    if (m_nSelected < 0)
                    {
                        m_nSelected = m_cAllEntries.Count - 1;
                    }
                }

                if (m_bDownIsDown && !m_bDownWasDown)
                {
                    // Move Selection Down
                    m_nSelected++;
                    // Moving down from the last entry wraps to index 0.
                    if (m_nSelected >= m_cAllEntries.Count)
                    {
                        m_nSelected = 0;
                    }
                }

                // This check is level-based rather than edge-based, but the choice is returned on
                // the next call, so it acts only once.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter) == true)
                {
                    // Select current index
                    if (m_nSelected == 0)
                    {
                        m_eReturnType = IMenuScreen.EScreenType.START_GAME;
                        m_bTransitionOff = true;
                    }
                    else if (m_nSelected == 1)
                    {
                        m_eReturnType = IMenuScreen.EScreenType.RELOAD_LEVEL;
                        m_bTransitionOff = true;
                    }
                    else if (m_nSelected == 2)
                    {
                        m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                        m_bTransitionOff = true;
                    }
                    else if (m_nSelected == 3)
                    {
                        m_eReturnType = IMenuScreen.EScreenType.LEVEL_SELECT_SCREEN;
                        m_bTransitionOff = true;
                    }
                    if (m_bTransitionOff)
                    {
                        PlayTransitionOffSound();
                    }
                }
                else if (TouchPanel.IsGestureAvailable)
                {
                    GestureSample sample = TouchPanel.ReadGesture();

                    if (sample.GestureType == GestureType.Tap)
                    {
                        Vector2 vTouchPos = new Vector2(sample.Position.X, sample.Position.Y);
                        // Entries are tested in list order, and the first hit wins.
                        if (m_cAllEntries[0].MenuEntryTouched(vTouchPos, m_vOriginPoint + m_cAllEntries[0].m_vOffset))
                        {
                            // Selects Resume
                            m_eReturnType = IMenuScreen.EScreenType.START_GAME;
                            m_bTransitionOff = true;
                        }
                        else if(m_cAllEntries[1].MenuEntryTouched(vTouchPos, m_vOriginPoint + m_cAllEntries[1].m_vOffset))
                        {
                            m_eReturnType = IMenuScreen.EScreenType.RELOAD_LEVEL;
                            m_bTransitionOff = true;
                        }
                        else if (m_cAllEntries[2].MenuEntryTouched(vTouchPos, m_vOriginPoint + m_cAllEntries[2].m_vOffset))
                        {
                            m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                            m_bTransitionOff = true;
                        }
                        else if (m_cAllEntries[3].MenuEntryTouched(vTouchPos, m_vOriginPoint + m_cAllEntries[3].m_vOffset))
                        {
                            m_eReturnType = IMenuScreen.EScreenType.LEVEL_SELECT_SCREEN;
                            m_bTransitionOff = true;
                        }

                    }
                }
            }

            // NO_SCREEN tells the caller to keep this screen active.
            return IMenuScreen.EScreenType.NO_SCREEN;
		}

        public override void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        {

           
            // Draw black out back ground
            CTextureManager.GetInstance.DrawDebugSquare(m_rPauseLogoRect, Color.Black*0.7f);
            // Order matters here: the 70 percent black square goes down first, so the logo and the
            // entries draw on top of it.
            CTextureManager.GetInstance.Draw(m_nPauseLogo, m_rPauseLogoRect, Color.White);
            base.Draw(sSpriteBatch, cSpriteFont);


        }
	}
}
