/*
 * Runs the pause screen. The single instance is created on first request and reused. Each update
 * reads the controlling player's gamepad and compares it with the previous frame's state, so only
 * fresh presses count. B or Start resumes play, and up or down flips between two options. A
 * confirms the choice, either resuming or going back to the menu with the music set to silence.
 * The drawn image matches the highlighted option.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    class GameState_Pause : GameState
    {
        #region fields and stuff

        static GameState_Pause instance;
        public static GameState_Pause GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_Pause(game);

            return instance;
        }

        Texture2D bg1;
        Texture2D bg2;

        GamePadState gps;
        GamePadState pgps;

        int choice = 1;

        private GameState_Pause(Game1 game)
            : base(game)
        {
        }
        #endregion

        public override void customLoadContent()
        {
            bg1 = game.Content.Load<Texture2D>("Sprites\\pause1");
            bg2 = game.Content.Load<Texture2D>("Sprites\\pause12");

            // Reading the pad here at load means a button still held from opening the pause screen
            // does not count as a new press on the first update.
            pgps = GamePad.GetState(Game1.ControllingPlayer);
        }

        public override void customUpdate(GameTime gameTime)
        {
            gps = GamePad.GetState(Game1.ControllingPlayer);

            //un pause
            if ((gps.Buttons.B == ButtonState.Pressed && pgps.Buttons.B == ButtonState.Released) ||
                (gps.Buttons.Start == ButtonState.Pressed && pgps.Buttons.Start == ButtonState.Released))
                game.ChangeGameState(GameState_Playing.GetInstance(game));

            //choose options
            if (((gps.ThumbSticks.Left.Y > 0.5 && pgps.ThumbSticks.Left.Y < 0.5) ||
                (gps.DPad.Up == ButtonState.Pressed && pgps.DPad.Up == ButtonState.Released) ||
                (gps.ThumbSticks.Left.Y < -0.5 && pgps.ThumbSticks.Left.Y > -0.5) ||
                (gps.DPad.Down == ButtonState.Pressed && pgps.DPad.Down == ButtonState.Released)))
            {
                // With only two options, up and down both toggle, so either direction moves the
                // highlight.
                if (choice == 1)
                    choice = 2;
                else
                    choice = 1;

                game.playSound("guncock");
            }

            if (gps.Buttons.A == ButtonState.Pressed && pgps.Buttons.A == ButtonState.Released)
            {
                if (choice == 1)
                    game.ChangeGameState(GameState_Playing.GetInstance(game));
                else if (choice == 2)
                {
                    game.ChangeGameState(GameState_Menu.GetInstance(game));
                    game.setMusic("Silence");
                }
            }

            // Saving this frame's state must come after every edge check, or the same press would
            // be seen as new again on the next frame.
            pgps = gps;
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            if(choice == 1)
                spriteBatch.Draw(bg1, Vector2.Zero, Color.White);
            else if(choice == 2)
                spriteBatch.Draw(bg2, Vector2.Zero, Color.White);
        }
    }
}
