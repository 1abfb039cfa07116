/*
 * Shows the victory image until the controlling player presses Start, then switches to the
 * high-score state and plays a sound. The single instance is created on first request and reused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    public class GameState_WinGame : GameState
    {
        #region fields and stuff
        static GameState_WinGame instance;
        public static GameState_WinGame GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_WinGame(game);

            return instance;
        }

        private GameState_WinGame(Game1 game) : base(game) { }

        Texture2D bg;
        #endregion

        public override void customLoadContent()
        {
            bg = game.Content.Load<Texture2D>("Sprites\\win");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // This reads the held state, not a fresh press, so a Start button still held from
            // earlier input switches states on the first update.
            if (GamePad.GetState(Game1.ControllingPlayer).Buttons.Start == ButtonState.Pressed)
            {
                game.ChangeGameState(GameState_HighScores.GetInstance(game));
                game.playSound("gunshot");
            }
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bg, Vector2.Zero, Color.White);
        }
    }
}
