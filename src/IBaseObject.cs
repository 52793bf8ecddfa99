using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace WP7_Framework
{
    /// <summary>
    ///  base class for all objects in the game. This classe will have generic functions like SetImage
    ///  or Update, Draw which will be used to call the derived classes version of Update and Draw.
    /// </summary>
    public class IBaseObject
    {
        /// <summary>
        /// the position to draw this object, the x and y of this point will be the upper left corner of the texture
        /// when drawn.
        /// </summary>
        public Rectangle m_rDestinationRect;

        /// <summary>
        /// the texture image to use when drawing, if this value is -1 it is assumed that the Draw function in Derived classes
        /// of IBaseObject will overload this, so take caution when not setting an image as the information given to 
        /// subclasses of this object are all there is in terms of Draw information.
        /// </summary>
        public int m_nImage;

        public int m_nDrawLayer;


        /// <summary>
        /// Tint passed to the texture manager by Draw.
        /// </summary>
        public Color m_cColor; 

        protected CCamera m_cBaseCamera;

        protected CTextureManager m_cTextureManager;
        public IBaseObject.EObjectType m_eObjectType;


        /// <summary>
        /// Explicit values let a type be carried or compared as its number.
        /// </summary>
        public enum EObjectType 
        {
            OBJECT_BASE = 0,
            OBJECT_PLAYER = 1,
            OBJECT_BACKGROUND = 2,
            OBJECT_LEVEL_VISUAL = 3,
            OBJECT_COLLISION_RECT = 4,
            OBJECT_TRAP_RECT = 5,
            OBJECT_TILE = 6
        }
  
        /// <summary>
        /// IBaseObject constructor
        /// </summary>
        public IBaseObject() {}

        /// <summary>
        /// IBaseObject's update function that takes in important information about the objects
        /// physical properties and perform changes based on the passed in parameters.
        /// </summary>
        /// <returns>returns 0 by default</returns>
        public virtual int Update(GameTime gameTime)
        {
            return 0;
        }

        /// <summary>
        /// IBaseObject's virtual draw function for drawing itself, all it does is call the SprteBatch
        /// draw function given a image in the m_nImage paramter and the position in the parameter 
        /// m_rDestinationRect
        /// </summary>
        public virtual void Draw()
        {
            // -1 means no image, leaving drawing entirely to the derived class's override.
            if (m_nImage != -1)
            {
                CTextureManager.GetInstance.Draw(m_nImage, m_rDestinationRect,m_cColor);
            }
        }

        /// <summary>
        /// Empty hook for effects; subclasses override it when they have any.
        /// </summary>
        public virtual void DrawFX()
        { }
    }//end of class IBaseObject
}//end of namespace WP7_Framework
