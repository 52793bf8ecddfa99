/*
 * Runs a level: it builds the level, the player, a pause button and a following camera. Each
 * update plays looping music, turns taps and the jump key into run or jump commands, and checks
 * the player against the level. Init must supply the content manager before LoadLevel, and
 * LoadLevel must run before Update or Draw, which use the objects it creates. Update returns PAUSE
 * or LEVEL_SELECT to request a state change and 0 otherwise; while the player is idle a
 * tap-to-start image pulses over the scene.
 */
#region Using Statements
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

using Microsoft.Xna.Framework.Input.Touch;
namespace WP7_Framework
{
    class CGameplayState : IBaseState
    {
        private CLevel m_cLevel;
        private CPlayer m_cPlayer;
        private CCamera m_cCamera;

        private float m_fCurrentOpacity;
        private float m_fFadeRate;

        private CGameObject m_cPauseButton;

        private Song m_aGameplayMusic;
        private int m_nTapToPlayImage;
        private Rectangle m_rTapToPlayRect;

        private bool m_bMediaPlayerHadControl;

        /// <summary>
        /// Jump key state this update and the previous one; comparing them lets a held key act only
        /// once, on the update it goes down.
        /// </summary>
        private bool m_bJumpIsPressed;
        private bool m_bJumpWasPressed;

        public CGameplayState()
        {
            float fWidthScale, fHeightScale;
            // Scale against an 800 by 480 reference, so the tap-to-start rectangle below works out
            // to the full screen, e.g. 800 * (1280 / 800) = 1280 wide on a 1280-wide screen.
            fWidthScale = Game1.ScreenWidth / 800.0f;
            fHeightScale = Game1.ScreenHeight / 480.0f;

            m_eStateType = EStateType.GAMEPLAY;
            m_nTapToPlayImage = CTextureManager.GetInstance.LoadTexture("Backgrounds/TapToStart");
            m_rTapToPlayRect = new Rectangle(0, 0, (int)(800 * fWidthScale), (int)(480 * fHeightScale));
        }

        public void LoadLevel(String szLevelToLoad,TLevelSelectEntry tLevelData)
        {
            m_cCamera = CCamera.GetInstance;
            m_cCamera.SetDimensions(new Vector2(Game1.ScreenWidth, Game1.ScreenHeight));

            // Level and player are scaled against a 1280 by 720 reference; an 800 by 480 screen
            // gives a width scale of 0.625 and a height scale of about 0.667.
            float fHeightScale = (CCamera.GetInstance.GetHeight())/720.0f;//720.0f standard
            float fWidthScale  = (CCamera.GetInstance.GetWidth())/1280.0f; //1280.0f standard
            m_cLevel = new CLevel("Level Files/" + szLevelToLoad + ".cel",fWidthScale,fHeightScale,
                tLevelData.m_bKeyOne, tLevelData.m_bKeyTwo, tLevelData.m_bKeyThree); 
            // CPlayer takes the height scale before the width scale, the reverse of CLevel.
            m_cPlayer = new CPlayer(m_cLevel.m_vSpawnPoint,fHeightScale,fWidthScale);

            Rectangle rSource = new Rectangle(0, 0, 64, 64);
            // A 75 by 75 reference-size button placed 75 units in from the top-left corner, scaled
            // like the level.
            Rectangle rDest = new Rectangle((int)(75 * fWidthScale), (int)(75 * fHeightScale),
              (int)(75 * fWidthScale), (int)(75 * fHeightScale));

            m_cPauseButton = new CGameObject(CTextureManager.GetInstance.LoadTexture("Pause"), Color.Goldenrod,
                rSource, rDest, null, false, false, false, false);
            m_cPauseButton.SetIsButton(true);

            CSmoothFollow cSmoothFollow = new CSmoothFollow(10, 10);
            m_cCamera.SetTarget(m_cPlayer);
            m_cCamera.SetBehavior(cSmoothFollow);

            // Uses the content manager set by Init, so Init has to be called before this method.
            m_aGameplayMusic = m_cContentManager.Load<Song>("Music/withdraw");
            m_fCurrentOpacity = 0.0f;
            // Opacity changes by 3 per second, so a full fade from 0 to 1 takes about a third of a
            // second.
            m_fFadeRate = 3;
            m_bMediaPlayerHadControl = false;
        }

        public override int Update(GameTime gameTime)
        {
            // Music is only touched when the game owns the media player; otherwise the user's own
            // playback is left alone.
            if (MediaPlayer.GameHasControl)
            {
                // Starts the track from the beginning when it is stopped, or resumes it when
                // paused, such as after coming back from the pause state.
                if (MediaPlayer.State != MediaState.Playing && MediaPlayer.State != MediaState.Paused)
                {
                    MediaPlayer.Play(m_aGameplayMusic);
                    MediaPlayer.IsRepeating = true;
                    m_bMediaPlayerHadControl = true;
                }
                else if (MediaPlayer.State == MediaState.Paused)
                {

                    MediaPlayer.Resume();
                    m_bMediaPlayerHadControl = true;
                }
            }

            
            KeyboardState keyState = Keyboard.GetState();

            // Escape pauses the music and asks for the pause state at once, skipping the rest of
            // this update.
            if (keyState.IsKeyDown(Keys.Escape))
            {
                if (MediaPlayer.GameHasControl)
                {
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        MediaPlayer.Pause();
                    }
                }
                return (int)EStateType.PAUSE;
            }

            m_bJumpWasPressed = m_bJumpIsPressed;
            m_bJumpIsPressed = (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed) || 
                                Keyboard.GetState().IsKeyDown(Keys.Space);
            // Only the press edge counts: an idle player starts running, a running one jumps.
            if (m_bJumpIsPressed && !m_bJumpWasPressed)
            {
                if (!m_cPlayer.IsIdle())
                {
                    m_cPlayer.Jump();
                }

                else
                {
                    m_cPlayer.StartRunning();
                } 
            }

            // Reads at most one queued gesture per update; any others wait for later updates.
            if (TouchPanel.IsGestureAvailable)
            {
                GestureSample gestureSample = TouchPanel.ReadGesture();
                if (gestureSample.GestureType == GestureType.Tap)
                {
                    Point point = new Point((int)gestureSample.Position.X, (int)gestureSample.Position.Y);
                    // The touch point is tested against the button's destination rectangle in
                    // screen pixels; a tap anywhere else acts like the jump key.
                    if (m_cPauseButton.m_rDestinationRect.Contains(point))
                    {
                        if (MediaPlayer.GameHasControl)
                        {
                            if (MediaPlayer.State == MediaState.Playing)
                            {
                                MediaPlayer.Pause();
                            }
                        }
                        return (int)EStateType.PAUSE;
                    }
                    else
                    {
                        if (!m_cPlayer.IsIdle())
                        {
                            m_cPlayer.Jump();
                        }
                        else
                        {
                            m_cPlayer.StartRunning();
                        }
                    }
                }
            }

            if (m_cPlayer.IsIdle())
            {
                // While idle the opacity bounces between 0 and 1, e.g. a 16 ms update at rate 3
                // adds 0.048; at each bound it is clamped and the direction reverses.
                m_fCurrentOpacity += m_fFadeRate * (float)(gameTime.ElapsedGameTime.TotalSeconds);
                if (m_fCurrentOpacity >= 1.0f)
                {
                    m_fCurrentOpacity = 1.0f;
                    m_fFadeRate = -m_fFadeRate;
                }
                else if (m_fCurrentOpacity <= 0.0f)
                {
                    m_fCurrentOpacity = 0.0f;
                    m_fFadeRate = -m_fFadeRate;
                }
            }

            m_cLevel.Update(gameTime);
            m_cPlayer.Update(gameTime);

            // Level checks run only while the player is alive and has started running, in the
            // order triggers, solid collisions, keys, traps, goal.
            if (!m_cPlayer.IsDead() && !m_cPlayer.IsIdle())
            {
                m_cLevel.CheckEventTriggers(m_cPlayer);
                m_cLevel.PerformCollisions(m_cPlayer);
                m_cLevel.CollectAvailableKeys(m_cPlayer);
                m_cLevel.CheckTrapCollisions(m_cPlayer);
                // Reaching the goal stops the music and leaves for level select before the camera
                // is updated.
                if (m_cLevel.CheckGoalCollisions(m_cPlayer))
                {
                    if (MediaPlayer.GameHasControl)
                    {
                        if (MediaPlayer.State == MediaState.Playing)
                        {
                            MediaPlayer.Stop();
                        }
                    }
                    return (int)EStateType.LEVEL_SELECT;
                }
            }

            
            // The camera moves after the player has, so it follows this update's position.
            m_cCamera.Update(gameTime.ElapsedGameTime.Milliseconds * .001f);
            return base.Update(gameTime);
        }

        public override void Draw()
        {
            // Level first, then player, then the pause button, so later calls draw over earlier
            // ones; the tap-to-start image goes on top.
            m_cLevel.Draw(m_cPlayer);
            m_cPlayer.Draw();
            m_cPauseButton.Draw();

            if (m_cPlayer.IsIdle())
            {
                CTextureManager.GetInstance.Draw(m_nTapToPlayImage, m_rTapToPlayRect, Color.White * m_fCurrentOpacity);
            }
        }

        public override void shutDown()
        {
        }

        public override void DrawFX()
        {
            m_cLevel.DrawFX();
            m_cPlayer.DrawFX();
            base.DrawFX();
        }

    }//end class
}//end namespace
