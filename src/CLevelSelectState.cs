/*
 * A level-select state with no logic of its own: Update always returns 0, so it never asks to
 * leave, and Draw only shows the state's name through the base class.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Input.Touch;
namespace WP7_Framework
{
    class CLevelSelectState : IBaseState
    {
        public CLevelSelectState()
        {
            m_eStateType = EStateType.LEVEL_SELECT;
        }

        public override int Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            return base.Update(gameTime);
        }
        public override void Draw()
        {
            base.Draw();
        }

        public override void shutDown()
        {
        }
    }//end class
}//end namespace
