/*
 * Abstract base for particle emitters. It holds shared state such as the particle array, active
 * and inactive lists, spawn timing, blend modes and a center position. It gives empty defaults for
 * Update, Draw and ResetEmitter for derived emitters to override; only SetPosition does real work
 * here.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


#endregion

namespace WP7_Framework
{
    abstract class IEmitter
    {
        #region Enums
        /// <summary>
        /// Kind of emitter kept in m_eType; nothing in this base class reads it.
        /// </summary>
        public enum EEmitterType
        {
            POINT_EMMITER = 0,
            CIRCLE_EMITTER = 1,
            SQUARE_EMITTER = 2
        }
        #endregion

        protected EEmitterType m_eType;
        protected Vector2 m_vCenterPosition;
        protected int m_nParticleImageID;          //Particle image to be drawn to the screen
        protected CParticle[] m_cParticles;     //Array of particles
        protected Blend m_eSource;
        protected Blend m_eDestination;
        protected List<CParticle> m_cInactiveParticles;      //List of inactive/deactive particles, helps with using particles without delete/adds
        protected List<CParticle> m_cActiveParticles;        //List of current active particles in the emitter
        protected float m_fSpawnRate;
        protected int m_nMaxParticlesToSpawn;
        protected int m_nNumberOfParticlesSpawned;
        protected bool m_bIsLooping;
        protected bool m_bIsPlaying;
        protected float m_fSpawnTimer;
        protected Random m_rRand;
        protected CCamera m_cCamera;

        public virtual void SetPosition(Vector2 vPosition)
        {
            m_vCenterPosition = vPosition;
        }

        /// <summary>
        /// Returns false by default; what the result means is up to each derived emitter.
        /// </summary>
        public virtual bool Update(GameTime gameTime)
        {
            return false;
        }

        public virtual void Draw()
        {

        }
        public virtual void ResetEmitter()
        {
        }
    }//end class
}//end namespace
