/*
 * Declares a HUD class with only an empty constructor and no state.
 */
namespace WP7_Framework.UI
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    class CHUD
    {
        public CHUD()
        {
        }
    }
}
