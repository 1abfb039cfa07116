/*
 * Draws the ten-entry high-score table over a background and returns to the menu when A or B is
 * pressed. Names come from game.HSNames and scores from game.HSScores. Each must hold at least ten
 * entries, because the draw loop reads indexes 0 to 9 without checking.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Avatar_Sniper
{
    class GameState_HighScores : GameState
    {
        #region Singleton Stuff
        private static GameState_HighScores instance = null;
        public static GameState_HighScores GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_HighScores(game);
            return instance;
        }
        #endregion

        #region Variables:

        Texture2D bg;

        #endregion

        #region Constructors
        private GameState_HighScores(Game1 game)
            : base(game)
        {

        }
        #endregion

        #region GameState overrides
        public override void customLoadContent()
        {
            bg = game.Content.Load<Texture2D>("Sprites\\hsbg");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // Both checks read the current button level, so either button held on arrival leaves
            // at once.
            if (GamePad.GetState(Avatar_Sniper.Game1.ControllingPlayer).Buttons.B == ButtonState.Pressed) game.ChangeGameState(GameState_Menu.GetInstance(game));   
            if (GamePad.GetState(Avatar_Sniper.Game1.ControllingPlayer).Buttons.A == ButtonState.Pressed) game.ChangeGameState(GameState_Menu.GetInstance(game));
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bg, Vector2.Zero, Color.White);
            // Rows sit 35 pixels apart starting at y = 200, so rank 4 (i = 3) draws at y = 305.
            // Names start at x = 400 and scores at x = 700.
            for (int i = 0; i < 10; i++)
            {
                // Ranks 1 to 9 get two leading spaces so their single digit lines up with the
                // two-digit rank 10.
                if (i == 9) spriteBatch.DrawString(game.GameFont, (i + 1).ToString() + ".   " + game.HSNames[i], new Vector2(400, 200 + (i * 35)), Color.White);
                else spriteBatch.DrawString(game.GameFont, "  " + (i + 1).ToString() + ".   " + game.HSNames[i], new Vector2(400, 200 + (i * 35)), Color.White);

                spriteBatch.DrawString(game.GameFont, game.HSScores[i].ToString(), new Vector2(700, 200 + (i * 35)), Color.White);
            }
            
        }
        #endregion
    }
}
