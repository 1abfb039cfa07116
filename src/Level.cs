using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    /// <summary>
    /// Base level: holds the camera limits, the music and the spawn areas. Subclasses fill
    /// spawnAreas and then call populateLevel.
    /// </summary>
    public class Level
    {
        #region fields
        protected Game1 game;

        /// <summary>
        /// The background music of this level.
        /// </summary>
        public string LevelMusic = "Silence";

        /// <summary>
        /// The camera parameters of this level.
        /// </summary>
        public float MaxLR = 0.59f;
        /// <summary>
        /// MaxLR, MaxU and MaxD are camera limits. MaxDepth is a negative depth limit.
        /// </summary>
        public float MaxU = 0.2f;
        public float MaxD = -0.12f;
        public float MaxDepth = -2000;

        /// <summary>
        /// The list of spawn areas in the level.
        /// </summary>
        protected List<SpawnArea> spawnAreas = new List<SpawnArea>();
        #endregion

        #region methods

        /// <summary>
        /// Creates a new level instance.
        /// </summary>
        public Level(Game1 game)
        {
            this.game = game;
        }

        /// <summary>
        /// Populates a level with entities. Used for most commonly used entities.
        /// </summary>
        public virtual void populateLevel()
        {
            //spawn the pedestrians
            foreach (SpawnArea spawnArea in spawnAreas)
            {
                // Each area gets Density pedestrians. The one target comes on top of that.
                for (int i = 0; i < spawnArea.Density; i++)
                    EntityFactory.getInstance().makePedestrian(spawnArea);
            }

            //spawn a target
            if (spawnAreas.Count == 0)
                EntityFactory.getInstance().makeTarget(null);
            else if (spawnAreas.Count == 1)
                EntityFactory.getInstance().makeTarget(spawnAreas[0]);
            else
            {
                // Next's upper bound is exclusive, so every index from 0 to Count - 1 can be
                // chosen.
                int random = Game1.RandomNumber.Next(0, spawnAreas.Count);
                EntityFactory.getInstance().makeTarget(spawnAreas[random]);
            }
        }
        #endregion
    }
}
