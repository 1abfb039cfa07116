/*
 * Moves a projectile through the level, kills it once it passes the level's depth limit, and
 * scores a hit on the target. SetParameters sets the velocity after construction. Each frame,
 * customUpdate runs the base entity update several times and then turns the model to face its
 * velocity. Collisions go through onCollision, which either adds points and arms the success timer
 * or arms the fail timer, both through killBullet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Sniper
{
    public class Bullet : Entity3D
    {
        #region constructors
        public Bullet(Vector3 position, Model model, Vector3 dimensions, Game1 game) : base(position, model, dimensions, game)
        {
        }
#endregion
        #region Setting parameters
        public void SetParameters(Vector3 newVelocity)
        {
            Velocity = newVelocity;
        }
        #endregion

        #region updates/Draw
        public override void customUpdate(GameTime gameTime)
        {
            //Out of bounds death
            if (Position.Z < GameState_Loading.GetInstance(game).Level.MaxDepth) killBullet(false);

            // Running the base update twice per frame doubles the simulation steps taken each
            // frame.
            base.customUpdate(gameTime);
            base.customUpdate(gameTime);
                                                               
            // When the camera is not following the bullet, eighteen more base updates run, for
            // twenty in all each frame.
            if (!Game1.Camera.FollowingBullet) //make it speed up when the camera isnt following the bullet
            {
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
                base.customUpdate(gameTime);
            }
            
            //make the bullet face the right direction.
            if (Velocity != Vector3.Zero)
            {
                // Yaw comes only from the horizontal components, as Atan2(X, Z). A velocity of (1,
                // 0, 1) gives Atan2(1, 1) = π/4, and vertical speed never tilts the model.
                Vector2 shotDirection2D = new Vector2(Velocity.X, Velocity.Z);
                rotationY = (float)Math.Atan2(shotDirection2D.X, shotDirection2D.Y);
            }
        }

        public override void customDraw()
        {
            game.DrawWithRimLight(this);
        }
        #endregion
        #region Custom Collision Response
        /// <summary>
        /// Spawn areas are ignored, so the bullet passes through them. The Alive check stops a
        /// bullet that has already hit something from killing or scoring again on a later contact.
        /// </summary>
        protected override void onCollision(Entity3D other, Vector3 adjVector)
        {
            // you cant shoot spawn areas! They cest la vie (say it in french>> "che la vee") 
            if (other is SpawnArea || !Alive) return;
            
            // A target hit cages and kills the target, ends the bullet as a success, and adds the
            // time bonus, the headshot field and the accuracy to the score.
            if (other is Target)
            {
                EntityFactory.getInstance().makeCage((Target)other);
                killBullet(true);
                ((Pedestrian)other).Die();

                // Personalized Scoring ^_^ ZOMG!
                if (this.Position.Y > other.Position.Y + 15) game.thisGame_headShot = 0;
                else game.thisGame_headShot = 0;
                // Accuracy uses only the X offset between bullet and target, in one-unit bands. An
                // offset of 2.5 falls in the "<= 3" band and scores 80, and anything beyond 9
                // scores 10.
                float distance = Math.Abs(this.Position.X - other.Position.X);
                if (distance <= 1) game.thisGame_accuracy = 100;
                else if (distance <= 2) game.thisGame_accuracy = 90;
                else if (distance <= 3) game.thisGame_accuracy = 80;
                else if (distance <= 4) game.thisGame_accuracy = 70;
                else if (distance <= 5) game.thisGame_accuracy = 60;
                else if (distance <= 6) game.thisGame_accuracy = 50;
                else if (distance <= 7) game.thisGame_accuracy = 40;
                else if (distance <= 8) game.thisGame_accuracy = 30;
                else if (distance <= 9) game.thisGame_accuracy = 20;
                else game.thisGame_accuracy = 10;
                // This is the remaining countdown in whole seconds times 100: a timer of 12345
                // becomes 12, then 1200.
                game.thisGame_timeLeft = (int)(GameState_Playing.GetInstance(game).CountDownTimer / 1000) * 100;
                game.Score += game.thisGame_timeLeft + game.thisGame_headShot + game.thisGame_accuracy;
            }
            else if (other is Pedestrian)
            {
                // Hitting any other pedestrian still cages and kills them but counts as a failed
                // shot. Any other entity just ends the bullet as a failure.
                EntityFactory.getInstance().makeCage((Pedestrian)other);
                killBullet(false);
                ((Pedestrian)other).Die();
            }
            else killBullet(false);
            

            
        }

        /// <summary>
        /// The flag only chooses which timer on the playing state gets POSTGAME_TIME. The bullet is
        /// marked dead either way, and onCollision checks that mark.
        /// </summary>
        void killBullet(bool success)
        {
            if (success) { GameState_Playing.GetInstance(game).successTimer = GameState_Playing.POSTGAME_TIME; }
            else { GameState_Playing.GetInstance(game).failTimer = GameState_Playing.POSTGAME_TIME; }

            this.Alive = false;
        }
        #endregion
    }
}
