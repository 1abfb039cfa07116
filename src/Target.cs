/*
 * Adds a Pedestrian subtype with no extra members, so targets wander, animate and die exactly like
 * pedestrians.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Sniper
{
    public class Target : Pedestrian
    {
        public Target(Vector3 position, Model model, Vector3 dimensions, Game1 game)
            : base(position, model, dimensions, game)
        {

        }
    }
}
