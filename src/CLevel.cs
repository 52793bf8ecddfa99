/*
 * Builds a level from a binary file, scaling its world coordinates by the width and height
 * modifiers: it reads the event triggers, the tiles, the static blocks and platforms, the traps
 * with their fire effects, and three keys. Each frame, Update rebuilds the lists of visible
 * collidable, trap and goal tiles, which PerformCollisions, CheckTrapCollisions and
 * CheckGoalCollisions then read, so Update has to run before them. Key state is held twice, in
 * each CKey's AlreadyCollected and in the HUD icons. ResetLevelDataKeys puts both back to the
 * state the level was loaded with, at construction and after a death. Reaching a goal writes the
 * key flags and a level number to the application settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;


namespace WP7_Framework
{
    class CLevel
    {
        public CGameObject[] m_cLevelObjects;
        public CEventTrigger[] m_cEventTriggers;       
        CKey[] m_cKeys;
        /// <summary>
        /// Rebuilt every Update, so it holds only tiles that were in view that frame.
        /// </summary>
        List<CGameObject> m_cCollisionObjects;      // A list of all collision objects on a screen
        /// <summary>
        /// Visible trap tiles from the last Update; the player is tested against them per pixel.
        /// </summary>
        List<CGameObject> m_cTrapObjects;
        /// <summary>
        /// Visible goal tiles from the last Update; reaching one saves progress.
        /// </summary>
        List<CGameObject> m_cGoalObjects;
        /// <summary>
        /// Static blocks come first and then static platforms, in file order.
        /// </summary>
        public List<CStaticCollision> m_cStaticCollisions;    // A list of static collision objects
        public CStaticTrap[] m_cStaticTraps;
        public int m_nTilesetImageID;          // The image ID for the tiles used in the level
        /// <summary>
        /// Kept in file units without scaling; after a trap hit the player is moved back here.
        /// </summary>
        public Vector2 m_vSpawnPoint;
        Rectangle m_rBGDestination;

        /// <summary>
        /// Holds one fire emitter per static trap, in the same order as m_cStaticTraps.
        /// </summary>
        public List<IEmitter> m_cVFX;

        int m_nBackground;
        SoundEffect m_sfxKey;
        CTextureManager m_cTextureManager;
        /// <summary>
        /// Shared burst effect, moved to whichever key was collected last.
        /// </summary>
        public CPointEmitter m_cKeyCollected;

        CLevelData m_cLevelData;

        string m_szLevelName;
        
        /// <summary>
        /// These three flags record which keys the player already had on entry; ResetLevelDataKeys
        /// restores them.
        /// </summary>
        bool m_bLoadedWithKeyOne;
        bool m_bLoadedWithKeyTwo;
        bool m_bLoadedWithKeyThree;

        /// <summary>
        /// Loads a level from a file
        /// </summary>
        /// <param name="sFileName"></param>
        public CLevel(string sFileName, float fWidthMod, float fHeightMod, bool bHasKeyOne, bool bHasKeyTwo, bool bHasKeyThree)
        {
            m_cTextureManager = CTextureManager.GetInstance;
            m_cCollisionObjects = new List<CGameObject>();
            m_cTrapObjects = new List<CGameObject>();
            m_cGoalObjects = new List<CGameObject>();
            m_cVFX = new List<IEmitter>();

            // The name without its extension becomes the prefix for saved settings keys, and its
            // first three characters must hold the level number used in CheckGoalCollisions.
            m_szLevelName = System.IO.Path.GetFileNameWithoutExtension(sFileName);

            m_rBGDestination = new Rectangle(0, 0, Game1.ScreenWidth, Game1.ScreenHeight);

            m_bLoadedWithKeyOne = bHasKeyOne;
            m_bLoadedWithKeyTwo = bHasKeyTwo;
            m_bLoadedWithKeyThree = bHasKeyThree;

            m_sfxKey = m_cTextureManager.GetContentManager().Load<SoundEffect>("SFX/Beep 5");
            // The burst is created paused and only plays after CollectAvailableKeys resets and
            // unpauses it.
            m_cKeyCollected = new CPointEmitter("Visual Effects/fxFiles/keycollected.zsp", 0.0f, 360.0f);
            m_cKeyCollected.PauseEffect();

            int nKeyImageID = m_cTextureManager.LoadTexture("key");

            System.IO.Stream stream = TitleContainer.OpenStream(sFileName);

            if(stream != null)
            {
                stream.Position = 0;    // Position our stream to the beginning of the file
                System.IO.BinaryReader br = new System.IO.BinaryReader(stream);
                
                // BinaryReader.ReadString reads a length-prefixed string, and the tileset texture
                // is loaded from the Tilemaps folder under that name.
                string szTileMapName = br.ReadString();
                m_nTilesetImageID = m_cTextureManager.LoadTexture("Tilemaps//" + szTileMapName);

                // File layout from here on: triggers, tiles, spawn point, static blocks, static
                // platforms, static traps, then exactly three keys, each field a 32-bit integer
                // unless read as a bool. Any change to the order breaks every later read.
                int nNumEventTriggers = br.ReadInt32();
                m_cEventTriggers = new CEventTrigger[nNumEventTriggers];
                for(int i = 0; i < nNumEventTriggers; ++i)
                {
                    bool bHorizontalEvent;

                    Vector2 vTriggerDistanceStart;
                    Vector2 vTriggerDistanceEnd;

                    Rectangle rDestinationRect = new Rectangle();
                    Rectangle rSourceRect = new Rectangle();
                                        
                    // read in from binary file
                    bHorizontalEvent = br.ReadBoolean();
                    
                    // World coordinates are scaled while source coordinates are not: with
                    // fWidthMod 0.5, a stored X of 800 becomes 400.
                    vTriggerDistanceStart = new Vector2(br.ReadInt32() * fWidthMod, br.ReadInt32() * fHeightMod);
                    vTriggerDistanceEnd = new Vector2(br.ReadInt32() * fWidthMod, br.ReadInt32() * fHeightMod);

                    rDestinationRect.X = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    rDestinationRect.Width = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Height = (int)(br.ReadInt32() * fHeightMod);

                    rSourceRect.X = br.ReadInt32();
                    rSourceRect.Y = br.ReadInt32();
                    rSourceRect.Width = br.ReadInt32();
                    rSourceRect.Height = br.ReadInt32();

                    // Triggers get no image (-1). The three float values are fixed for every
                    // trigger in the level.
                    m_cEventTriggers[i] = new CEventTrigger(-1, Color.White, rSourceRect, rDestinationRect, vTriggerDistanceStart, vTriggerDistanceEnd, bHorizontalEvent, 2.0f, 2.0f, 0.05f);                 
                }

                int nNumLevelObjects = br.ReadInt32();
                m_cLevelObjects = new CGameObject[nNumLevelObjects];
                for(int i = 0; i < nNumLevelObjects; ++i)
                {
                    bool bIsBlock, bIsTrap, bIsPlatform, bIsGoal, bDone0, bDone1, bDone2;

                    Rectangle rDestinationRect = new Rectangle(0, 0, 0, 0);
                    Rectangle rSourceRect = new Rectangle(0, 0, 0, 0);

                    int nID;

                    // Read in from binary file
                    bIsBlock = br.ReadBoolean();
                    bIsTrap = br.ReadBoolean();
                    bIsPlatform = br.ReadBoolean();
                    bIsGoal = br.ReadBoolean();
                    // These three flags are read so that the stream stays in step with the record
                    // layout.
                    bDone0 = br.ReadBoolean();
                    bDone1 = br.ReadBoolean();
                    bDone2 = br.ReadBoolean();

                    rDestinationRect.X = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    // Tile sizes are enlarged by 1.5% after scaling, so neighbouring tiles overlap
                    // a little: a 96-wide tile at modifier 1.0 becomes (int)97.44 = 97. Static
                    // objects are not enlarged.
                    rDestinationRect.Width = (int)(br.ReadInt32() * fWidthMod * 1.015f);
                    rDestinationRect.Height = (int)(br.ReadInt32() * fHeightMod * 1.015f);

                    rSourceRect.X = br.ReadInt32();
                    rSourceRect.Y = br.ReadInt32();
                    rSourceRect.Width = br.ReadInt32();
                    rSourceRect.Height = br.ReadInt32();

                    nID = br.ReadInt32();

                    // The first set flag wins, in the order block, platform, trap, goal; a tile
                    // with no flag keeps the dark green default.
                    Color cColor = new Color(0.05f, 0.1f, 0.05f, 1.0f);
                    if(bIsBlock)
                        cColor = Color.DarkKhaki;
                    else if(bIsPlatform)
                        cColor = Color.LightSteelBlue;
                    else if(bIsTrap)
                        cColor = Color.Azure;
                    else if(bIsGoal)
                        cColor = Color.Gold;

                    
                    // A non-negative ID indexes the trigger array read above, and the tile then
                    // moves with that trigger. An ID at or above the trigger count throws
                    // IndexOutOfRangeException.
                    if(nID >= 0)
                        m_cLevelObjects[i] = new CGameObject(m_nTilesetImageID, cColor, rSourceRect, rDestinationRect, m_cEventTriggers[nID], bIsBlock, bIsTrap, bIsPlatform, bIsGoal);
                    else
                        m_cLevelObjects[i] = new CGameObject(m_nTilesetImageID, cColor, rSourceRect, rDestinationRect, null, bIsBlock, bIsTrap, bIsPlatform, bIsGoal);
                }


                // Set character position
                m_vSpawnPoint = new Vector2(br.ReadInt32(), br.ReadInt32());    // Not scaling this, because it's changed manually in the editor

                // Static Objects
                m_cStaticCollisions = new List<CStaticCollision>();
                // The static block records use the same eight-integer layout as the platforms and
                // traps that follow.
                int nNumStaticBlocks = br.ReadInt32();
                CStaticCollision[] cStaticBlocks = new CStaticCollision[nNumStaticBlocks];
                for(int i = 0; i < nNumStaticBlocks; ++i)
                {                    
                    Rectangle rDestinationRect = new Rectangle(0, 0, 0, 0);
                    Rectangle rSourceRect = new Rectangle(0, 0, 0, 0);

                    rDestinationRect.X = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    rDestinationRect.Width = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Height = (int)(br.ReadInt32() * fHeightMod);

                    rSourceRect.X = br.ReadInt32();
                    rSourceRect.Y = br.ReadInt32();
                    rSourceRect.Width = br.ReadInt32();
                    rSourceRect.Height = br.ReadInt32();

                    // The last argument marks the object as a platform; it is false for blocks and
                    // true for the loop below.
                    cStaticBlocks[i] = new CStaticCollision(-1, Color.White, rSourceRect, rDestinationRect, false);

                    m_cStaticCollisions.Add(cStaticBlocks[i]);
                }

                int nNumStaticPlatforms = br.ReadInt32();
                CStaticCollision[] cStaticPlatforms = new CStaticCollision[nNumStaticPlatforms];
                for(int i = 0; i < nNumStaticPlatforms; ++i)
                {
                    Rectangle rDestinationRect = new Rectangle(0, 0, 0, 0);
                    Rectangle rSourceRect = new Rectangle(0, 0, 0, 0);

                    rDestinationRect.X = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    rDestinationRect.Width = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Height = (int)(br.ReadInt32() * fHeightMod);

                    rSourceRect.X = br.ReadInt32();
                    rSourceRect.Y = br.ReadInt32();
                    rSourceRect.Width = br.ReadInt32();
                    rSourceRect.Height = br.ReadInt32();

                    cStaticPlatforms[i] = new CStaticCollision(-1, Color.White, rSourceRect, rDestinationRect, true);

                    m_cStaticCollisions.Add(cStaticPlatforms[i]);
                }
                                
                // Static Traps
                int nNumStaticTraps = br.ReadInt32();
                // Static traps are stored with no image; only their fire emitters draw anything.
                m_cStaticTraps = new CStaticTrap[nNumStaticTraps];
                for(int i = 0; i < nNumStaticTraps; ++i)
                {
                    Rectangle rDestinationRect = new Rectangle(0, 0, 0, 0);
                    Rectangle rSourceRect = new Rectangle(0, 0, 0, 0);
                    rDestinationRect.X = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    rDestinationRect.Width = (int)(br.ReadInt32() * fWidthMod);
                    rDestinationRect.Height = (int)(br.ReadInt32() * fHeightMod);

                    rSourceRect.X = br.ReadInt32();
                    rSourceRect.Y = br.ReadInt32();
                    rSourceRect.Width = br.ReadInt32();
                    rSourceRect.Height = br.ReadInt32();

                    m_cStaticTraps[i] =  new CStaticTrap(-1, Color.White, rSourceRect, rDestinationRect);
                
                    CPointEmitter cFX = new CPointEmitter("Visual Effects/fxFiles/fire.zsp", -90.0f, 0.0f);
                    // The fire emitter is placed at the centre of the trap's scaled rectangle.
                    cFX.SetPosition(new Vector2(rDestinationRect.Center.X, rDestinationRect.Center.Y));
                    m_cVFX.Add(cFX);
                }

                // Keys
                m_cKeys = new CKey[3];
                // The file must always hold three key records, and m_cKeys is indexed 0 to 2
                // everywhere else.
                for(int i = 0; i < 3; ++i)
                {
                    int x = br.ReadInt32(); // throw out the id number. the index is the same as the id

                    Rectangle destRect = new Rectangle(0, 0, 0, 0);
                    destRect.X = (int)(br.ReadInt32() * fWidthMod);
                    destRect.Y = (int)(br.ReadInt32() * fHeightMod);
                    destRect.Width = (int)(br.ReadInt32() * fWidthMod);
                    destRect.Height = (int)(br.ReadInt32() * fHeightMod);
                    // The width and height read above only advance the stream; every key gets a
                    // fixed 32x64 size, scaled.
                    destRect.Width = (int)(32 * fWidthMod);
                    destRect.Height = (int)(64 * fHeightMod);                   
                    
                    Rectangle sourceRect = new Rectangle(0, 0, 0, 0);
                    sourceRect.X = br.ReadInt32();
                    sourceRect.Y = br.ReadInt32();
                    sourceRect.Width = br.ReadInt32();
                    sourceRect.Height = br.ReadInt32();
                    // The source size is likewise fixed at 64x128 texels of the key texture,
                    // whatever the file says.
                    sourceRect.Width = 64;
                    sourceRect.Height = 128;

                    CPointEmitter cFX = new CPointEmitter("Visual Effects/fxFiles/keyFX.zsp", -90.0f, 0.0f);
                    // The key effect is placed at the key's top-left corner, not its centre.
                    cFX.SetPosition(new Vector2(destRect.X, destRect.Y));

                    // Keys are numbered 1 to 3, one more than their array index.
                    m_cKeys[i] = new CKey(nKeyImageID, Color.Gold, sourceRect, destRect, i + 1, cFX);
                }
                
                br.Close();
            }
            
            // Hardcoded key icon positions for the key display
            Rectangle rKeyOnePosition = new Rectangle((int)(100*fWidthMod), (int)(600*fHeightMod), (int)(32 * fWidthMod), (int)(64 * fHeightMod));
            // The icons are 64 units apart before scaling; at modifier 1.0 they sit at X 100, 164
            // and 228, all at Y 600.
            Rectangle rKeyTwoPosition = new Rectangle((int)(164 * fWidthMod), (int)(600 * fHeightMod), (int)(32 * fWidthMod), (int)(64 * fHeightMod));
            Rectangle rKeyThreePosition = new Rectangle((int)(228 * fWidthMod), (int)(600 * fHeightMod), (int)(32 * fWidthMod), (int)(64 * fHeightMod));
            
            Rectangle rKeyAssetRect = new Rectangle(0, 0, 64, 128);             
            
            CHudObject cKeyOne = new CHudObject(nKeyImageID, Color.Gold, rKeyAssetRect, rKeyOnePosition);
            CHudObject cKeyTwo = new CHudObject(nKeyImageID, Color.Gold, rKeyAssetRect, rKeyTwoPosition);
            CHudObject cKeyThree = new CHudObject(nKeyImageID, Color.Gold, rKeyAssetRect, rKeyThreePosition);

            // Pads the three icons by 10 on each side: at modifier 1.0 this gives X 90, Y 590,
            // width 228 + 32 - 100 + 20 = 180 and height 84.
            Rectangle rKeyBackgroundRect = new Rectangle(rKeyOnePosition.X - 10, rKeyOnePosition.Y - 10, rKeyThreePosition.X + rKeyThreePosition.Width - rKeyOnePosition.X + 20, rKeyThreePosition.Height + 20);
                        
            m_cLevelData = new CLevelData(cKeyOne, cKeyTwo, cKeyThree, rKeyBackgroundRect);            
            // All icons are switched off first, so ResetLevelDataKeys then switches on only the
            // keys the level was loaded with.
            m_cLevelData.TurnOffAllIcons();
            ResetLevelDataKeys();

            // Load the background image for the level
            m_nBackground = m_cTextureManager.LoadTexture("Backgrounds/test");
        }

        /// <summary>
        /// Performs collision checks against all the collision objects in the level
        /// </summary>
        /// <param name="cPlayer">The player to perform the collisions against</param>
        public void PerformCollisions(CPlayer cPlayer)
        {
            // Check static collision objects against player
            int nNumStaticCollisions = m_cStaticCollisions.Count;

            for (int i = 0; i < nNumStaticCollisions; ++i)
            {
                // Static geometry is tested whether or not it is on screen, and the platform flag
                // is passed so the player can respond to platforms differently.
                cPlayer.Collisions(m_cStaticCollisions[i].m_rDestinationRect, m_cStaticCollisions[i].m_bIsPlatform);
            }

            // Check dynamic collision objects against player
            int nNumCollisions = m_cCollisionObjects.Count;

            for (int i = 0; i < nNumCollisions; ++i)
            {
                // Only the tiles that Update found visible and collidable this frame are tested.
                cPlayer.Collisions(m_cCollisionObjects[i].GetCollisionRect(), m_cCollisionObjects[i].IsPlatform());
            }
        }

        /// <summary>
        /// Checks for keys to be collected
        /// </summary>
        /// <param name="cPlayer">The player</param>
        /// <returns>False on no key, true for yes key</returns>
        public bool CollectAvailableKeys(CPlayer cPlayer)
        {
            for(int i = 0; i < 3; ++i)
            {
                // The cheap bounding-box test runs first, and the per-pixel test against the
                // player's current animation frame runs only when the rectangles overlap.
                if(m_cKeys[i].IsCollidable() && cPlayer.m_rDestinationRect.Intersects(m_cKeys[i].GetCollisionRect()) && cPlayer.IntersectPixels(cPlayer.m_rDestinationRect, cPlayer.m_cAnimation.GetCurrentPixels(), m_cKeys[i].GetCollisionRect(), m_cKeys[i].GetPixels(), m_cKeys[i].m_rSourceRect))
                {
                    // The shared burst is restarted at the centre of the collected key.
                    m_cKeyCollected.ResetEmitter();
                    m_cKeyCollected.SetPosition(new Vector2(m_cKeys[i].m_rDestinationRect.Center.X, m_cKeys[i].m_rDestinationRect.Center.Y));
                    m_cKeyCollected.UnpauseEffect();

                    // The arguments are volume 0.9, pitch 0 and pan 0.
                    m_sfxKey.Play(0.9f, 0.0f, 0.0f);
                    m_cKeys[i].AlreadyCollected = true;

                    if(i == 0)
                        m_cLevelData.m_cKeyOne.TurnedOn = true;
                    else if(i == 1)
                        m_cLevelData.m_cKeyTwo.TurnedOn = true;
                    else
                        m_cLevelData.m_cKeyThree.TurnedOn = true;
                    // Returns after the first key found, so at most one key is collected per call.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks for a goal to be reached
        /// </summary>
        /// <param name="cPlayer"></param>
        /// <returns>False for no goal, true for yes goal</returns>
        public bool CheckGoalCollisions(CPlayer cPlayer)
        {
            // Only goals that were visible during the last Update are tested.
            int nNumGoals = m_cGoalObjects.Count;

            for(int i = 0; i < nNumGoals; ++i)
            {
                if(cPlayer.CheckPerPixelCollisions(m_cGoalObjects[i].GetCollisionRect(), m_cGoalObjects[i].GetPixels(), m_cGoalObjects[i].m_rSourceRect))
                {
                    // Save out data
                    CApplicationSettings app = CApplicationSettings.GetInstance;

                    // Create the data object
                    CSaveData cLevelData = new CSaveData(m_cLevelData.m_cKeyOne.TurnedOn, m_cLevelData.m_cKeyTwo.TurnedOn, m_cLevelData.m_cKeyThree.TurnedOn, 0);

                    // Get the level number by substrings
                    string szLevelNumber = m_szLevelName.Substring(0, 3);

                    // Set that as the levelnum
                    cLevelData.m_nNumKeysToUnlock = Convert.ToInt32(szLevelNumber);

                    // In the savefile, we save out the name of the level, and then either a 1 or 0 saying if the key was obtained
                    app.SetValue(m_szLevelName + "keyOne", cLevelData.m_bKeyOne == true ? 1 : 0);
                    // Each key is stored under the level name plus a fixed suffix, with 1 for
                    // collected and 0 otherwise.
                    app.SetValue(m_szLevelName + "keyTwo", cLevelData.m_bKeyTwo == true ? 1 : 0);
                    app.SetValue(m_szLevelName + "keyThree", cLevelData.m_bKeyThree == true ? 1 : 0);

                    // Set the unlock number
                    app.SetValue(m_szLevelName + "unlock", cLevelData.m_nNumKeysToUnlock);

                    // Save off
                    app.Save();

                    // Progress is saved for the first goal reached, and no other goals are
                    // checked.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks for player colliding with a trap
        /// </summary>
        /// <param name="cPlayer"></param>
        public void CheckTrapCollisions(CPlayer cPlayer)
        {
            // Each trap tile is tested per pixel against the player using the texels copied when
            // the tile was created.
            int nNumTraps = m_cTrapObjects.Count;

            for(int i = 0; i < nNumTraps; ++i)
            {
                if(cPlayer.CheckPerPixelCollisions(m_cTrapObjects[i].GetCollisionRect(), m_cTrapObjects[i].GetPixels(), m_cTrapObjects[i].m_rSourceRect))
                {
                    // A death sends the player back to spawn, undoes keys picked up during this
                    // attempt, and returns every trigger to its start, so moving tiles also reset.
                    cPlayer.KillPlayer(m_vSpawnPoint);
                    ResetLevelDataKeys();
                    
                    // Reset all event triggers
                    int nNumEventTriggers = m_cEventTriggers.Length;
                    for(int j = 0; j < nNumEventTriggers; ++j)
                    {
                        m_cEventTriggers[j].Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Checks for player colliding with an event trigger
        /// </summary>
        /// <param name="cPlayer"></param>
        public void CheckEventTriggers(CPlayer cPlayer)
        {
            int nNumTriggers = m_cEventTriggers.Length;

            for(int i = 0; i < nNumTriggers; ++i)
            {
                // A trigger fires when its own rectangle overlaps the player's rectangle, and only
                // while CanBeTriggered allows it.
                if(m_cEventTriggers[i].CanBeTriggered() && m_cEventTriggers[i].m_rDestinationRect.Intersects(cPlayer.m_rDestinationRect))
                {
                    m_cEventTriggers[i].TriggerEvent();
                }
            }
        }

        /// <summary>
        /// Updates the objects in THIS level and their effects
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns></returns>
        public int Update(GameTime gameTime)
        {
            // The lists are emptied first so that objects which left the camera view drop out this
            // frame.
            m_cCollisionObjects.Clear();
            m_cTrapObjects.Clear();
            m_cGoalObjects.Clear();
            // Handle event triggers
            int nNumEventTriggers = m_cEventTriggers.Length;
            for(int i = 0; i < nNumEventTriggers; ++i)
            {
                // Triggers are updated before tiles so that each tile reads this frame's trigger
                // offset.
                m_cEventTriggers[i].Update(gameTime);
            }

            // Handle game objects
            int nNumLevelObjects = m_cLevelObjects.Length;
            for(int i = 0; i < nNumLevelObjects; ++i)
            {
                m_cLevelObjects[i].Update(gameTime);
                
                // If it's a collision object
                if(m_cLevelObjects[i].CanCollide())
                    m_cCollisionObjects.Add(m_cLevelObjects[i]);
                else if(m_cLevelObjects[i].CanKill())
                    m_cTrapObjects.Add(m_cLevelObjects[i]);
                else if(m_cLevelObjects[i].FinishInSight())
                {
                    m_cGoalObjects.Add(m_cLevelObjects[i]);
                }
            }
            
            // Keys
            for(int i = 0; i < 3; ++i)
            {
                m_cKeys[i].Update(gameTime);
            }

            // Updates the trap fire emitters, then the keys' own effects through their Update,
            // then the collection burst.
            int nNumVFX = m_cVFX.Count();
            for (int i = 0; i < nNumVFX; ++i)
            {
                m_cVFX[i].Update(gameTime);
            }

            m_cKeyCollected.Update(gameTime);

            // Always returns 0.
            return 0;
        }
        
        /// <summary>
        /// Draw all the objects in the level
        /// </summary>
        public void Draw(CPlayer player)
        {
            // The background fills the whole screen and ignores the camera.
            m_cTextureManager.Draw(m_nBackground, m_rBGDestination, Color.White);

            // Draw order sets the layering: background, then tiles, then keys, with the key HUD
            // last so it is on top.
            int nNumLevelObjects = m_cLevelObjects.Length;
            for(int i = 0; i < nNumLevelObjects; ++i)
            {
                // They will only draw if they're in the camera's view
                m_cLevelObjects[i].Draw();
            }

            for(int i = 0; i < 3; ++i)
            {
                m_cKeys[i].Draw();
            }
            
            m_cLevelData.Draw();
        }
        /// <summary>
        /// Effects are drawn in a separate pass so the caller can place them above or below other
        /// layers.
        /// </summary>
        public void DrawFX()
        {
            int nNumVFX = m_cVFX.Count();
            for (int i = 0; i < nNumVFX; ++i)
            {
                m_cVFX[i].Draw();
            }

            for(int i = 0; i < 3; ++i)
            {
                m_cKeys[i].DrawFX();
            }

            m_cKeyCollected.Draw();
        }
        public void ResetLevelDataKeys()
        {
            // The chained assignment sets both the key's collected flag and its HUD icon to the
            // value the level was loaded with.
            m_cLevelData.m_cKeyOne.TurnedOn = m_cKeys[0].AlreadyCollected = m_bLoadedWithKeyOne;
            m_cLevelData.m_cKeyTwo.TurnedOn = m_cKeys[1].AlreadyCollected = m_bLoadedWithKeyTwo;
            m_cLevelData.m_cKeyThree.TurnedOn = m_cKeys[2].AlreadyCollected = m_bLoadedWithKeyThree;
        }
    }
}
