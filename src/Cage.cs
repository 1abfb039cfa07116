/*
 * Drops a cage onto one pedestrian. Call SetParameters first, which puts the cage 500 units above
 * its target. After that, each update keeps the cage over the target in X and Z and lowers it by a
 * fixed step until it rests at the target's height.
 */
using Microsoft.Xna.Framework;


namespace Avatar_Sniper
{
    public class Cage : Entity3D
    {
        #region fields
        const int FALL_SPEED = 10;

        Pedestrian target;
        #endregion

        public Cage(Vector3 position, Microsoft.Xna.Framework.Graphics.Model model, Vector3 dimensions, Game1 game, Pedestrian target)
            : base(position, model, dimensions, game)
        {
            this.target = target;
        }

        /// <summary>
        /// Used when adding a cage to the entities list. Sets parameters like initial position.
        /// </summary>
        public void SetParameters()
        {
            position.X = target.Position.X;
            position.Z = target.Position.Z;
            position.Y = target.Position.Y + 500;
        }

        public override void customUpdate(GameTime gameTime)
        {
            position.X = target.Position.X;
            position.Z = target.Position.Z;
            // The cage falls 10 units per update and is clamped once it reaches the target's Y, so
            // a cage starting 500 above lands after 50 updates.
            position.Y -= FALL_SPEED;

            if (position.Y <= target.Position.Y)
            {
                position.Y = target.Position.Y;
            }
        }

        public override void customDraw()
        {
            game.DrawWithRimLight(this);
        }
    }
}
