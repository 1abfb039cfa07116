/*
 * Marks a box-shaped region and stores a Density value given at construction. Its update and draw
 * do nothing, so it never moves or appears, and bullets ignore collisions with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Sniper
{
    public class SpawnArea : Entity3D
    {
        public int Density = 1;

        public SpawnArea(Vector3 position, Model model, Vector3 dimensions, Game1 game, int density)
            : base(position, model, dimensions, game)
        {
            Density = density;
        }

        public override void customUpdate(GameTime gameTime)
        {
        }

        public override void customDraw ()
        {

        }
    }
}
