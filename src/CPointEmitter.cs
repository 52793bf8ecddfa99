/*
 * Manages a fixed pool of particles for a point emitter, built either from explicit parameters or
 * from a binary effect file read field by field. Each constructor creates every particle up front
 * in the inactive list, with a random rotation and a direction picked within a fan, so velocities
 * stay fixed for the life of the pool. Update spawns at most one particle per spawn interval by
 * moving the last inactive particle to the center and into the active list. It then updates the
 * active particles and returns those that report finished to the pool. Update returns true once
 * all spawns are used up, the emitter is non-looping or paused, and no particle is active. Draw
 * passes the camera position to each active particle.
 */
namespace WP7_Framework
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.IO;


    /// <summary>
    /// This class manages a pool of CParticle objects that are drawn to simulate Gaseous and Fire type effects.
    /// </summary>
    class CPointEmitter : IEmitter
    {
        // Public member variables
        public bool m_bPaused;

        // Public functions
        
        /// <summary>
        /// This constructor will build a pool of CParticle objects that will be recycled each time this effect is spawn.
        /// </summary>
        public CPointEmitter(
        Vector2 vCenterPosition,
        int nParticleImageID,
        float fSpawnRate,
        int nMaxParticlesToSpawn,
        int nFanAngle,
        bool bIsLooping,
        float fParticleLifeSpan,
        Vector2 vParticleOrigin,
        float fParticleStartScale,
        float fStartAlpha,
        float fEndAlpha,
        float fParticleEndScale,
        float fParticleRotationRate,
        Color cParticleStartColor,
        Color cParticleEndColor,
        Blend eSource,
        Blend eDestination,
        float fParticleSpeed,
        float fParticleDirectionAngle)
        {
            m_eType = EEmitterType.POINT_EMMITER;
            m_vCenterPosition = vCenterPosition;
            m_nParticleImageID = nParticleImageID;
            m_fSpawnRate = fSpawnRate;
            m_nMaxParticlesToSpawn = nMaxParticlesToSpawn;
            m_nNumberOfParticlesSpawned = 0;
            m_bIsLooping = bIsLooping;
            m_bIsPlaying = true;
            m_fSpawnTimer = 0.0f;
            m_cParticles = new CParticle[m_nMaxParticlesToSpawn];
            m_cCamera = CCamera.GetInstance;
            m_cInactiveParticles = new List<CParticle>();
            m_cActiveParticles = new List<CParticle>();
            m_eSource = eSource;
            m_eDestination = eDestination;

            m_rRand = new Random();
            // Every particle is made now and parked as inactive; Update recycles these instead of
            // allocating new ones.
            for (int i = 0; i < m_nMaxParticlesToSpawn; ++i)
            {
                // The rotation is random in whole degrees, from 0 to 359.
                float fRotateAngle = m_rRand.Next(360);
                // The direction is the given angle plus 0 to nFanAngle-1 degrees; for example, 90
                // and 30 give 90 to 119, and a fan of 0 adds nothing.
                float fRadianAngle = MathHelper.ToRadians(fParticleDirectionAngle + m_rRand.Next(nFanAngle));

                CParticle cTemp = new CParticle(
                    fParticleLifeSpan, nParticleImageID, vParticleOrigin,
                    GetRandomVelocity(fRadianAngle), fParticleStartScale,
                    fParticleEndScale, fStartAlpha, fEndAlpha, fRotateAngle, fParticleRotationRate,
                    cParticleStartColor, cParticleEndColor, fParticleSpeed, m_rRand);

                m_cInactiveParticles.Add(cTemp);
            }
        }

        public void PauseEffect()
        {
            // Pausing only stops the looping respawn past the spawn limit; see the spawn condition
            // in Update.
            m_bPaused = true;
        }

        public void UnpauseEffect()
        {
            m_bPaused = false;
        }

        /// <summary>
        /// This constructor will pull in a file and create a pool of CParticle objects that will be recycled each time this
        /// effect is spawn.
        /// </summary>
        public CPointEmitter(string szFileName, float fEmitterDirectionalAngle, float fFanWidthOverride)
        {
            m_eType = EEmitterType.POINT_EMMITER;
            m_vCenterPosition = new Vector2();
            m_bIsPlaying = true;
            m_fSpawnTimer = 0.0f;

            // The fields below are read strictly in file order, so each read depends on every
            // earlier read matching the layout.
            Stream stream = TitleContainer.OpenStream(szFileName);
            if (stream != null)
            {
                stream.Position = 0;
                BinaryReader cReader = new BinaryReader(stream);

                int nReadVersionInfo = cReader.ReadInt32();
                bool bDrawLocationAffect = cReader.ReadBoolean();
                bool bDrawLocation = cReader.ReadBoolean();
                bool bDrawTrail = cReader.ReadBoolean();
                bool bSortedByDepth = cReader.ReadBoolean();
                m_bIsLooping = cReader.ReadBoolean();
                bool bRandomImage = cReader.ReadBoolean();
                bool bToStringInvariant = cReader.ReadBoolean();

                // Load the particle end color
                Color cParticleEndColor = new Color(cReader.ReadInt32() / 255.0f,
                                                cReader.ReadInt32() / 255.0f,
                                                cReader.ReadInt32() / 255.0f, 1.0f);

                int nStartBlendMode = cReader.ReadInt32();
                int nStartBlendSrcValue = cReader.ReadInt32();

                // Determine Source Blend
                m_eSource = Blend.One;

                // Codes outside 0 to 7 keep the One default.
                switch (nStartBlendSrcValue)
                {
                    case 0: m_eSource = Blend.One; break;
                    case 1: m_eSource = Blend.SourceColor; break;
                    case 2: m_eSource = Blend.InverseSourceColor; break;
                    case 3: m_eSource = Blend.SourceAlpha; break;
                    case 4: m_eSource = Blend.InverseSourceAlpha; break;
                    case 5: m_eSource = Blend.SourceAlpha; break;
                    case 6: m_eSource = Blend.InverseSourceAlpha; break;
                    case 7: m_eSource = Blend.BlendFactor; break;
                }

                int nStartBlendDestValue = cReader.ReadInt32();

                // Determine Destination Blend
                m_eDestination = Blend.Zero;

                // Codes outside 0 to 6 keep the Zero default.
                switch (nStartBlendDestValue)
                {
                    case 0: m_eDestination = Blend.Zero; break;
                    case 1: m_eDestination = Blend.One; break;
                    case 2: m_eDestination = Blend.DestinationAlpha; break;
                    case 3: m_eDestination = Blend.InverseDestinationAlpha; break;
                    case 4: m_eDestination = Blend.DestinationColor; break;
                    case 5: m_eDestination = Blend.InverseDestinationColor; break;
                    case 6: m_eDestination = Blend.BlendFactor; break;
                }

                // Load particle start color
                Color cParticleStartColor = new Color(cReader.ReadInt32() / 255.0f,
                                                cReader.ReadInt32() / 255.0f,
                                                cReader.ReadInt32() / 255.0f, 1.0f);

                float fEndBlendSrcValue = cReader.ReadSingle();
                float fEndBlendDestValue = cReader.ReadSingle();
                float fMotionAngle = cReader.ReadSingle();

                float fFanWidth = cReader.ReadSingle();

                // Only a positive override replaces the fan width read from the file.
                if (fFanWidthOverride > 0.0f)
                {
                    fFanWidth = fFanWidthOverride;
                }

                float fParticleEndAlpha = cReader.ReadSingle();
                float fParticleEndScale = cReader.ReadSingle();

                float fTimeToLive = cReader.ReadSingle();
                float fParticleLifeSpan = cReader.ReadSingle();

                // The count is stored as a float and truncated, so 49.9 gives 49 particles.
                m_nMaxParticlesToSpawn = (int)cReader.ReadSingle();

                float fParticleRotateAngle = cReader.ReadSingle();
                float fParticleRotateSpeed = cReader.ReadSingle();
                float fParticleSpeed = cReader.ReadSingle();

                float fInitialEmitterPosX = cReader.ReadSingle();
                float fInitialEmitterPosY = cReader.ReadSingle();

                float fEmitterPosMinMaxX = cReader.ReadSingle();
                float fEmitterPosMinMaxY = cReader.ReadSingle();

                float fParticleStartScale = cReader.ReadSingle();
                float fParticleScaleVariance = cReader.ReadSingle();

                m_fSpawnRate = cReader.ReadSingle();

                float fParticleStartAlpha = cReader.ReadSingle();


                int nTotalLogoFrames = cReader.ReadInt32();
                float fStartAlpha = cReader.ReadSingle();
                float fEndAlpha = cReader.ReadSingle();
                int nColorMode = cReader.ReadInt32();
                int nLogoModeFlags = cReader.ReadInt32();
                int nNumberOfLogos = cReader.ReadInt32();

                // Read the Particles Length
                int nLength = cReader.ReadInt32();

                // Build string
                string szParticleName = "";
                // The name is length-prefixed and is read one character at a time.
                for (int i = 0; i < nLength; ++i)
                {
                    szParticleName += cReader.ReadChar();
                }

                // Read the last character
                char cEndChar = cReader.ReadChar();

                // The texture is looked up under the VFX folder.
                m_nParticleImageID = CTextureManager.GetInstance.LoadTexture("VFX/" + szParticleName);

                // Random Seed
                int nRandomSeed = cReader.ReadInt32();



                m_cParticles = new CParticle[m_nMaxParticlesToSpawn];
                m_cCamera = CCamera.GetInstance;
                m_cInactiveParticles = new List<CParticle>();
                m_cActiveParticles = new List<CParticle>();
                m_rRand = new Random();

                // Build out the list of particles
                for (int i = 0; i < m_nMaxParticlesToSpawn; ++i)
                {
                    float fRotateAngle = m_rRand.Next(360);
                    // Here the fan is centred on the direction: with direction 90 and width 40,
                    // the angle runs from 70 to 109 degrees. The width is truncated to an int for
                    // Next.
                    float fRadianAngle = MathHelper.ToRadians(fEmitterDirectionalAngle + m_rRand.Next((int)fFanWidth) - (fFanWidth / 2.0f));

                    // The origin is fixed at (128,128). End scale and start alpha are divided by
                    // 255, while end alpha passes through as read.
                    CParticle cTemp = new CParticle(fParticleLifeSpan, m_nParticleImageID, new Vector2(128.0f, 128.0f),
                        GetRandomVelocity(fRadianAngle),
                        fParticleStartScale,
                        fParticleEndScale / 255.0f, fParticleStartAlpha / 255.0f, fParticleEndAlpha, fRotateAngle, fParticleRotateSpeed, cParticleStartColor,
                        cParticleEndColor, fParticleSpeed, m_rRand);

                    m_cInactiveParticles.Add(cTemp);
                }

                // Closing the reader closes the stream as well.
                cReader.Close();
            }
        }


        // Private functions

        /// <summary>
        /// This function will update all children particles and move them from inactive to alive and back again
        /// </summary>
        /// 
        /// <param name="gameTime"></param>
        /// 
        /// <returns>returns true if the particle can be deleted</returns>
        public override bool Update(GameTime gameTime)
        {
            m_fSpawnTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_fSpawnTimer >= m_fSpawnRate)
            {
                // Zeroing the timer spawns at most one particle per call; a 0.05 s rate at 60
                // frames per second spawns roughly every third frame.
                m_fSpawnTimer = 0.0f;
                // A non-looping emitter stops after m_nMaxParticlesToSpawn spawns, and a looping
                // one keeps spawning unless paused. A paused looping emitter still spawns until
                // that count is reached.
                if (m_nNumberOfParticlesSpawned < m_nMaxParticlesToSpawn || (m_bIsLooping && !m_bPaused))
                {
                    // Taking the last element means RemoveAt does not shift the rest of the list.
                    int nIndex = m_cInactiveParticles.Count - 1;

                    // Spawn the particle here
                    if (nIndex >= 0)
                    {
                        m_cInactiveParticles[nIndex].Reset();
                        m_cInactiveParticles[nIndex].SetPosition(m_vCenterPosition.X, m_vCenterPosition.Y);
                        m_cActiveParticles.Add(m_cInactiveParticles[nIndex]);
                        m_cInactiveParticles.RemoveAt(nIndex);
                        ++m_nNumberOfParticlesSpawned;
                    }
                }
                else if (m_cActiveParticles.Count == 0)
                {
                    return true;
                }
            }

            // Update the alive particles
            int nSize = m_cActiveParticles.Count;
            for (int i = 0; i < nSize; ++i)
            {
                // When a particle's Update returns true, the particle goes back to the pool.
                if (m_cActiveParticles[i] != null && m_cActiveParticles[i].Update(gameTime))
                {
                    m_cInactiveParticles.Add(m_cActiveParticles[i]);
                    m_cActiveParticles.RemoveAt(i);
                    // Stepping both values back keeps the element that shifts into slot i from
                    // being skipped.
                    --nSize;
                    --i;
                }
            }

            return false;
        }

        private Vector2 GetRandomVelocity(double fAngle)
        {
            // Builds a unit vector for an angle in radians; for example, 0 gives (1,0).
            return new Vector2((float)Math.Cos(fAngle), (float)Math.Sin(fAngle));
        }

        /// <summary>
        /// This function will draw all alive children particles
        /// </summary>
        public override void Draw()
        {
            int nSize = m_cActiveParticles.Count;
            // The camera position is fetched once and shared by every particle drawn in this call.
            Vector2 vCameraPos = m_cCamera.GetPosition();

            for (int i = 0; i < nSize; ++i)
            {
                m_cActiveParticles[i].Draw(vCameraPos);
            }
        }

        /// <summary>
        /// This function will restart the effect
        /// </summary>
        public override void ResetEmitter()
        {
            // Only the spawn count resets; active particles keep running, and the spawn timer is
            // left as it is.
            m_nNumberOfParticlesSpawned = 0;
        }
    }
}
