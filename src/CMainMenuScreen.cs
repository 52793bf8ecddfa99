/*
 * Runs the main menu, moving the selection with Up and Down and choosing with A, Enter or a tap.
 * Update plays the opening transition first and reads input only while no transition runs. A
 * choice stores its target screen and starts the closing transition. Once that transition ends,
 * Update returns the stored screen once; every other frame returns NO_SCREEN. Back or Escape exits
 * the game at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace WP7_Framework
{
    /// <summary>
    /// The main menu: Play, Options, How To Play and Credits, each returning the screen that CMainMenuState opens.
    /// Back leaves the game.
    /// </summary>
    class CMainMenuScreen : IMenuScreen
    {
        /// <summary>
        /// Indexed by the selected entry, so it must keep the order and count of the entry names
        /// passed to the base: Play leads to LEVEL_SELECT_SCREEN and Credits to CREDITS_SCREEN.
        /// </summary>
        private static readonly EScreenType[] m_eEntryScreens = { EScreenType.LEVEL_SELECT_SCREEN, EScreenType.OPTIONS_SCREEN,
                                                                  EScreenType.HOW_TO_PLAY_SCREEN, EScreenType.CREDITS_SCREEN };
        /// <summary>
        /// Set when an entry is chosen, and returned only after the closing transition ends.
        /// </summary>
        private EScreenType m_eReturnType;

        /// <summary>
        /// Each Was/Is pair keeps last frame's and this frame's state of a key, so an action fires
        /// only on the frame the key goes down. Holding Down moves one row, not one row per frame.
        /// </summary>
        private bool m_bUpWasDown;
        private bool m_bUpIsDown;
        private bool m_bDownWasDown;
        private bool m_bDownIsDown;
        private bool m_bBackWasDown;
        private bool m_bBackIsDown;

        public CMainMenuScreen(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected, SpriteFont cSpriteFont)
            : base(fTransitionTime, nStartAlpha, vOriginPoint, vStartPos, fTweenOffset, vEndPos, colorNotSelected, colorSelected,
                   new List<String> { "Play", "Options", "How To Play", "Credits" }, cSpriteFont)
        {
            m_eScreenType = EScreenType.MAIN_MENU_SCREEN;
        }

        public override EScreenType Update(GameTime gameTime)
        {
            if (m_bTransitionOn)
            {
                // When the opening transition ends in this frame, the flag turns false and input
                // is read in the same frame.
                m_bTransitionOn = TransitionOn(gameTime);
            }
            else if (m_bTransitionOff)
            {
                m_bTransitionOff = TransitionOff(gameTime);
                if (!m_bTransitionOff)
                {
                    // This is the only place a real screen is returned, and it happens once, on
                    // the frame the closing transition finishes.
                    return m_eReturnType;
                }
            }

            // The pairs shift only here, so during transitions they keep their last values.
            if (!m_bTransitionOff && !m_bTransitionOn)
            {
                m_bUpWasDown = m_bUpIsDown;
                m_bUpIsDown = GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Up);

                m_bDownWasDown = m_bDownIsDown;
                m_bDownIsDown = GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Down);

                m_bBackWasDown = m_bBackIsDown;
                m_bBackIsDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape);

                if (m_bBackIsDown && !m_bBackWasDown)
                {
                    // A Windows Phone game leaves from its main menu on Back
                    Game1.m_cTheGame.Exit();
                    // Returns NO_SCREEN because the game is already exiting and no screen is to
                    // open.
                    return EScreenType.NO_SCREEN;
                }

                if (m_bUpIsDown && !m_bUpWasDown)
                {
                    m_nSelected--;
                    // Wraps around: with four entries, Up on index 0 selects 3.
                    if (m_nSelected < 0)
                    {
                        m_nSelected = m_cAllEntries.Count - 1;
                    }
                }

                if (m_bDownIsDown && !m_bDownWasDown)
                {
                    m_nSelected++;
                    // Wraps around: Down on index 3 selects 0.
                    if (m_nSelected >= m_cAllEntries.Count)
                    {
                        m_nSelected = 0;
                    }
                }

                // Unlike the arrows, this is not edge-tested, so a press held from an earlier
                // screen chooses the entry as soon as input is read.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    m_eReturnType = m_eEntryScreens[m_nSelected];
                    m_bTransitionOff = true;
                }
                else if (TouchPanel.IsGestureAvailable)
                {
                    // Only one gesture is read per frame; others wait in the touch panel's queue
                    // for later frames.
                    GestureSample sample = TouchPanel.ReadGesture();
                    if (sample.GestureType == GestureType.Tap)
                    {
                        Vector2 vTouchPos = new Vector2(sample.Position.X, sample.Position.Y);
                        for (int i = 0; i < m_cAllEntries.Count; ++i)
                        {
                            // Each entry is tested at the menu origin plus its own offset, and the
                            // first entry hit wins.
                            if (m_cAllEntries[i].MenuEntryTouched(vTouchPos, m_vOriginPoint + m_cAllEntries[i].m_vOffset))
                            {
                                m_nSelected = i;
                                m_eReturnType = m_eEntryScreens[i];
                                m_bTransitionOff = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Returned while transitioning, while idle and after a choice until its transition
            // ends.
            return EScreenType.NO_SCREEN;
        }
    }
}
