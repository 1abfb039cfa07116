// Stand-in for XNA 3.1's game loop (Microsoft.Xna.Framework): Game, GraphicsDeviceManager, GameTime,
// GameComponent and PlayerIndex. Game.Run plays fixed 1/60 s frames driven by standard input, one
// line a step, and prints the screen of the last frame drawn after each line.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public class GameTime
    {
        TimeSpan elapsedGameTime;

        /// <summary>
        /// Only the elapsed game time is kept and the other three arguments are dropped, unlike
        /// XNA, whose GameTime also reports total and real time.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get { return elapsedGameTime; } }
    }

    public class GameServiceContainer : IServiceProvider
    {
        /// <summary>
        /// Every lookup gives null in this stub, unlike XNA, which returns a service added to the
        /// container.
        /// </summary>
        public object GetService(Type serviceType) { return null; }
    }

    public class GameComponent
    {
        public GameComponent(Game game) { }
    }

    public class GameComponentCollection : List<GameComponent> { }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public ShaderProfile MinimumVertexShaderProfile { get; set; }
        public ShaderProfile MinimumPixelShaderProfile { get; set; }

        /// <summary>
        /// Does nothing here, unlike XNA, which applies the preferred sizes; here Run reads them
        /// once when it makes the device.
        /// </summary>
        public void ApplyChanges() { }
    }

    public class Game : IDisposable
    {
        /// <summary>
        /// One frame of game time: 1/60 s.
        /// </summary>
        static readonly TimeSpan FRAME_TIME = new TimeSpan(166667);

        internal GraphicsDeviceManager graphicsDeviceManager;
        GameServiceContainer services = new GameServiceContainer();
        GameComponentCollection components = new GameComponentCollection();
        ContentManager content;
        GraphicsDevice graphicsDevice;
        bool exiting = false;

        public Game()
        {
            content = new ContentManager(services);
        }

        public ContentManager Content { get { return content; } }
        public GameServiceContainer Services { get { return services; } }
        public GameComponentCollection Components { get { return components; } }
        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }

        /// <summary>
        /// Makes the device, initializes the game, then plays the frames that each line of standard
        /// input asks for until the game exits or the input ends.
        /// </summary>
        public void Run()
        {
            graphicsDevice = new GraphicsDevice(graphicsDeviceManager.PreferredBackBufferWidth, graphicsDeviceManager.PreferredBackBufferHeight);
            Initialize();

            GameTime gameTime = new GameTime(TimeSpan.Zero, FRAME_TIME, TimeSpan.Zero, FRAME_TIME);
            int frame = 0;
            string line;
            while (!exiting && (line = Console.ReadLine()) != null)
            {
                int frames = GamePad.ReadLine(line);
                for (int i = 0; i < frames && !exiting; i++)
                {
                    Update(gameTime);
                    if (exiting) break;
                    Draw(gameTime);
                    frame++;
                }

                Console.WriteLine("frame " + frame);
                foreach (string drawn in graphicsDevice.Picture)
                    Console.WriteLine(drawn);
            }
        }

        public void Exit()
        {
            exiting = true;
        }

        public void Dispose() { }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }

        protected virtual void Draw(GameTime gameTime) { }
    }
}
