/*
 * Sets up the rooftop level: its limits, its music, three scenery decorations and its spawn areas.
 * Density and the number of spawn areas depend on game.LevelNumber, and the base populateLevel is
 * called after they are added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Avatar_Sniper
{
    public class Level_Rooftops : Level
    {
        
        public Level_Rooftops(Game1 game) : base(game)
        {
            this.game = game;
            MaxLR = 0.92f;
            MaxU = 0.5f;
            MaxD = -0.5f;
            // Bullets are killed once their Z passes -1600, a shorter range than the pier's -2000.
            MaxDepth = -1600;
            LevelMusic = "a_roofs";
        }

        public override void populateLevel()
        {
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -200, -100), "roof_buildings");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -200, 0), "roof_bg");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -200, 0), "roof_mg");

            // These are the same bands as the pier, except the lowest band is 6. Level 3 gets 6
            // and level 14 gets 10.
            int density = 10;

            if (game.LevelNumber > 16) density = 11;
            else if (game.LevelNumber > 12) density = 10;
            else if (game.LevelNumber > 8) density = 9;
            else if (game.LevelNumber > 4) density = 8;
            else density = 6;

            SpawnArea top = EntityFactory.getInstance().makeSpawnArea(new Vector3(-600, -350, -930),
                                                    new Vector3(500, 20, 400), density);
            this.spawnAreas.Add(top);

            SpawnArea bottom = EntityFactory.getInstance().makeSpawnArea(new Vector3(18, -190, -1255),
                                                            new Vector3(400, 20, 400), density);
            this.spawnAreas.Add(bottom);

            // The third area appears only from level 5 on.
            if (game.LevelNumber > 4)
            {
                SpawnArea bottomRight = EntityFactory.getInstance().makeSpawnArea(new Vector3(641, -268, -955),
                                                            new Vector3(400, 20, 500), density);
                this.spawnAreas.Add(bottomRight);
            }

            base.populateLevel();
        }
    }
}
