/*
 * A pause state that never requests a change, since Update returns 0, and that draws only the
 * outlined state name.
 */
namespace WP7_Framework
{
    class CPauseState : IBaseState
    {
        public CPauseState()
        {
            m_eStateType = EStateType.PAUSE;
        }//end constructor

        public override int Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            return base.Update(gameTime);
        }

        public override void Draw()
        {
            base.Draw();
        }

    }//end class
}//end namespace
