/*
 * Prepares a round between the menu and play. It fills the level, builds a random target avatar,
 * renders a picture of it off-screen, hands that picture to the playing state and switches to it.
 * customLoadContent creates the render target and the random description. customUpdate populates
 * the level on its first call, then every 500 ms either starts the avatar load or, once the
 * renderer reports it is loaded, takes the snapshot and resets its own fields. Level must be
 * assigned before this state updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Sniper
{
    public class GameState_Loading : GameState
    {
        #region Singleton Stuff
        private static GameState_Loading instance = null;
        public static GameState_Loading GetInstance(Game1 game)
        {
            if (instance == null) instance = new GameState_Loading(game);
            return instance;
        }
        #endregion

        #region Variables
        public float updateTimer = 0;
        /// <summary>
        /// Raw bytes of the random avatar description. A non-null value with loadedModel false
        /// means the avatar still needs loading.
        /// </summary>
        public byte[] TargetDescription;

        /// <summary>
        /// These flags track progress through the load sequence. Both are cleared after the switch
        /// to play so the same instance can run the sequence again.
        /// </summary>
        bool loadedModel = false;
        bool populatedLevel = false;

        private RenderTarget2D renderTarget;
        public AvatarRenderer TargetAvatarModel;
        private AvatarAnimation AvatarAnimation;
        public Level Level;

        Texture2D bg;
        #endregion

        #region Constructors
        private GameState_Loading(Game1 game) : base(game)
        {
            bg = game.Content.Load<Texture2D>("Sprites/loading");

        }
        #endregion
        
        public override void customLoadContent()
        {
            PresentationParameters pp = game.GraphicsDevice.PresentationParameters;

            // Create a new RenderTarget2D we can use to produce a snapshot of the avatar.
            renderTarget = new RenderTarget2D(game.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, 1, game.GraphicsDevice.DisplayMode.Format);

            AvatarDescription description = AvatarDescription.CreateRandom();

            TargetDescription = description.Description;
        }

        public override void customUpdate(GameTime gameTime)
        {
            // ElapsedGameTime.Milliseconds is only the millisecond component of the frame time, so
            // this sum is correct only for frames shorter than one second.
            updateTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (!populatedLevel)
            {
                // levelContent is unloaded before populating, so assets loaded through it for the
                // previous level are released before the new level is built.
                game.levelContent.Unload();
                Level.populateLevel();
                populatedLevel = true;
            }

                // Work happens in 500 ms steps. The first step starts the avatar load and each
                // later step checks whether it has finished. updateTimer is zeroed after every
                // check, so polling repeats every 500 ms until the avatar is ready.
                if (updateTimer >= 500)
                {
                    if (TargetDescription != null && !loadedModel) LoadTargetModel();
                    else
                    {
                        if ((TargetAvatarModel != null) && (TargetAvatarModel.IsLoaded))
                        {
                            // Once the avatar has loaded, generate it through TakeSnapShot Twice otherwise it fails >_>
                            this.TakeSnapshotOfTarget();
                            this.TakeSnapshotOfTarget();
                            // The picture comes from renderTarget, not from the renderer, so
                            // disposing TargetAvatarModel after this keeps the picture already
                            // stored on the playing state.
                            game.ChangeGameState(GameState_Playing.GetInstance(game));
                            // Clearing the model, the description, the flags and the timer returns
                            // this instance to its starting conditions for the next round.
                            TargetAvatarModel.Dispose();
                            TargetAvatarModel = null;
                            TargetDescription = null;
                            populatedLevel = false;
                            loadedModel = false;
                            updateTimer = 0;
                            GameState_Playing.GetInstance(game).CountDownTimer = -100;
                            game.setMusic(Level.LevelMusic);
                        }
                        updateTimer = 0;
                    }
                }

        }

        public override void customDraw(SpriteBatch spriteBatch)
        {
            game.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Draw(bg, Vector2.Zero, Color.White);

        }

        // This method starts async load of the avatar. Could of course add some UI here if we wanted to.
        public void LoadTargetModel()
        {
            TargetAvatarModel = new AvatarRenderer(new AvatarDescription(TargetDescription));
            // The Stand3 animation supplies the bone transforms and the expression used for the
            // snapshot pose.
            AvatarAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand3);
            loadedModel = true;
        }

        // Takes a snapshot of the avatar.
        public void TakeSnapshotOfTarget()
        {
            // Returns without drawing until LoadTargetModel has created both the renderer and the
            // animation.
            if ((TargetAvatarModel == null) || (AvatarAnimation == null)) return;

            // Draw the avatar to the off-screen render target.
            game.GraphicsDevice.SetRenderTarget(0, renderTarget);

            // Square aspect ratio with a 50-degree field of view. The camera stands at height 6
            // looking along -Z at the avatar, which is scaled by 8 and placed 20 units away.
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(50),
                                                                    1, 1, 5000);

            Matrix view = Matrix.CreateLookAt(new Vector3(0, 6, 0),
                                              new Vector3(0, 6, -10),
                                              Vector3.Up);

            TargetAvatarModel.World = Matrix.CreateScale(8) *
                               Matrix.CreateRotationY(135) *
                               Matrix.CreateTranslation(new Vector3(0, 0, -20));

            TargetAvatarModel.Projection = projection;
            TargetAvatarModel.View = view;

            game.GraphicsDevice.Clear(Color.DarkGray);

            TargetAvatarModel.Draw(AvatarAnimation.BoneTransforms, AvatarAnimation.Expression);

            // Restoring the back buffer first ends drawing into renderTarget, so GetTexture below
            // returns the finished image.
            game.GraphicsDevice.SetRenderTarget(0, null);

            GameState_Playing.GetInstance(game).TargetPicture = renderTarget.GetTexture();

        }
        
    }
}
