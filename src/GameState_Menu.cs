/*
 * Runs the main menu. Three options are cycled with the left stick or the D-pad, each shown as its
 * own full-screen image, and A starts a new game, opens the high scores or exits. Input reacts
 * only to changes: each update compares this frame's pad state gps with the previous one, pgps,
 * which is saved at the end of every update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    class GameState_Menu : GameState
    {
        #region Singleton Stuff
        private static GameState_Menu instance = null;
        public static GameState_Menu GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_Menu(game);
            return instance;
        }
        #endregion

        #region Variables:

        Texture2D bg1;
        Texture2D bg2;
        Texture2D bg3;
        GamePadState gps = new GamePadState();
        GamePadState pgps = new GamePadState();
        /// <summary>
        /// The selected entry is always 1, 2 or 3. It picks which background is drawn and which
        /// action A triggers.
        /// </summary>
        private int choice = 1;
        #endregion

        #region Constructors
        private GameState_Menu(Game1 game) : base(game)
        {

        }
        #endregion

        #region GameState overrides
        public override void customLoadContent()
        {
            bg1 = game.Content.Load<Texture2D>("Sprites\\MENU1");
            bg2 = game.Content.Load<Texture2D>("Sprites\\MENU2");
            bg3 = game.Content.Load<Texture2D>("Sprites\\MENU3");
            // Seeding pgps here means a button already held when the menu loads does not count as
            // a fresh press.
            pgps = GamePad.GetState(Avatar_Sniper.Game1.ControllingPlayer);
        }

        public override void customUpdate(GameTime gameTime)
        {
            gps = GamePad.GetState(Avatar_Sniper.Game1.ControllingPlayer);
            
            // Fires only when the stick crosses above 0.5 or Up goes from released to pressed.
            // Moving up from entry 1 wraps to entry 3.
            if (gps.ThumbSticks.Left.Y > 0.5 && pgps.ThumbSticks.Left.Y < 0.5 || (gps.DPad.Up == ButtonState.Pressed && pgps.DPad.Up == ButtonState.Released))
            {
                if (choice == 1) choice = 3;
                else if (choice == 2) choice = 1;
                else if (choice == 3) choice = 2;
                game.playSound("guncock");
            }
            // The same rule applies downward past -0.5, and moving down from entry 3 wraps to
            // entry 1.
            if (gps.ThumbSticks.Left.Y < -0.5 && pgps.ThumbSticks.Left.Y > -0.5 || (gps.DPad.Down == ButtonState.Pressed && pgps.DPad.Down == ButtonState.Released))
            {
                if (choice == 1) choice = 2;
                else if (choice == 2) choice = 3;
                else if (choice == 3) choice = 1;
                game.playSound("guncock");
            }

            if (gps.Buttons.A == ButtonState.Pressed && pgps.Buttons.A == ButtonState.Released)
            {
                if (choice == 1) { game.StartNewGame(); game.playSound("gunshot"); }
                else if (choice == 2) { game.ChangeGameState(GameState_HighScores.GetInstance(game)); game.playSound("gunshot"); }
                else if (choice == 3) game.Exit();
            }
            // This is saved for the next frame's comparisons. Without it, a held input would
            // repeat every frame.
            pgps = gps;
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            if (choice == 1) spriteBatch.Draw(bg1, Vector2.Zero, Color.White);
            else if (choice == 2) spriteBatch.Draw(bg2, Vector2.Zero, Color.White);
            else if (choice == 3) spriteBatch.Draw(bg3, Vector2.Zero, Color.White);
           

        }
        #endregion
    }
}
