using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    /// <summary>
    /// The sniper: A starts the round's countdown, the right stick aims within the level's limits,
    /// the right trigger fires the round's one dart and Start pauses. Buttons act only on the frame
    /// they go down.
    /// </summary>
    public class Player
    {
        #region fields and stuff
        /// <summary>
        /// Radians the aim turns in one frame with the stick all the way over.
        /// </summary>
        const float AIM_SPEED = 0.01f;

        /// <summary>
        /// The dart's movement in one step; less than the 15 + 10 units that a pedestrian and the
        /// dart span in depth, so it can't skip through one.
        /// </summary>
        const float DART_SPEED = 20f;

        Game1 game;

        GamePadState gps;
        GamePadState pgps;

        /// <summary>
        /// True once the round's shot is fired.
        /// </summary>
        public bool FiredShot = false;
        #endregion

        public Player(Game1 game)
        {
            this.game = game;
        }

        /// <summary>
        /// A new round: no shot fired, aim straight ahead, the camera on the sniper's view.
        /// </summary>
        public void Reset()
        {
            FiredShot = false;
            Game1.Camera.Reset();
        }

        public void customUpdate(GameTime gameTime)
        {
            gps = GamePad.GetState(Game1.ControllingPlayer);
            GameState_Playing playing = GameState_Playing.GetInstance(game);
            Level level = GameState_Loading.GetInstance(game).Level;

            // The "press A" screen: A starts the countdown.
            if (gps.Buttons.A == ButtonState.Pressed && pgps.Buttons.A == ButtonState.Released && playing.CountDownTimer < 0)
                playing.CountDownTimer = playing.COUNTDOWN_TIME;

            if (gps.Buttons.Start == ButtonState.Pressed && pgps.Buttons.Start == ButtonState.Released)
                game.ChangeGameState(GameState_Pause.GetInstance(game));

            // Aim, held within the level's limits.
            FPSCamera camera = Game1.Camera;
            camera.AimLR -= gps.ThumbSticks.Right.X * AIM_SPEED;
            camera.AimUD += gps.ThumbSticks.Right.Y * AIM_SPEED;
            if (camera.AimLR > level.MaxLR) camera.AimLR = level.MaxLR;
            if (camera.AimLR < -level.MaxLR) camera.AimLR = -level.MaxLR;
            if (camera.AimUD > level.MaxU) camera.AimUD = level.MaxU;
            if (camera.AimUD < level.MaxD) camera.AimUD = level.MaxD;

            // One dart a round, while the countdown runs.
            if (gps.Triggers.Right > 0.5f && playing.CountDownTimer > 0 && !FiredShot)
            {
                Bullet bullet = EntityFactory.getInstance().makeBullet(camera.Position, camera.AimDirection * DART_SPEED);
                FiredShot = true;
                game.playSound("gunshot");
                camera.FollowBullet(bullet);
            }

            pgps = gps;
        }
    }
}
