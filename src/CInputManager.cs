using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    class CInputManager
    {
        public void Update(GameTime gameTime)
        {
            
        }
    }
}
