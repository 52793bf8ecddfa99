/*
 * Builds and runs a scrollable level-select menu. The constructor reads a content manifest of
 * level names and takes a three-digit key cost from the start of each name. It then loads each
 * level's saved key flags from the application settings, or creates them, and passes each entry
 * the running count of keys earned. Update moves the selection with the D-pad or arrow keys,
 * starts an unlocked level with A, Enter or a tap, goes back to the main menu on Back, Escape or a
 * tap on the back button, and scrolls the list when dragged. Draw shows each entry with its key
 * icons or its unlock cost, then the back button and the key total.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

namespace WP7_Framework
{
    /// <summary>
    /// Holds one level's three key flags and its unlock value as read from settings; the
    /// level-select constructor builds one per saved level and only copies its flags onto the
    /// entry.
    /// </summary>
    public class CSaveData
    {
        public bool m_bKeyOne;
        public bool m_bKeyTwo;
        public bool m_bKeyThree;
        public int m_nNumKeysToUnlock;

        public CSaveData(bool bOne, bool bTwo, bool bThree,int nKeysToUnlock)
        {
            m_bKeyOne = bOne;
            m_bKeyTwo = bTwo;
            m_bKeyThree = bThree;
            m_nNumKeysToUnlock = nKeysToUnlock;
        }
    }

    /// <summary>
    /// Entry positions are offsets added to m_vOriginPoint, so scrolling the list only moves the
    /// origin and never touches the entries.
    /// </summary>
    class CLevelSelect : IMenuScreen
    {
        private IMenuScreen.EScreenType m_eReturnType;          // This item dictates where we go back to 
        private Rectangle m_rBoundingRect;                      // This is the area that becomes valid to touch 
        
        protected TMenuEntry m_cBack;
        /// <summary>
        /// One entry per manifest file, in manifest order; the selection index and the tap loop
        /// both index into this list.
        /// </summary>
        private List<TLevelSelectEntry> m_cLevelSelectEntries;

        /// <summary>
        /// Number of earned keys across all levels; it is summed once in the constructor and shown
        /// by Draw.
        /// </summary>
        private int m_nTotalKeys;

        /// <summary>
        /// Texture handle for the key icon, used for earned, unearned, locked and total icons
        /// alike.
        /// </summary>
        private int m_nKeyImage;
        /// <summary>
        /// Shared 14x28 rectangle for key icons; Draw overwrites its X and Y before each use, so
        /// only its size carries over.
        /// </summary>
        private Rectangle m_rKeyRect;
        private Rectangle m_rDrawRect;

        // Button event data 
        private bool m_bBackWasDown;
        private bool m_bBackIsDown;

        /// <summary>
        /// Each pair holds the previous and current frame's state, so Update acts only on the frame
        /// a button goes down.
        /// </summary>
        private bool m_bUpWasDown;
        private bool m_bUpIsDown;

        private bool m_bDownWasDown;
        private bool m_bDownIsDown;

        /// <summary>
        /// The manifest must yield at least one file with an extension, because the bounding
        /// rectangle reads the last entry and an empty list throws there.
        /// </summary>
        public CLevelSelect(float fTransitionTime, byte nStartAlpha, Vector2 vOriginPoint, Vector2 vStartPos, float fTweenOffset, Vector2 vEndPos, Color colorNotSelected, Color colorSelected)
        {
            // Positions are given for an 800x480 layout and scaled to the real screen; on a
            // 400-pixel-wide screen fWidthScale is 0.5, so a start X of 100 becomes 50.
            float fWidthScale = (float)Game1.ScreenWidth / 800.0f;
            float fHeightScale = (float) Game1.ScreenHeight / 480.0f;

            // Initialize screen values  
            m_fTransitionTime = fTransitionTime;
            m_fStartAlpha = nStartAlpha;
            m_fCurrentAlpha = m_fStartAlpha;
            m_bTransitionOff = false;
            m_bTransitionOn = true;
            m_vOriginPoint = vOriginPoint;
            m_nCurrentSelection = 0;
            m_vStartPos = vStartPos;
            m_vStartPos.X = vStartPos.X*fWidthScale;
            m_vStartPos.Y = vStartPos.Y*fHeightScale;
            // The origin that Update scrolls and Draw adds to every offset is set from the start
            // position as passed, before scaling; entry offsets are built from the vOriginPoint
            // argument instead.
            m_vOriginPoint.X = vStartPos.X;
            m_vOriginPoint.Y = vStartPos.Y;
            m_vEndPos = vEndPos;
            m_vEndPos.X = vEndPos.X*fWidthScale;
            m_vEndPos.Y = vEndPos.Y*fHeightScale;
            m_colorNotSelected = colorNotSelected;
            m_colorSelected = colorSelected;

            m_cLevelSelectEntries = new List<TLevelSelectEntry>();

            // Initialize the menu entries  
            float fOffset = 0.0f;

            m_nKeyImage = CTextureManager.GetInstance.LoadTexture("key");
            m_rKeyRect = new Rectangle(0,0,14,28);
            m_rDrawRect = new Rectangle(0,0,0,0);

            m_cAllEntries = new List<TMenuEntry>();
            // Loads the manifest as a list of content paths; names without an extension are
            // skipped.
            IEnumerable<string> files = CTextureManager.GetInstance.GetContentManager().Load<List<string>>("manifest");
            files = files.Where(file => Path.HasExtension(file));

            CApplicationSettings cSettings = CApplicationSettings.GetInstance;
            m_nTotalKeys = 0;

            foreach (string szFile in files)
            {
                string szFullFileName = Path.GetFileNameWithoutExtension(szFile);
                // A level name begins with three digits giving the keys needed to unlock it, which
                // the display name drops; "003Caves" would show as "Caves" and need 3 keys. A
                // shorter name makes Remove throw, and non-digits make Convert.ToInt32 throw.
                string szDisplayName = szFullFileName.Remove(0, 3);
                // With an origin of (0,0) and fTweenOffset 60, the third entry's offset is
                // (0,120); it starts with no keys.
                TLevelSelectEntry entry = new TLevelSelectEntry(szFullFileName, szDisplayName, new Vector2(vOriginPoint.X, vOriginPoint.Y + fOffset), null, 0, false, false, false);
                
                string szKeysToUnlock = szFullFileName.Substring(0, 3);
                entry.m_nNumKeysToUnlock = System.Convert.ToInt32(szKeysToUnlock);

                // keyOne is treated as the marker that this level's settings were written. The
                // else branch writes all four together, so the other three are read without
                // checks.
                if (cSettings.SettingExists(szFullFileName + "keyOne"))
                {
                    bool bOne = false;
                    bool bTwo = false;
                    bool bThree = false;
                    
                    // Only a stored value of 1 counts as earned.
                    if (cSettings.GetValue(szFullFileName + "keyOne") == 1)
                    {
                        bOne = true;
                    }
                    if (cSettings.GetValue(szFullFileName + "keyTwo") == 1)
                    {
                        bTwo = true;
                    }
                    if (cSettings.GetValue(szFullFileName + "keyThree") == 1)
                    {
                        bThree = true;
                    }

                    // The saved unlock value goes into CSaveData, but only the three flags reach
                    // the entry; the entry keeps the cost parsed from its name.
                    CSaveData cLevelKey = new CSaveData(bOne,bTwo,bThree,cSettings.GetValue(szFullFileName + "unlock"));

                    entry.m_bKeyOne = cLevelKey.m_bKeyOne;
                    if (entry.m_bKeyOne)
                    {
                        m_nTotalKeys++;
                    }
                    entry.m_bKeyTwo = cLevelKey.m_bKeyTwo;
                    if (entry.m_bKeyTwo)
                    {
                        m_nTotalKeys++;
                    }
                    entry.m_bKeyThree = cLevelKey.m_bKeyThree;
                    if (entry.m_bKeyThree)
                    {
                        m_nTotalKeys++;
                    }
                }
                else
                {
                    // The first time a level is seen, its settings are created with no keys and
                    // the parsed cost, so later runs take the branch above.
                    cSettings.AddSetting(szFullFileName + "keyOne", 0);
                    cSettings.AddSetting(szFullFileName + "keyTwo", 0);
                    cSettings.AddSetting(szFullFileName + "keyThree", 0);
                    cSettings.AddSetting(szFullFileName + "unlock", entry.m_nNumKeysToUnlock);
                }
                // The total passed here covers only this level and the ones before it in manifest
                // order, not the whole list.
                entry.SetStatus(m_nTotalKeys);

                m_cLevelSelectEntries.Add(entry);
                fOffset += fTweenOffset;
            }
            {
                int nBottomExtra = 100;
                // The rectangle starts 100 pixels below the origin and spans the screen width. Its
                // height is the last entry's Y offset minus 100; five entries 60 apart from Y 0
                // give 240 - 100 = 140. FreeDrag moves it with the list.
                m_rBoundingRect = new Rectangle(0, (int)m_vOriginPoint.Y + nBottomExtra, Game1.ScreenWidth, (int)(m_cLevelSelectEntries[m_cLevelSelectEntries.Count - 1].m_vOffset.Y - nBottomExtra));
                
                // The back button sits at (500,375) in 800x480 terms and does not scroll with the
                // list.
                m_cBack = new TMenuEntry("esc     menu", new Vector2(500 * fWidthScale, 375*fHeightScale), "Menus/rjs_button_half", Game1.m_cSpriteFont, null);

                m_eScreenType = IMenuScreen.EScreenType.LEVEL_SELECT_SCREEN;
            }
        }

        /// <summary>
        /// Returns NO_SCREEN while the screen stays open. A choice only stores m_eReturnType and
        /// sets m_bTransitionOff, and that type is returned on the following frame.
        /// </summary>
        public override IMenuScreen.EScreenType Update(GameTime gameTime)
        {
            // Input is ignored while TransitionOn reports the fade-in is still running, and is
            // read from the frame it returns false.
            if (m_bTransitionOn)
            {
                m_bTransitionOn = TransitionOn(gameTime);
            }
            else if (m_bTransitionOff)
            {
                m_bTransitionOff = false;
                if (m_bTransitionOff == false)
                {
                    // Reports the stored choice once, with the flag already cleared.
                    return m_eReturnType;
                }
            }
            
            if ((!m_bTransitionOff) && (!m_bTransitionOn))
            {
                // Up and Down act only on the press edge, so holding a key moves the selection by
                // one step.
                m_bUpWasDown = m_bUpIsDown;
                m_bUpIsDown = GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Up);

                m_bDownWasDown = m_bDownIsDown;
                m_bDownIsDown = GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Down);

                if (m_bUpIsDown && !m_bUpWasDown)
                {
                    if (m_nSelected > 0)
                    {
                        m_nSelected--;
                        // Moving the selection up shifts the list down 60 pixels, which matches
                        // the 60-pixel spacing the main menu state passes as fTweenOffset.
                        m_vOriginPoint.Y += 60.0f;
                    }
                }

                if (m_bDownIsDown && !m_bDownWasDown)
                {
                    // Keeps the selection within the last valid index.
                    if (m_nSelected < m_cLevelSelectEntries.Count-1)
                    {
                        m_nSelected++;
                        m_vOriginPoint.Y -= 60.0f;
                    }
                }
                
                // Check the A button or Enter in case this is being used on the pc 
                if (( GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed) || Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    // A and Enter are read as held rather than as an edge, and they do nothing on
                    // a locked entry.
                    if (!m_cLevelSelectEntries[m_nSelected].m_bLocked)
                    {
                        m_eReturnType = IMenuScreen.EScreenType.START_GAME;
                        // Stores the full name with its three-digit prefix, not the display name.
                        m_szLevelToLoad = m_cLevelSelectEntries[m_nSelected].m_szEntryName;
                        m_tLevelSettings = m_cLevelSelectEntries[m_nSelected];
                        m_bTransitionOff = true;
                    }
                }

                // Check for back button 
                m_bBackWasDown = m_bBackIsDown;
                m_bBackIsDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape);

                // Back takes priority over touch, so no gesture is read on a frame when Back is
                // pressed.
                if (m_bBackIsDown && !m_bBackWasDown)
                {
                    m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                    m_bTransitionOff = true;
                }
                else
                {
                    // Returns early with no pending gesture; only one queued gesture is read per
                    // frame, and the rest wait for later frames.
                    if (!TouchPanel.IsGestureAvailable) 
                        return IMenuScreen.EScreenType.NO_SCREEN;

                    GestureSample gesture = TouchPanel.ReadGesture(); 
                    if (gesture.GestureType == GestureType.Tap)
                    {
                        Vector2 position = new Vector2(gesture.Position.X,
                                                    gesture.Position.Y);
                        // The back button is hit-tested at its own fixed offset.
                        if (m_cBack.MenuEntryTouched(position,m_cBack.m_vOffset))
                        {
                            m_eReturnType = IMenuScreen.EScreenType.MAIN_MENU_SCREEN;
                            m_bTransitionOff = true;
                        }
 
                        for (int i = 0; i < m_cLevelSelectEntries.Count; i++)
                        {
                            if (!m_cLevelSelectEntries[i].m_bLocked)
                            {
                                // Each unlocked entry is tested at origin plus offset, which is
                                // where Draw places it; if several match, the last one in the list
                                // wins.
                                if (m_cLevelSelectEntries[i].MenuEntryTouched(position,m_vOriginPoint+m_cLevelSelectEntries[i].m_vOffset))
                                {
                                    m_eReturnType = IMenuScreen.EScreenType.START_GAME;
                                    m_szLevelToLoad = m_cLevelSelectEntries[i].m_szEntryName;
                                    m_tLevelSettings = m_cLevelSelectEntries[i];
                                    m_bTransitionOff = true;
                                }
                            }
                        }
                    }
                    else if (gesture.GestureType == GestureType.FreeDrag)
                    {
                        // The origin and bounding rectangle move together. If the rectangle would
                        // end up wholly above or below the screen, the same delta is undone, so
                        // the list cannot be dragged out of view.
                        m_vOriginPoint.Y += gesture.Delta.Y;
                        m_rBoundingRect.Y += (int)gesture.Delta.Y;
                        if ((m_rBoundingRect.Bottom < 0) || (m_rBoundingRect.Top > Game1.ScreenHeight))
                        {
                            m_vOriginPoint.Y -= gesture.Delta.Y;
                            m_rBoundingRect.Y -= (int)gesture.Delta.Y;
                        }
                    }
                }
            }

            return IMenuScreen.EScreenType.NO_SCREEN;
        }

        /// <summary>
        /// Draws over whatever is already on screen, starting with a 30 percent black overlay.
        /// Every colour is scaled by the current alpha, so the whole screen fades in together.
        /// </summary>
        public override void Draw(SpriteBatch sSpriteBatch, SpriteFont cSpriteFont)
        { 
            // Draw the faded quad atth beginning to make everything easier to read  
            CTextureManager.GetInstance.DrawDebugSquare(new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight), Color.Black * 0.3f);

            // Alpha is held on a 0-255 scale; an alpha of 127.5 gives a factor of 0.5.
            float fAlphaMod = m_fCurrentAlpha / 255.0f;
            for (int i = 0, nCnt = m_cLevelSelectEntries.Count; i < nCnt; ++i)
            {
                TLevelSelectEntry cEntry = m_cLevelSelectEntries[i];

                DrawTextOutline(sSpriteBatch, cSpriteFont, i);

                if (!cEntry.m_bLocked)
                {
                    if (cEntry.m_bKeyOne)
                    {
                        // Three key slots sit left of the entry text. Their left edges are 10 +
                        // 3*14 = 52, 38 and 24 pixels left of it, each 14 wide; earned keys draw
                        // gold and unearned keys black.
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width) * 3;
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Gold * fAlphaMod);
                    }
                    else if (!cEntry.m_bKeyOne)
                    {
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width) * 3;
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Black * fAlphaMod);
                    }
                    if (cEntry.m_bKeyTwo)
                    {
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width) * 2;
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Gold * fAlphaMod);
                    }
                    else if (!cEntry.m_bKeyTwo)
                    {
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width) * 2;
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Black * fAlphaMod);
                    }
                    if (cEntry.m_bKeyThree)
                    {
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width);
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Gold * fAlphaMod);
                    }
                    if (!cEntry.m_bKeyThree)
                    {
                        m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width);
                        m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                        CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Black * fAlphaMod);
                    }

                    // Draw shadow 
                    sSpriteBatch.DrawString(cSpriteFont, cEntry.m_szDisplayName, m_vOriginPoint + cEntry.m_vOffset + new Vector2(8.0f, 2.0f), Color.Black * fAlphaMod);

                    // Draw text  
                    if (i != m_nSelected)
                    {
                        // Unlocked entries use the selected colour only at m_nSelected.
                        sSpriteBatch.DrawString(cSpriteFont, cEntry.m_szDisplayName, m_vOriginPoint + cEntry.m_vOffset, m_colorNotSelected * fAlphaMod);
                    }
                    else
                    {
                        sSpriteBatch.DrawString(cSpriteFont, cEntry.m_szDisplayName, m_vOriginPoint + cEntry.m_vOffset, m_colorSelected * fAlphaMod);
                    }
                }
                else
                {
                    // A locked entry shows its cost, such as "x 3 To Unlock", in place of its
                    // name. The name appears only as a faint dark shadow, with one red key in the
                    // third slot.
                    string szToLock = "x " + m_cLevelSelectEntries[i].m_nNumKeysToUnlock + " To Unlock";

                    // Draw shadow 
                    sSpriteBatch.DrawString(cSpriteFont, cEntry.m_szDisplayName, m_vOriginPoint + cEntry.m_vOffset, Color.Black * fAlphaMod * 0.25f);

                    m_rKeyRect.X = (int)(m_vOriginPoint.X + cEntry.m_vOffset.X) - 10 - (m_rKeyRect.Width);
                    m_rKeyRect.Y = (int)(m_vOriginPoint.Y + cEntry.m_vOffset.Y);
                    CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Red * fAlphaMod);

                    // Draw text  
                    if (i != m_nSelected)
                    {
                        // A selected locked entry is drawn a darker gray than an unselected one.
                        sSpriteBatch.DrawString(cSpriteFont, szToLock, m_vOriginPoint + cEntry.m_vOffset, Color.LightGray * fAlphaMod);
                    }
                    else
                    {
                        sSpriteBatch.DrawString(cSpriteFont, szToLock, m_vOriginPoint + cEntry.m_vOffset, Color.Gray * fAlphaMod);
                    }
                }
            }

            // Draw the back text and the background  
            CTextureManager.GetInstance.Draw(m_cBack.m_nBackgroundImage, m_cBack.m_rBackgroundRect, Color.White * fAlphaMod);

            // Draw shadow 
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset + new Vector2(8.0f, 2.0f), Color.Black * fAlphaMod);

            // Draw text  
            sSpriteBatch.DrawString(cSpriteFont, m_cBack.m_szEntryName, m_cBack.m_vOffset, Color.White * fAlphaMod);

            // Draw the total amount of keys 
            float fWidthScale = (float)Game1.ScreenWidth / 800.0f;
            float fHeightScale = (float)Game1.ScreenHeight / 480.0f;

            // Shows the total counted when the screen was built.
            string szTotalKeys = "Total x  " + m_nTotalKeys;
            sSpriteBatch.DrawString(cSpriteFont, szTotalKeys, new Vector2(525.0f * fWidthScale, 40.0f * fHeightScale) + new Vector2(8.0f, 2.0f), Color.Black * fAlphaMod);
            sSpriteBatch.DrawString(cSpriteFont, szTotalKeys, new Vector2(525.0f * fWidthScale, 40.0f * fHeightScale), Color.White * fAlphaMod);

            // The total sits at (525,40) in 800x480 terms, with a gold key 24 pixels to its left.
            m_rKeyRect.X = (int)(525.0f * fWidthScale) - 10 - (m_rKeyRect.Width);
            m_rKeyRect.Y = (int)(40.0f * fHeightScale);
            CTextureManager.GetInstance.Draw(m_nKeyImage, m_rKeyRect, Color.Gold * fAlphaMod);
        }
    }
}
