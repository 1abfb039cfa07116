/*
 * Shows the title screen, with an overlay sliding back and forth over a fixed background, and
 * waits for any of the four gamepads to press Start. The first pad to press Start becomes the
 * controlling player for all later states. The game then switches to the menu, loads save data and
 * plays a sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    public class GameState_PressStart : GameState
    {
        #region fields and stuff
        static GameState_PressStart instance;
        public static GameState_PressStart GetInstance(Game1 game)
        {
            if (instance == null)
                instance = new GameState_PressStart(game);

            return instance;
        }

        private GameState_PressStart(Game1 game) : base(game) { }

        int x = -140;
        int moveX = 1;

        Texture2D bg;
        Texture2D overlay;
        #endregion

        public override void customLoadContent()
        {
            bg = game.Content.Load<Texture2D>("Sprites\\psbg");
            overlay = game.Content.Load<Texture2D>("Sprites\\psoverlay");
        }

        public override void customUpdate(GameTime gameTime)
        {
            // The overlay starts at -140 and climbs for 40 frames before reaching -100. From then
            // on it bounces between -101 and 101, because the step turns negative once x passes
            // 100 and positive once it drops below -100.
            x += moveX;

            if (x > 100)
                moveX = -1;

            if (x < -100)
                moveX = 1;

            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                {
                    Game1.ControllingPlayer = i;
                    game.ChangeGameState(GameState_Menu.GetInstance(game));
                    Game1.saveGame.Load();
                    game.playSound("gunshot");
                    // Returning ends the loop, so a second pad that also holds Start in the same
                    // frame cannot take control.
                    return;
                }
            }
        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            game.GraphicsDevice.Clear(Color.Gray);

            spriteBatch.Draw(bg, Vector2.Zero, Color.White);
            spriteBatch.Draw(overlay, new Vector2(x, 0), Color.White);
        }
    }
}
