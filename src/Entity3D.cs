using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Sniper
{
    /// <summary>
    /// Base of every object in a level: a box centred on Position, Dimensions in size, that moves by
    /// Velocity once per movement step and is pushed out of the boxes it runs into.
    /// </summary>
    public class Entity3D
    {
        #region fields and stuff
        protected Game1 game;

        protected Vector3 position;
        protected Vector3 velocity;

        /// <summary>
        /// Where the entity was made, for Reset.
        /// </summary>
        Vector3 startPosition;

        Vector3 dimensions;
        Model model;
        Texture2D texture;
        float opacity = 1f;

        public float rotationY = 0;

        /// <summary>
        /// Dead entities are left out of EntityFactory.GetActiveEntities.
        /// </summary>
        public bool Alive = true;
        #endregion

        #region constructors
        public Entity3D(Vector3 position, Model model, Vector3 dimensions, Game1 game)
        {
            this.game = game;
            this.position = position;
            this.startPosition = position;
            this.model = model;
            this.dimensions = dimensions;

            // The model's own texture, kept before the rim light shader replaces its effect.
            foreach (ModelMesh mesh in model.Meshes)
                foreach (ModelMeshPart part in mesh.MeshParts)
                    if (part.Effect is BasicEffect)
                        texture = ((BasicEffect)part.Effect).Texture;
        }
        #endregion

        #region properties
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public Vector3 Dimensions
        {
            get { return dimensions; }
        }

        public Model Model
        {
            get { return model; }
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        public float Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        public float MinX { get { return position.X - dimensions.X / 2; } }
        public float MaxX { get { return position.X + dimensions.X / 2; } }
        public float MinY { get { return position.Y - dimensions.Y / 2; } }
        public float MaxY { get { return position.Y + dimensions.Y / 2; } }
        public float MinZ { get { return position.Z - dimensions.Z / 2; } }
        public float MaxZ { get { return position.Z + dimensions.Z / 2; } }
        #endregion

        #region methods
        public void Move(Vector3 offset)
        {
            position += offset;
        }

        public void Teleport(Vector3 newPosition)
        {
            position = newPosition;
        }

        /// <summary>
        /// Puts the entity back as it was made.
        /// </summary>
        public void Reset()
        {
            position = startPosition;
            velocity = Vector3.Zero;
            rotationY = 0;
            Alive = true;
        }
        #endregion

        #region updates/Draw
        /// <summary>
        /// One movement step: moves by Velocity, then answers each box it now overlaps. An entity
        /// standing still answers none, so a caged pedestrian stays where the cage falls on it.
        /// </summary>
        public virtual void customUpdate(GameTime gameTime)
        {
            if (velocity == Vector3.Zero)
                return;

            position += velocity;

            // A copy of the list, since a collision response can add a cage to it.
            List<Entity3D> others = EntityFactory.GetActiveEntities();
            foreach (Entity3D other in others)
            {
                if (other == this)
                    continue;

                if (MinX < other.MaxX && MaxX > other.MinX &&
                    MinY < other.MaxY && MaxY > other.MinY &&
                    MinZ < other.MaxZ && MaxZ > other.MinZ)
                {
                    onCollision(other, getAdjustment(other));
                }
            }
        }

        /// <summary>
        /// The shortest push along one axis that takes this box out of the other.
        /// </summary>
        Vector3 getAdjustment(Entity3D other)
        {
            Vector3 adjVector = new Vector3(other.MaxX - MinX, 0, 0);
            float shortest = adjVector.X;

            if (MaxX - other.MinX < shortest) { shortest = MaxX - other.MinX; adjVector = new Vector3(-shortest, 0, 0); }
            if (other.MaxY - MinY < shortest) { shortest = other.MaxY - MinY; adjVector = new Vector3(0, shortest, 0); }
            if (MaxY - other.MinY < shortest) { shortest = MaxY - other.MinY; adjVector = new Vector3(0, -shortest, 0); }
            if (other.MaxZ - MinZ < shortest) { shortest = other.MaxZ - MinZ; adjVector = new Vector3(0, 0, shortest); }
            if (MaxZ - other.MinZ < shortest) { shortest = MaxZ - other.MinZ; adjVector = new Vector3(0, 0, -shortest); }

            return adjVector;
        }

        /// <summary>
        /// By default the entity is pushed out of the other box.
        /// </summary>
        protected virtual void onCollision(Entity3D other, Vector3 adjVector)
        {
            Move(adjVector);
        }

        public virtual void customDraw()
        {
            game.DrawModel(model, position, rotationY, dimensions);
        }
        #endregion
    }
}
