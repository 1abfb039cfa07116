/*
 * Runs the screen shown when the trial ends. The single instance is created on first request and
 * reused. Each update compares the controlling player's pad with the previous frame's state, so
 * only new presses count. Up or down toggles between buying the game and going back to the menu,
 * and A acts on the highlighted choice. As soon as trial mode is off and the system guide is
 * closed, the update moves on to the next level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Sniper
{
    public class GameState_TrialOver : GameState
    {
        #region fields and stuff
        static GameState_TrialOver instance;
        public static GameState_TrialOver GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_TrialOver(game);

            return instance;
        }

        Texture2D bg1;
        Texture2D bg2;

        GamePadState gps;
        GamePadState pgps;

        int choice = 1;

        private GameState_TrialOver(Game1 game)
            : base(game)
        {
        }
        #endregion

        public override void customLoadContent()
        {
            bg1 = game.Content.Load<Texture2D>("Sprites\\trial1");
            bg2 = game.Content.Load<Texture2D>("Sprites\\trial2");

            // Reading the pad at load stops a button held from the previous screen from counting
            // as a fresh press.
            pgps = GamePad.GetState(Game1.ControllingPlayer);
        }

        public override void customUpdate(GameTime gameTime)
        {
            gps = GamePad.GetState(Game1.ControllingPlayer);

            //end trial test
            if (!Guide.IsTrialMode && !Guide.IsVisible)
                game.NextLevel();

            //choose options
            if (((gps.ThumbSticks.Left.Y > 0.5 && pgps.ThumbSticks.Left.Y < 0.5) ||
                (gps.DPad.Up == ButtonState.Pressed && pgps.DPad.Up == ButtonState.Released) ||
                (gps.ThumbSticks.Left.Y < -0.5 && pgps.ThumbSticks.Left.Y > -0.5) ||
                (gps.DPad.Down == ButtonState.Pressed && pgps.DPad.Down == ButtonState.Released)))
            {
                if (choice == 1)
                    choice = 2;
                else
                    choice = 1;

                game.playSound("guncock");
            }

            if (gps.Buttons.A == ButtonState.Pressed && pgps.Buttons.A == ButtonState.Released)
            {
                if (choice == 1)
                    game.PurchaseGame();
                else if (choice == 2)
                    game.ChangeGameState(GameState_Menu.GetInstance(game));
            }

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
