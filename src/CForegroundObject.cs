// This file contains the class definition for all of the foreground objects in the level, such as trees and poles.

#region Using Statements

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
    /// Gets its shared behaviour from IBaseObject and adds no fields or methods of its own.
    /// </summary>
    class CForegroundObject : IBaseObject
    {
        #region Field Variables
        #endregion

        #region Constructors
        /// <summary>
        /// Takes no arguments and sets no state of its own.
        /// </summary>
        public CForegroundObject()
        {
            
        }
        #endregion

        #region Methods
        #endregion
    }
}
