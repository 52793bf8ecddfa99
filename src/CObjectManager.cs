/*
 * Declares an empty class with no fields or methods.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace WP7_Framework
{
    class CObjectManager
    {
        
    }
}
