/*
 * Declares an animation manager type whose constructor does nothing.
 */
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class CAnimationManager
    {
        public CAnimationManager()
        {

        }
    }
}
