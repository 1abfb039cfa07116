using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

using CustomAvatarAnimation;

namespace Avatar_Sniper
{
    /// <summary>
    /// Creates every entity the levels use and keeps them in one static list. Most makers add their
    /// product to that list; makeSpawnArea does not.
    /// </summary>
    public class EntityFactory
    {
        #region fields and stuff

        //singleton instance
        static EntityFactory instance;

        //game reference
        /// <summary>
        /// Reference to the game this entity factory is used for.
        /// </summary>
        static Game1 game;

        /// <summary>
        /// Creates a new EntityFactory.
        /// </summary>
        EntityFactory() { }

        /// <summary>
        /// Gets the singleton instance of the EntityFactory.
        /// </summary>
        /// <param name="z_game">A reference to the game instance.</param>
        /// <returns>The EntityFactory instance.</returns>
        public static EntityFactory getInstance(Game1 z_game)
        {
            // Only the first call stores the game. Later calls keep the first game and ignore
            // their argument.
            if (instance == null)
            {
                game = z_game;
                instance = new EntityFactory();
            }
            return instance;
        }

        /// <summary>
        /// Gets the EntityFactory instance.
        /// </summary>
        /// <returns>The EntityFactory instance.</returns>
        public static EntityFactory getInstance()
        {
            // Returns null until the overload that takes a game has been called once.
            return instance;
        }

        /// <summary>
        /// A list containing the entities managed by this entity factory.
        /// </summary>
        static List<Entity3D> entities = new List<Entity3D>();

        /// <summary>
        /// Gets the list of entities, managed by this entity factory.
        /// </summary>
        public static List<Entity3D> Entities
        {
            get { return entities; }
        }

        /// <summary>
        /// Clears the entity list.
        /// </summary>
        public static void clearEntities()
        {
            entities.Clear();
        }

        /// <summary>
        /// Gets a list of only the alive entities.
        /// </summary>
        public static List<Entity3D> GetActiveEntities()
        {
            // Builds a new list on each call, so callers can change it without touching the shared
            // entity list.
            List<Entity3D> actives = new List<Entity3D>();

            foreach (Entity3D e in Entities)
                if (e.Alive)
                    actives.Add(e);

            return actives;
        }

        /// <summary>
        /// Finds a dead entity that matches a given type and returns it.
        /// </summary>
        static T getEntity<T>() where T : Entity3D
        {
            // Returns the first dead entity of type T in list order, or null if none is dead.
            foreach (Entity3D entity in entities)
            {
                if (entity is T && !entity.Alive)
                {
                    return (T)entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Resets (changes the state of entities back) every entity.
        /// </summary>
        public static void ResetAll()
        {
            foreach (Entity3D e in Entities)
                e.Reset();
        }

        #endregion

        #region entity instantiation

        /// <summary>
        /// Instantiates a test platform and adds it to the list of entities.
        /// </summary>
        /// <param name="position">The position of the platform.</param>
        /// <returns>The Platform that was instantiated.</returns>
        public Entity3D makeTestPlatform(Vector3 position, Vector3 dimensions)
        {
            // Uses the shared cube model, scaled by the given dimensions.
            Entity3D platform = new Entity3D(position, game.CubeModel, dimensions, game);

            entities.Add(platform);
            return platform;
        }

        /// <summary>
        /// Instantiates a decoration and adds it to the list of entities.
        /// </summary>
        /// <param name="position">The position of the decoration.</param>
        /// <param name="modelName">The name of the content model to use.</param>
        /// <returns>The Decoration that was instantiated.</returns>
        public Decoration makeDecoration(Vector3 position, string modelName)
        {
            // Loads from levelContent rather than game.Content, so the model is tied to that
            // content manager.
            Model model = game.levelContent.Load<Model>(modelName);

            Decoration deco = new Decoration(position, model, new Vector3(1.0f), game);

            entities.Add(deco);
            return deco;
        }

        /// <summary>
        /// Instantiates a spawn area. The spawn area is not added to the list of entities.
        /// </summary>
        /// <param name="position">The position of the spawn area.</param>
        /// <param name="dimensions">The dimensions of the spawn area.</param>
        /// <param name="density">The desired density of pedestrians</param>
        /// <returns>The SpawnArea that was instantiated.</returns>
        public SpawnArea makeSpawnArea(Vector3 position, Vector3 dimensions, int density)
        {
            // Not added to the entity list. The caller keeps it, and Level.populateLevel reads its
            // Density.
            SpawnArea spawnArea = new SpawnArea(position, game.CubeModel, dimensions, game, density);

            return spawnArea;
        }

        /// <summary>
        /// Instantiates a bullet and adds it to the list of entities.
        /// </summary>
        /// <param name="position">The initial position of the bullet.</param>
        /// <param name="velocity">The initial velocity of the bullet.</param>
        /// <returns>The instantiated Bullet object.</returns>
        public Bullet makeBullet(Vector3 position, Vector3 velocity)
        {
            // The dart's size is fixed at 4 by 4 by 10 whatever the velocity.
            Bullet bullet = new Bullet(position, game.DartModel, new Vector3(4, 4, 10), game);

            bullet.Velocity = velocity;
            
            entities.Add(bullet);

            return bullet;
        }

        /// <summary>
        /// Instantiates a cage and adds it to the list of entities.
        /// </summary>
        /// <param name="target">The target who will be caught in the cage.</param>
        /// <returns>The Cage that was instantiated.</returns>
        public Cage makeCage(Pedestrian target)
        {
            // The position is only a placeholder. SetParameters moves the cage above the target
            // before it is added to the list.
            Cage cage = new Cage(Vector3.Zero, game.CageModel, new Vector3(50, 80, 50), game, target);

            cage.SetParameters();

            entities.Add(cage);

            return cage;
        }

        /// <summary>
        /// Instantiates a pedestrian and adds it to the list of entities.
        /// </summary>
        /// <returns>The Pedestrian that was instantiated.</returns>
        public Pedestrian makePedestrian(SpawnArea spawnArea)
        {
            Vector3 position = Vector3.Zero;
            // Every pedestrian gets a new random look, so no two calls are expected to match.
            AvatarDescription avatarDescription = Microsoft.Xna.Framework.GamerServices.AvatarDescription.CreateRandom();
            AvatarRenderer avatarRenderer = new AvatarRenderer(avatarDescription);
            Vector3 dimensions = new Vector3(15, 100, 15);

            // Sorts the avatar's height into three box heights. For example, a height of 1.50
            // falls in the middle band and gives 60; anything under 1.48 gives 55. The 100 set
            // above is always overwritten.
            if (avatarDescription.Height >= 1.58f)
                dimensions.Y = 65f;
            else if (avatarDescription.Height >= 1.48f)
                dimensions.Y = 60f;
            else
                dimensions.Y = 55f;

            Pedestrian ped = new Pedestrian(position, game.CubeModel, dimensions, game);

            ped.SetParameters(avatarDescription, avatarRenderer, spawnArea);

            entities.Add(ped);

            return ped;
        }

        /// <summary>
        /// Instantiates a target and adds it to the list of entities.
        /// </summary>
        /// <returns>The Target that was instantiated.</returns>
        public Target makeTarget(SpawnArea spawnArea)
        {
            Vector3 position = Vector3.Zero;
            AvatarDescription avatarDescription = Microsoft.Xna.Framework.GamerServices.AvatarDescription.CreateRandom();
            AvatarRenderer avatarRenderer = new AvatarRenderer(avatarDescription);
            Vector3 dimensions = new Vector3(15, 100, 15);

            // Uses the same height bands as makePedestrian, so a target's box cannot be told apart
            // from a pedestrian's.
            if (avatarDescription.Height >= 1.58f)
                dimensions.Y = 65f;
            else if (avatarDescription.Height >= 1.48f)
                dimensions.Y = 60f;
            else
                dimensions.Y = 55f;

            Target target = new Target(position, game.CubeModel, dimensions, game);

            target.SetParameters(avatarDescription, avatarRenderer, spawnArea);

            // Publishes the target's description to the loading screen, so the player is told who
            // to find.
            GameState_Loading.GetInstance(game).TargetDescription = avatarDescription.Description;

            entities.Add(target);

            return target;
        }

        #endregion
    }
}
