using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Sniper
{
    /// <summary>
    /// Level scenery: drawn like any entity, never moved and never pushed.
    /// </summary>
    public class Decoration : Entity3D
    {
        public Decoration(Vector3 position, Model model, Vector3 dimensions, Game1 game)
            : base(position, model, dimensions, game)
        {
        }

        public override void customUpdate(GameTime gameTime)
        {
        }
    }
}
