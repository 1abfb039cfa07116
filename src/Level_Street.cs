/*
 * Builds the street level. The constructor sets the camera limits and music. populateLevel adds
 * five scenery layers and two equal spawn areas, one left and one right of centre, before the base
 * class fills them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Sniper
{
    public class Level_Street : Level
    {
        public Level_Street(Game1 game)
            : base(game)
        {
            this.game = game;

            MaxLR = 0.63f;
            MaxU = 0.3f;
            MaxD = -0.2f;
            MaxDepth = -1600;

            LevelMusic = "a_park_street";
        }


        public override void populateLevel()
        {
            EntityFactory.getInstance().makeDecoration(new Vector3(100, -200, 200), "street_bg");
            EntityFactory.getInstance().makeDecoration(new Vector3(100, -200, 200), "street_ground");
            EntityFactory.getInstance().makeDecoration(new Vector3(100, -200, 200), "street_houses");
            EntityFactory.getInstance().makeDecoration(new Vector3(100, -200, 200), "street_sidewalk");
            EntityFactory.getInstance().makeDecoration(new Vector3(100, -200, 200), "street_trees");

            int density = 10;

            // Each area gets this density, so the pedestrian count is doubled. At level 10, for
            // example, density 11 gives 22 pedestrians plus the target. The steps rise by 2 every
            // four levels, from 7 up to 15.
            if (game.LevelNumber > 16)
                density = 15;
            else if (game.LevelNumber > 12)
                density = 13;
            else if (game.LevelNumber > 8)
                density = 11;
            else if (game.LevelNumber > 4)
                density = 9;
            else
                density = 7;

            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(-378, -180, -1080), new Vector3(700, 20, 300), density);
            spawnAreas.Add(area);

            SpawnArea area2 = EntityFactory.getInstance().makeSpawnArea(new Vector3(376, -180, -1080), new Vector3(700, 20, 300), density);
            spawnAreas.Add(area2);

            // With two areas listed, the base class places the target in one of them at random.
            base.populateLevel();
        }
    }
}
