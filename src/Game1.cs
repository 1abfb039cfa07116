/*
 * Runs the game as an XNA Game that owns the graphics device, content, XACT audio and a current
 * GameState, and forwards each Update and Draw to that state. ChangeGameState only queues a new
 * state. updateTransition then fades a black quad to full opacity, swaps the state at full black
 * and fades back, and the state gets no updates while this runs. StartNewGame and NextLevel drive
 * PlayLevel, which picks one of four level types and shows the loading state; after level 20 it
 * shows the win screen and records the score. The states call the text, music, sound and
 * model-drawing helpers defined here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Avatar_Sniper
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Fields

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public ContentManager levelContent;

        public Texture2D Empty;
        public Model CubeModel;
        public SpriteFont GameFont;
        Effect rimEffect;
        public Model CageModel;

        /// <summary>
        /// The state whose customUpdate and customDraw run each frame; after LoadContent it is
        /// replaced only by updateTransition.
        /// </summary>
        GameState currentState;
        /// <summary>
        /// State queued by ChangeGameState; it waits here until the fade-out reaches full black,
        /// then becomes currentState and this is cleared.
        /// </summary>
        GameState newState;

        public Skybox Skybox;
        public Model DartModel;
        public Texture2D Overlay;

        public static SaveGame saveGame;

        AudioEngine engine;
        public SoundBank soundBank;
        WaveBank waveBank;
        Cue currentMusic;

        public int Score = 0;
        public int thisGame_headShot = 0;
        public int thisGame_accuracy = 0;
        public int thisGame_timeLeft = 0;
        public int LevelNumber = 1;

        /// <summary>
        /// Opacity of the black quad that Draw lays over the whole screen: 0 leaves the picture
        /// clear, 255 hides it fully.
        /// </summary>
        byte fadeAlpha = 0;
        bool fadeOut = false;

        /// <summary>
        /// High score table as two parallel arrays of ten, highest first; OrganizeHighScores shifts
        /// names and scores together so index i matches in both.
        /// </summary>
        public string[] HSNames = new string[] { "Rook", "Vex", "Nova", "Kite", "Drift", "Echo", "Flint", "Quill", "Sable", "Zed" };
        public int[] HSScores = new int[] { 15020, 12350, 11030, 10001, 9844, 6795, 5872, 3077, 2192, 942 };

        #endregion

        #region Statics

        public static Player Player;

        public static FPSCamera Camera;

        //Cross-Game Random Generator
        public static Random RandomNumber = new Random();

        public static PlayerIndex ControllingPlayer = PlayerIndex.One;

        public static Vector3 GRAVITY = new Vector3(0, -2.14f, 0);

        #endregion

        #region Game Loop

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_2_0;
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;
            graphics.ApplyChanges();

            levelContent = new ContentManager(Services);
            levelContent.RootDirectory = "Content/Levels";

            Components.Add(new GamerServicesComponent(this));
            // With trial simulation on, Guide.IsTrialMode reports a trial, so NextLevel sends the
            // player to the trial screen once level 3 is done.
            Guide.SimulateTrialMode = true;
        }

        protected override void Initialize()
        {
            EntityFactory.getInstance(this);
            saveGame = new SaveGame(this);

            engine = new AudioEngine("Content\\Audio\\Avatar Sniper.xgs");
            soundBank = new SoundBank(engine, "Content\\Audio\\Sound Bank.xsb");
            waveBank = new WaveBank(engine, "Content\\Audio\\Wave Bank.xwb");
            engine.Update();
            // Set through the property so the silent cue is playing and currentMusic is not null
            // before setMusic first reads its Name.
            CurrentMusic = soundBank.GetCue("Silence");

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Player = new Player(this);
            Camera = new FPSCamera(50f, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight, 1f, 20000f, this);
            // Assigned directly rather than through ChangeGameState, so the first screen appears
            // without a fade.
            currentState = GameState_PressStart.GetInstance(this);

            CageModel = Content.Load<Model>("cage");
            Empty = Content.Load<Texture2D>("Common/fade");
            CubeModel = Content.Load<Model>("Common/cube");
            DartModel = Content.Load<Model>("Player/dart");
            GameFont = Content.Load<SpriteFont>("Common/Arial");
            rimEffect = Content.Load<Effect>("Common/RimLight");
            this.Skybox = new Skybox("Skyboxes/grass", Content);
            Overlay = Content.Load<Texture2D>("Overlay");
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            engine.Update();

            // While a fade runs, the current state is not updated, so gameplay and input freeze
            // until the screen is clear again; the audio engine still updates every frame.
            if (updateTransition(gameTime))
            {
                base.Update(gameTime);
            }
            else
            {
                currentState.customUpdate(gameTime);
                base.Update(gameTime);
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Blue);

            // SaveState saves device state at Begin and restores it at End, because Playing's
            // customDraw renders the skybox and 3D entities inside this batch; Immediate draws
            // each sprite as it is called, keeping that order.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            currentState.customDraw(spriteBatch);
            spriteBatch.Draw(Empty, new Rectangle(0, 0, 1280, 720), new Color(Color.Black, fadeAlpha));
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion

        #region Methods

        public SaveGame SaveGame
        {
            get { return saveGame; }
        }

        public void calculateScore()
        {
        }

        //Formats a time in milliseconds as mm:ss:mmm
        public string convertMillisecondsToTime(float milliseconds)
        {
            if (milliseconds >= 1800000f)
                return "30:00:000";
            else if (milliseconds <= 1f)
                return "--:--:--";
            else
            {
                // Example: 75250 ms gives minutes 1, remainder 15250, seconds 15 and millis 250,
                // which the padding below turns into "01:15:250"; the 30-minute cap above keeps
                // minutes to two digits.
                int minutes = (int)(milliseconds / 60000f);
                int remainder = (int)(milliseconds % 60000f);
                int seconds = remainder / 1000;
                int millis = remainder % 1000;

                string minuteText = (minutes < 10) ? "0" + minutes.ToString() : minutes.ToString();
                string secondText = (seconds < 10) ? "0" + seconds.ToString() : seconds.ToString();
                string millisText;
                if (millis < 10) millisText = "00" + millis.ToString();
                else if (millis < 100) millisText = "0" + millis.ToString();
                else millisText = millis.ToString();

                return minuteText + ":" + secondText + ":" + millisText;
            }
        }

        //Inserts the current score into the high score table and saves it
        public void OrganizeHighScores()
        {
            // Walks up from the lowest entry while Score beats it, and inserts just below the
            // first entry it does not beat; a tie ranks below the existing entry. Example: 10500
            // beats 942 up through 10001 at index 3 but not 11030 at index 2, so slot is 3,
            // entries 3 to 8 move down and old index 9 drops off.
            for (int i = 9; i > -1; i--)
            {
                if (Score > HSScores[i])
                {
                    if (i == 0)
                    {
                        for (int j = 9; j > 0; j--)
                        {
                            HSScores[j] = HSScores[j - 1];
                            HSNames[j] = HSNames[j - 1];
                        }
                        HSScores[0] = Score;
                        // The entry takes the controlling player's gamertag, or "Guest" when no
                        // gamer is signed in on that pad.
                        SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer];
                        if (gamer != null) HSNames[0] = gamer.Gamertag;
                        else HSNames[0] = "Guest";
                    }
                }
                else
                {
                    int slot = i + 1;
                    if (slot == 10)
                        break;

                    for (int j = 9; j > slot; j--)
                    {
                        HSScores[j] = HSScores[j - 1];
                        HSNames[j] = HSNames[j - 1];
                    }
                    HSScores[slot] = Score;
                    SignedInGamer gamer = Gamer.SignedInGamers[ControllingPlayer];
                    if (gamer != null) HSNames[slot] = gamer.Gamertag;
                    else HSNames[slot] = "Guest";
                    break;
                }
            }

            saveGame.Save();
        }

        public void StartNewGame()
        {
            // PlayLevel only queues the state change, so clearing the stats after it still happens
            // before the loading state runs.
            LevelNumber = 1;
            PlayLevel(LevelNumber);
            thisGame_headShot = 0;
            thisGame_accuracy = 0;
            thisGame_timeLeft = 0;
            Score = 0;
        }

        public void NextLevel()
        {
            // Checked before LevelNumber is incremented, so in trial mode finishing level 3 leads
            // to the trial-over screen instead of level 4.
            if (Guide.IsTrialMode && LevelNumber >= 3)
            {
                ChangeGameState(GameState_TrialOver.GetInstance(this));
                playSound("whatittakes");
            }
            else
            {
                thisGame_headShot = 0;
                thisGame_accuracy = 0;
                thisGame_timeLeft = 0;
                LevelNumber++;
                if (LevelNumber <= 20)
                    playSound("sending");
                PlayLevel(LevelNumber);
            }
        }

        private void PlayLevel(int levelNumber)
        {
            // Any number above 20 ends the game: the win screen is queued and the final score goes
            // into the high score table.
            if (levelNumber > 20)
            {
                ChangeGameState(GameState_WinGame.GetInstance(this));
                OrganizeHighScores();
            }
            else
            {
                // Starts the PDA panel off the bottom of the 720-pixel screen so Playing slides it
                // up once the countdown runs.
                GameState_Playing.GetInstance(this).pdaY = 720;
                ChangeGameState(GameState_Loading.GetInstance(this));
                EntityFactory.clearEntities();

                // Level types repeat every four levels: 1, 5, 9, 13 and 17 fall to Park, while
                // remainder 2 by four gives Rooftops, 3 Street and 0 Pier, so level 10 is Rooftops
                // and 20 is Pier.
                switch (levelNumber)
                {
                    case 2:
                    case 6:
                    case 10:
                    case 14:
                    case 18:
                        GameState_Loading.GetInstance(this).Level = new Level_Rooftops(this);
                        break;
                    case 3:
                    case 7:
                    case 11:
                    case 15:
                    case 19:
                        GameState_Loading.GetInstance(this).Level = new Level_Street(this);
                        break;
                    case 4:
                    case 8:
                    case 12:
                    case 16:
                    case 20:
                        GameState_Loading.GetInstance(this).Level = new Level_Pier(this);
                        break;
                    default:
                        GameState_Loading.GetInstance(this).Level = new Level_Park(this);
                        break;
                }

                // Clears timers left from the previous level so Playing does not jump straight to
                // the post-game or game-over screen.
                GameState_Playing.GetInstance(this).successTimer = 0f;
                GameState_Playing.GetInstance(this).failTimer = 0f;
                Player.Reset();
            }
        }

        public void PurchaseGame()
        {
            try
            {
                Guide.ShowMarketplace(ControllingPlayer);
            }
            catch (GamerPrivilegeException)
            {
                Guide.ShowSignIn(1, true);
            }
        }

        //Handles what to do when the GameState changes
        public void ChangeGameState(GameState gameState)
        {
            // Only records the target; the swap happens in updateTransition once the screen is
            // black. A second call before then replaces the pending state, and a call during
            // fade-in restarts the fade-out from the current alpha.
            newState = gameState;
            fadeOut = true;
        }

        //Fades out to the new state and back in; returns true while fading
        private bool updateTransition(GameTime gameTime)
        {
            // Alpha moves by the frame's elapsed milliseconds, so at 16 ms a frame it reaches full
            // black in 16 frames. The int sum is tested before the byte add, so alpha clamps at
            // 255 instead of wrapping.
            if (fadeOut)
            {
                if (fadeAlpha + gameTime.ElapsedGameTime.Milliseconds >= 255)
                {
                    fadeAlpha = 255;
                    fadeOut = false;
                    if (newState != null)
                    {
                        currentState = newState;
                        newState = null;
                    }
                }
                else
                {
                    fadeAlpha += (byte)gameTime.ElapsedGameTime.Milliseconds;
                }

                // Stops rumble on all four pads on every fading frame, so no vibration carries
                // across a transition.
                GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);
                return true;
            }
            else if (fadeAlpha > 0)
            {
                // Fade-in mirrors the fade-out and clamps at 0; the method returns false only once
                // alpha is 0 and no fade-out is pending.
                if (fadeAlpha - gameTime.ElapsedGameTime.Milliseconds <= 0)
                {
                    fadeAlpha = 0;
                }
                else
                {
                    fadeAlpha -= (byte)gameTime.ElapsedGameTime.Milliseconds;
                }

                GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
                GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);
                return true;
            }
            else
                return false;
        }

        //Draws text CenterScreen in the Game.SpriteBatch coordinates
        public void DrawStringCentered(string text, Vector2 textPosition, Color color)
        {
            DrawStringCentered(GameFont, text, textPosition, color);
        }

        //Draws text CenterScreen in the Game.SpriteBatch with a specified font
        public void DrawStringCentered(SpriteFont drawFont, string text, Vector2 textPosition, Color color)
        {
            // Half the measured size is subtracted so textPosition becomes the text's centre,
            // truncated to whole pixels: 100 by 20 text at (640, 360) is drawn from (590, 350). It
            // uses the game's spriteBatch, so it must run between Begin and End, as it does from
            // customDraw.
            Vector2 fontOrigin = drawFont.MeasureString(text) * .5f;

            textPosition.X = (int)(textPosition.X - fontOrigin.X);
            textPosition.Y = (int)(textPosition.Y - fontOrigin.Y);
            // Draw the string
            spriteBatch.DrawString(drawFont, text, textPosition, color);
        }

        /// The music currently playing in the game
        public Cue CurrentMusic
        {
            get { return currentMusic; }
            set
            {
                // A null value still leaves a cue in place: a new silent cue plays and the old one
                // is disposed. A different cue plays before the old one is disposed, and passing
                // the cue already held does nothing.
                if (value == null)
                {
                    Cue oldCue = currentMusic;
                    currentMusic = soundBank.GetCue("Silence");
                    currentMusic.Play();
                    if (oldCue != null) oldCue.Dispose();
                }
                else if (currentMusic != value)
                {
                    Cue oldCue = currentMusic;
                    currentMusic = value;
                    currentMusic.Play();
                    if (oldCue != null) oldCue.Dispose();
                }
            }
        }

        //Sets the music to play
        public void setMusic(string trackName)
        {
            if (trackName != null)
            {
                // The setter compares cue objects, but each GetCue call returns a new cue, so this
                // name check keeps the same track from restarting.
                if (trackName == currentMusic.Name)
                    return;
                else
                {
                    CurrentMusic = soundBank.GetCue(trackName);
                }
            }
            else
            {
                CurrentMusic = soundBank.GetCue("Silence");
            }
        }

        //Plays a sound effect
        public void playSound(string soundName)
        {
            Cue soundCue = soundBank.GetCue(soundName);
            soundCue.Play();
        }

        //Draws a 3d model with default lighting
        public void DrawModel(Model Model, Vector3 Position, float rotation, Vector3 dimensions)
        {
            // Absolute bone transforms place each mesh by its parent bone before the per-call
            // scale, rotation and translation are applied.
            Matrix[] transforms = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in Model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    // In XNA's row-vector order this scales by dimensions, then rotates about Y,
                    // then moves to Position, all after the bone transform.
                    effect.World = transforms[mesh.ParentBone.Index] *
                                    Matrix.CreateScale(dimensions) *
                                    Matrix.CreateRotationY(rotation) *
                                    Matrix.CreateTranslation(Position);
                    effect.View = Camera.ViewMatrix;
                    effect.Projection = Camera.ProjectionMatrix;
                }
                mesh.Draw();
            }
        }

        public void DrawWithRimLight(Entity3D entity3D)
        {
            // Camera and rim settings are the same for every mesh, so they are set once; World is
            // set per part, and each mesh.Draw uses the values current at that moment.
            Matrix[] Transforms = new Matrix[entity3D.Model.Bones.Count];
            entity3D.Model.CopyAbsoluteBoneTransformsTo(Transforms);

            rimEffect.Parameters["View"].SetValue(Camera.ViewMatrix);
            rimEffect.Parameters["ViewI"].SetValue(Matrix.Invert(Camera.ViewMatrix));
            rimEffect.Parameters["Projection"].SetValue(Camera.ProjectionMatrix);

            //texture
            rimEffect.Parameters["Texture"].SetValue(entity3D.Texture);

            //rim
            rimEffect.Parameters["Rim_Start"].SetValue(.8f);
            rimEffect.Parameters["Rim_End"].SetValue(1f);
            rimEffect.Parameters["Rim_Multiplier"].SetValue(.5f);
            rimEffect.Parameters["Rim_Color"].SetValue(Color.White.ToVector4());

            //opacity
            rimEffect.Parameters["Opacity"].SetValue(entity3D.Opacity);

            foreach (ModelMesh mesh in entity3D.Model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Assigns the rim effect to the part itself, so the model keeps this effect
                    // after the call returns. Unlike DrawModel, no scale is applied.
                    part.Effect = rimEffect;
                    rimEffect.Parameters["World"].SetValue(
                        Transforms[mesh.ParentBone.Index] * 
                        Matrix.CreateRotationY(entity3D.rotationY) *
                        Matrix.CreateTranslation(entity3D.Position));
                }
                mesh.Draw();
            }
        }

        #endregion
    }

    
}
