// This file contains the how to play screen


#region Using Statements
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace WP7_Framework
{
    /// <summary>
    /// The how to play screen: a full-screen image with an Esc button that fades back to the main
    /// menu when pressed.
    /// </summary>
    class CHowToPlayScreen : IMenuScreen
    {
        #region Field Variables
        private IMenuScreen.EScreenType     m_eReturnType;          // Holds the next screen that should be transitioned to - changed on input
        protected TMenuEntry                m_cBack;                // Button for going back to main menu

        private int                         m_nHTPImage;             // The loaded texture id in CTextureManager
        private Rectangle                   m_rHTPRect;              // Texture rectangle

        private bool                        m_bBackWasDown;         // Making sure that the back button was actively pressed
        private bool                        m_bBackIsDown;
        #endregion

        #region Constructors
        // Initialises the how to play screen
        public CHowToPlayScreen(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected, SpriteFont cSpriteFont)
        {
            // The layout is authored for 800x480 and scaled to the real screen. At 1600x960 both
            // ratios are 2, so the back button's 600,375 becomes 1200,750.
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
            // The origin field follows the start position. The entries below are laid out from the
            // vOriginPoint parameter, not this field.
            m_vOriginPoint.X = vStartPos.X;
            m_vOriginPoint.Y = vStartPos.Y;
            m_vEndPos = vEndPos;
            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;
            m_cAllEntries = new List<TMenuEntry>();

            // Setup the texts for the menu items
            float fCurrentOffset = 0.0f;
            string[] cMenuEntryText = { "How To Play", "Screen" };
            // Entries stack downward, each fTweenOffset below the previous one. With an offset of
            // 50 they sit at Y and Y+50.
            for (var i = 0; i < cMenuEntryText.GetLength(0); i++)
            {
                TMenuEntry cMenuEntryInfo = new TMenuEntry(cMenuEntryText[i], new Vector2(vOriginPoint.X, (vOriginPoint.Y + fCurrentOffset)), "Menus/rjs_button_half", cSpriteFont, null);
                m_cAllEntries.Add(cMenuEntryInfo);
                fCurrentOffset += fTweenOffset;
            }

            m_cBack = new TMenuEntry("Esc", new Vector2(600 * fWidthRatio, 375 * fHeightRatio), "Menus/rjs_button_half", cSpriteFont, null);

            m_eScreenType = IMenuScreen.EScreenType.HOW_TO_PLAY_SCREEN;

            m_nHTPImage = CTextureManager.GetInstance.LoadTexture("Backgrounds/howtoplay");
            m_rHTPRect = new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight);
        }
        #endregion

        #region Methods
        // Update how to play screen
        public override IMenuScreen.EScreenType Update(GameTime gameTime)
        {
            // Tweening the menu if the screen is transition on or off
            if (m_bTransitionOn)
            {
                // The flag stays true while the tween is still running.
                m_bTransitionOn = TransitionOn(gameTime);
            }
            else if (m_bTransitionOff)
            {
                // The chosen screen is only returned once the fade off has finished. Until then
                // NO_SCREEN is returned and input is ignored.
                m_bTransitionOff = TransitionOff(gameTime);

                if (m_bTransitionOff == false)
                {
                    return m_eReturnType;
                }
            }

            // Update the screen if the menu isn't transitioning
            if (m_bTransitionOff == false && m_bTransitionOn == false)
            {
                // Making sure the player actively pressed the back button
                m_bBackWasDown = m_bBackIsDown;
                // Edge detection: back counts only on the frame it goes from up to down, so
                // holding it fires once rather than every frame.
                m_bBackIsDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape);

                if ((m_bBackIsDown == true) && (m_bBackWasDown == false))
                {
                    m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                    m_bTransitionOff = true;
                }
                else if (TouchPanel.IsGestureAvailable)
                {
                    // Only one gesture is consumed per frame; any others stay queued for later
                    // frames.
                    GestureSample gTouch = TouchPanel.ReadGesture();
                    Vector2 vPositionOfTouch = new Vector2(gTouch.Position.X, gTouch.Position.Y);
                    if (m_cBack.MenuEntryTouched(vPositionOfTouch, m_cBack.m_vOffset))
                    {
                        m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                        m_bTransitionOff = true;
                    }
                }
            }

            // NO_SCREEN tells the caller to stay on this screen.
            return IMenuScreen.EScreenType.NO_SCREEN;
        }

        // Draw how to play screen
        public override void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        {
            // Draw a transparent cover over the level
            CTextureManager.GetInstance.DrawDebugSquare(new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight), Color.Black * 0.3f);

            // Draw the how to play image
            CTextureManager.GetInstance.Draw(m_nHTPImage, m_rHTPRect, Color.White * m_fCurrentAlpha);

            // Draw The Exit Button
            CTextureManager.GetInstance.Draw(m_cBack.m_nBackgroundImage, m_cBack.m_rBackgroundRect, Color.White * m_fCurrentAlpha);

            // Draw menu text
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset + new Vector2(8, 2), Color.Black * m_fCurrentAlpha);
            // Drawn after the black copy offset by (8,2), so that copy acts as a shadow behind
            // this text. Swapping the order hides the text.
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset, m_colorNotSelected * m_fCurrentAlpha);
        }
        #endregion
    }
}
