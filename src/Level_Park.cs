/*
 * Builds the park level. The constructor sets the camera limits and music. populateLevel adds four
 * scenery layers and one spawn area whose pedestrian count grows with the level number, then hands
 * off to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Sniper
{
    public class Level_Park : Level
    {
        public Level_Park(Game1 game) : base(game)
        {
            this.game = game;

            MaxLR = 0.59f;
            MaxU = 0.4f;
            MaxD = -0.28f;
            MaxDepth = -1700;

            LevelMusic = "a_park_street";
        }


        public override void populateLevel()
        {
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -250, 0), "park_bg");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -250, 0), "park_trees");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -250, 0), "park_treesDark");
            EntityFactory.getInstance().makeDecoration(new Vector3(0, -250, 0), "park_ground");

            int density = 10;

            // Density is 10 for levels up to 4 and 15 from level 5, then rises by 3 after every
            // fourth level, up to 24 above level 16. Level 9, for example, gives 18.
            if (game.LevelNumber > 16)
                density = 24;
            else if (game.LevelNumber > 12)
                density = 21;
            else if (game.LevelNumber > 8)
                density = 18;
            else if (game.LevelNumber > 4)
                density = 15;
            else
                density = 10;

            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, -240, -1200), new Vector3(700, 20, 400), density);
            spawnAreas.Add(area);

            // This call must come after the area is added, because the base class spawns the
            // pedestrians and the target from the spawn area list.
            base.populateLevel();
        }
    }
}
