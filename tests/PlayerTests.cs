using Microsoft.Xna.Framework;
using Xunit;
using static WP7_Framework.Tests.GameHost;

namespace WP7_Framework.Tests
{
    public class PlayerTests
    {
        /// <summary>A running player at its spawn point, unscaled, stepped against the colliders each frame as CLevel does.</summary>
        static Rectangle Run(Vector2 vSpawn, int nFrames, bool bJump, params (Rectangle rCollider, bool bIsPlatform)[] cColliders)
        {
            return GameHost.Run(() =>
            {
                var cPlayer = new CPlayer(vSpawn, 1.0f, 1.0f);
                cPlayer.StartRunning();
                var tStep = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
                for (int i = 0; i < nFrames; ++i)
                {
                    // The jump is asked for on the second frame, after one update and one
                    // collision pass.
                    if (bJump && i == 1) cPlayer.Jump();
                    cPlayer.Update(new GameTime(tStep * i, tStep));
                    // Colliders are tested after each update, in the order given.
                    foreach (var c in cColliders) cPlayer.Collisions(c.rCollider, c.bIsPlatform);
                }
                return cPlayer.m_rDestinationRect;
            });
        }

        [Fact]
        public void BlocksStopThePlayerFromEverySideAndPlatformsOnlyFromAbove()
        {
            var rGround = new Rectangle(-100, 300, 2000, 50);

            // lands and stays on the ground
            Assert.Equal(300, Run(new Vector2(0, 200), 60, false, (rGround, false)).Bottom);

            // jumps up through a platform and lands on it
            var rPlatform = new Rectangle(-100, 150, 2000, 10);
            // The jump passes up through the platform at y 150 and lands on its top. Made a block,
            // the same rectangle stops the jump instead.
            Assert.Equal(150, Run(new Vector2(0, 236), 50, true, (rGround, false), (rPlatform, true)).Bottom);

            // a block overhead stops the jump: back on the ground
            Rectangle rBumped = Run(new Vector2(0, 236), 50, true, (rGround, false), (rPlatform, false));
            Assert.Equal(300, rBumped.Bottom);

            // a wall stops the run
            var rWall = new Rectangle(200, 100, 50, 200);
            // The wall's left edge is x 200, so the player stops flush against it.
            Assert.Equal(200, Run(new Vector2(0, 236), 60, false, (rGround, false), (rWall, false)).Right);
        }

        [Fact]
        public void PerPixelCollisionsNeedTwoPixelsThatAreNotClear()
        {
            GameHost.Run(() =>
            {
                var cPlayer = new CPlayer(new Vector2(0, 0), 1.0f, 1.0f);
                Rectangle rPlayer = cPlayer.m_rDestinationRect;
                Color[] cPixelsA = cPlayer.m_cAnimation.GetCurrentPixels();

                // a 2x2 object drawn 32x32 over the player's lower right corner, where its top left pixel falls
                var rSource = new Rectangle(0, 0, 2, 2);
                var rObject = new Rectangle(50, 50, 32, 32);
                // Scaled to 32x32, each source pixel covers 16x16. The player's rectangle ends at
                // x 64, inside the top left pixel (x 50 to 66), so only that pixel decides the
                // hit.
                Assert.True(cPlayer.IntersectPixels(rPlayer, cPixelsA, rObject, new[] { Color.White, Color.Transparent, Color.Transparent, Color.Transparent }, rSource));
                Assert.False(cPlayer.IntersectPixels(rPlayer, cPixelsA, rObject, new[] { Color.Transparent, Color.White, Color.White, Color.White }, rSource));

                // an object without pixels, as a goal with no source, is tested by its rectangle
                Assert.True(cPlayer.CheckPerPixelCollisions(new Rectangle(60, 60, 32, 32), null, Rectangle.Empty));
                Assert.False(cPlayer.CheckPerPixelCollisions(new Rectangle(64, 60, 32, 32), null, Rectangle.Empty));
            });
        }
    }
}
