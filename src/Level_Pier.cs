/*
 * Sets up the pier level: its limits, its music, and the scenery and spawn areas it creates when
 * populated. The number and density of spawn areas grow with game.LevelNumber. The base
 * populateLevel runs last, after every area has been added to spawnAreas.
 */
using Microsoft.Xna.Framework;

namespace Avatar_Sniper
{
    public class Level_Pier : Level
    {
        public Level_Pier (Game1 game) : base(game)
        {
            this.game = game;
            MaxLR = 0.74f;
            MaxU = 0.3f;
            MaxD = -0.8f;
            // Bullet.customUpdate kills any bullet whose Z falls below this value.
            MaxDepth = -2000;
            LevelMusic = "a_pier";
        }

        public override void populateLevel()
        {
            EntityFactory.getInstance().makeDecoration(new Vector3(0, 400, 0), "pier_buildings");
            EntityFactory.getInstance().makeDecoration(new Vector3(-500, 400, 0), "pier_docks");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, 400, 0), "pier_ground");
            EntityFactory.getInstance().makeDecoration(new Vector3(-850, 400, 850), "pier_bg");
            EntityFactory.getInstance().makeDecoration(new Vector3(-850, 400, 850), "pier_mg");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, 400, 0), "pier_sidewalk");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, 400, 0), "pier_water");

            // This 10 is always replaced below. Levels 4 and lower get 7, levels 5 to 8 get 8,
            // levels 9 to 12 get 9, levels 13 to 16 get 10, and levels above 16 get 11. Level 10,
            // for example, gets 9.
            int density = 10;

            if (game.LevelNumber > 16) density = 11;
            else if (game.LevelNumber > 12) density = 10;
            else if (game.LevelNumber > 8) density = 9;
            else if (game.LevelNumber > 4) density = 8;
            else density = 7;

            SpawnArea ramp = EntityFactory.getInstance().makeSpawnArea(new Vector3(-409, -600, -948),
                                                    new Vector3(530, 20, 376), density);
            this.spawnAreas.Add(ramp);

            SpawnArea bottomRight = EntityFactory.getInstance().makeSpawnArea(new Vector3(-40, -600, -1588),
                                                            new Vector3(513, 20, 538), density);
            this.spawnAreas.Add(bottomRight);

            // A third spawn area is added from level 5 on, the same point where density first
            // rises.
            if (game.LevelNumber > 4)
            {
                SpawnArea topRight = EntityFactory.getInstance().makeSpawnArea(new Vector3(579, -600, -1177),
                                                            new Vector3(376, 20, 545), density);
                this.spawnAreas.Add(topRight);
            }

            

            base.populateLevel();
        }
    }
}
