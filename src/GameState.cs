/*
 * Defines the game's screens, each a lazily created single instance whose base constructor stores
 * the game and then runs customLoadContent, so each state's assets load once, on its first
 * GetInstance. Game1 calls customUpdate and customDraw on whichever state is current. The playing
 * state ticks three timers in priority order and queues the post-game or game-over screen when one
 * runs out. The post-game screen goes back into the level flow through NextLevel on Start or A.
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
    public class GameState
    {
        protected Game1 game;

        /// <summary>
        /// customLoadContent is virtual and called from here, so subclass overrides run before
        /// their own constructor bodies; game is assigned first because they load through
        /// game.Content.
        /// </summary>
        public GameState(Game1 game) 
        {
            this.game = game;
            customLoadContent();
        }

        public virtual void customLoadContent() { }
        public virtual void customUpdate(GameTime gameTime) { }
        public virtual void customDraw(SpriteBatch spriteBatch) { }
    }

    public class GameState_PostGame : GameState
    {
        private static GameState_PostGame instance;
        private Texture2D bg;
        public static GameState_PostGame GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_PostGame(game);
            return instance;
        }

        private GameState_PostGame(Game1 game) : base(game) { }

        public override void customLoadContent()
        {
            bg = game.Content.Load<Texture2D>("Sprites\\newneutralized");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // NextLevel starts a fade during which this state is not updated, and the screen after
            // it is another state, so a held button does not repeat on later frames.
            if (GamePad.GetState(Game1.ControllingPlayer).Buttons.Start == ButtonState.Pressed)
            {
                game.playSound("gunshot");
                game.NextLevel();
            }

            if (GamePad.GetState(Game1.ControllingPlayer).Buttons.A == ButtonState.Pressed)
            {
                game.playSound("gunshot");
                game.NextLevel();
            }
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            game.GraphicsDevice.Clear(Color.Black);
            // Source rectangle (430, 0, 430, 640) of the target picture is squeezed into a 180 by
            // 400 box, and bg is drawn after it so it lies on top.
            spriteBatch.Draw(GameState_Playing.GetInstance(game).TargetPicture, new Rectangle(142, 162, 180, 400), new Rectangle(430, 0, 430, 640), Color.White);

            spriteBatch.Draw(bg, Vector2.Zero, Color.White);
            game.DrawStringCentered("ACCURACY: " + game.thisGame_accuracy.ToString(), new Vector2(820, 400), Color.White);
            game.DrawStringCentered("TIME LEFT: " + game.thisGame_timeLeft.ToString(), new Vector2(820, 450), Color.White);
            game.DrawStringCentered("TOTAL SCORE: " + game.Score.ToString(), new Vector2(820, 500), Color.White);
        }
    }

    public class GameState_Playing : GameState
    {
        public const int POSTGAME_TIME = 2000;
        private static GameState_Playing instance;
        public Texture2D TargetPicture;
        Texture2D pdaBG;
        Texture2D pressA;
        public static GameState_Playing GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_Playing(game);
            return instance;
        }

        /// <summary>
        /// Result timers count down only when set above zero, and PlayLevel zeroes both for each
        /// level; success is checked first, so if both are set the success screen wins.
        /// </summary>
        public float successTimer = 0;
        public float failTimer = 0;
        public int pdaY = 670;
        /// <summary>
        /// Starts at -100 so no countdown runs and no game-over can fire until it is set above
        /// zero; at zero or below, the draw shows the pressA image instead of the time.
        /// </summary>
        public float CountDownTimer = -100;
        public int COUNTDOWN_TIME = 30000;

        private GameState_Playing(Game1 game) : base(game) { }

        public override void customLoadContent()
        {
            pdaBG = game.Content.Load<Texture2D>("pdaBG");
            pressA = game.Content.Load<Texture2D>("pressA");
        }

        public override void customUpdate(GameTime gameTime)
        {
            if (successTimer > 0)
            {
                successTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (successTimer <= 0)
                {
                    successTimer = 0;
                    game.ChangeGameState(GameState_PostGame.GetInstance(game));
                    game.playSound("success");
                }
            }
            else if (failTimer > 0)
            {
                failTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (failTimer <= 0)
                {
                    failTimer = 0;
                    game.ChangeGameState(GameState_GameOver.GetInstance(game));
                    game.OrganizeHighScores();
                    game.playSound("fail");
                }
            }
            else if (CountDownTimer > 0 && !Game1.Player.FiredShot)
            {
                CountDownTimer -= gameTime.ElapsedGameTime.Milliseconds;
                if (CountDownTimer <= 0)
                {
                    CountDownTimer = 0;
                    game.ChangeGameState(GameState_GameOver.GetInstance(game));
                    game.OrganizeHighScores();
                    game.playSound("fail");
                }
            }

                // The PDA moves by fixed pixels per frame, not by elapsed time: from 720 it climbs
                // 12 a frame and stops at 211 after 43 frames, then drops 16 a frame back to 720
                // once the countdown is over.
                if (CountDownTimer > 0)
                {
                    if (pdaY > 211)
                    {
                        pdaY -= 12;
                        if (pdaY <= 211) pdaY = 211;
                    }
                }
                else
                {
                    if (pdaY < 720)
                    {
                        pdaY += 16;
                        if (pdaY >= 720) pdaY = 720;
                    }
                }

            Pedestrian.AvatarAnimation.Update(gameTime.ElapsedGameTime, true);
            Game1.Player.customUpdate(gameTime);
            Game1.Camera.customUpdate();
            foreach (Entity3D e in EntityFactory.GetActiveEntities())
                e.customUpdate(gameTime);
            
            base.customUpdate(gameTime);
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            if(game.Skybox!=null)
            game.Skybox.Draw(Game1.Camera.ViewMatrix, Game1.Camera.ProjectionMatrix,Game1.Camera.Position);
            foreach (Entity3D e in EntityFactory.GetActiveEntities())
                e.customDraw();
            if (!Game1.Camera.FollowingBullet)
            {
                spriteBatch.Draw(game.Overlay, Vector2.Zero, Color.White);
                // The PDA background sits 16 pixels above pdaY and the target picture at pdaY, so
                // both slide together.
                spriteBatch.Draw(pdaBG, new Vector2(116, pdaY-16), Color.White);
                if(TargetPicture != null)
                    spriteBatch.Draw(TargetPicture, new Rectangle(132, pdaY, 180, 400), new Rectangle(430, 0, 430, 640), Color.White);
                if (CountDownTimer > 0)
                {
                    // Two black copies 2 pixels up-left and down-right of the final position give
                    // the time a dark outline; the top copy is white above 10 seconds and light
                    // red from 10 seconds down.
                    game.DrawStringCentered(game.convertMillisecondsToTime(CountDownTimer), new Vector2(220, pdaY + 24), Color.Black);
                    game.DrawStringCentered(game.convertMillisecondsToTime(CountDownTimer), new Vector2(224, pdaY + 28), Color.Black);

                    if (CountDownTimer > 10000)
                        game.DrawStringCentered(game.convertMillisecondsToTime(CountDownTimer), new Vector2(222, pdaY + 26), Color.White);
                    else
                        game.DrawStringCentered(game.convertMillisecondsToTime(CountDownTimer), new Vector2(222, pdaY + 26), new Color(255, 128, 128));
                }
                else
                {
                    spriteBatch.Draw(pressA, Vector2.Zero, Color.White);
                }
            }
        }
    }
}
