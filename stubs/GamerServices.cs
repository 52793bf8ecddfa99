// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices, which MonoGame 3.8 does not have.
// The game's files only name the namespace in their using lines, so it holds nothing.
namespace Microsoft.Xna.Framework.GamerServices
{
}
