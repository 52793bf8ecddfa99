// This file contains the class definition to manage 3D effects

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
    /// Holds emitters in two separate lists, one for active emitters and one for inactive ones.
    /// </summary>
    class CEffectManager
    {
        #region Field Variables
        List<IEmitter> m_cActiveEmitters;
        List<IEmitter> m_cInactiveEmitters;
        #endregion

        #region Constructors
        public CEffectManager()
        {
            // Both lists are created here and assigned nowhere else, so they are never null and
            // start empty.
            m_cActiveEmitters = new List<IEmitter>();
            m_cInactiveEmitters = new List<IEmitter>();
        }
        #endregion

        #region Methods
        //Overall class functions
        public void Update(GameTime gameTime) { }
        public void GetEffect() { }
        public void Draw() { }

        // Play the effect at a position
        public void Play(IEmitter.EEmitterType eEmitterType, Vector2 vPosition) { }

        // To initialise all the effects
        public void Init() { }
        #endregion
    }
}
