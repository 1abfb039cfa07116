/*
 * Shows the game-over background and waits for the controlling player's Start button, then
 * switches to the high-score screen. GetInstance builds a single instance on first use and returns
 * it afterwards. customLoadContent must run before customDraw so that bg is loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    class GameState_GameOver : GameState
    {
        #region Singleton Stuff
        private static GameState_GameOver instance = null;
        public static GameState_GameOver GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_GameOver(game);
            return instance;
        }
        #endregion

        #region Variables:
        
        Texture2D bg;

        #endregion

        #region Constructors
        private GameState_GameOver(Game1 game) : base(game)
        {
        
        }
        #endregion

        #region GameState overrides
        public override void customLoadContent()
        {
            bg = game.Content.Load<Texture2D>("Sprites\\afailbg3");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // This reads the current button level rather than a fresh press, so a Start held over
            // from an earlier screen switches states on the first update.
            if (GamePad.GetState(Avatar_Sniper.Game1.ControllingPlayer).Buttons.Start == ButtonState.Pressed) game.ChangeGameState(GameState_HighScores.GetInstance(game));   
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(bg, Vector2.Zero, Color.White);
            
        }
        #endregion
    }
}
