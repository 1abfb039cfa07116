/*
 * Checks the game's rules with xUnit tests against one Game1 that the constructor creates and runs
 * a single time per process. Before each test the constructor clears the entity list, gives the
 * loading state a new Level_Park and resets the camera, because the game and its state singletons
 * outlive each test. Tests build entities through EntityFactory and step them with one fixed
 * frame. They then read results from public fields of the game and the playing state. Printed
 * captures console output so that printed sound messages can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace Avatar_Sniper.Tests
{
    /// <summary>
    /// The rules the jobs rest on, called on the one Game1 that this process may hold, started as
    /// the program starts it.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Static because xUnit builds a new RuleTests for every test; it is null only until the
        /// first constructor call.
        /// </summary>
        static Game1 game;
        /// <summary>
        /// A frame of 166667 ticks is 16.6667 ms, one sixtieth of a second, given as both elapsed
        /// times with zero totals. The frame counts below rest on this length, such as the rest of
        /// 60 to 66 frames and the countdown falling from 5000 to 4984.
        /// </summary>
        static readonly GameTime FRAME = new GameTime(TimeSpan.Zero, new TimeSpan(166667), TimeSpan.Zero, new TimeSpan(166667));

        /// <summary>
        /// Creates and runs the shared game on first use only, then resets the shared world for
        /// this test.
        /// </summary>
        public RuleTests()
        {
            if (game == null)
            {
                // Files the game writes, such as highscores.xml, land in the directory returned
                // here.
                Environment.CurrentDirectory = GameRun.NewDirectory();
                TextReader oldIn = Console.In;
                // Run gets an empty standard input, and the previous reader is put back once Run
                // returns.
                Console.SetIn(new StringReader(""));
                game = new Game1();
                game.Run();
                Console.SetIn(oldIn);
            }
            // Drops entities left by earlier tests and installs a fresh park level, so each test
            // starts from the same world.
            EntityFactory.clearEntities();
            GameState_Loading.GetInstance(game).Level = new Level_Park(game);
            Game1.Camera.Reset();
        }

        /// <summary>
        /// Returns everything written to Console.Out while action runs; the finally restores the
        /// old writer even if action throws.
        /// </summary>
        static string Printed(Action action)
        {
            TextWriter oldOut = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(oldOut); }
            return printed.ToString();
        }

        /// <summary>
        /// True only when the X and Z footprints overlap by a positive amount; touching edges count
        /// as apart, and Y is ignored.
        /// </summary>
        static bool Overlap(Entity3D a, Entity3D b)
        {
            return a.MinX < b.MaxX && a.MaxX > b.MinX && a.MinZ < b.MaxZ && a.MaxZ > b.MinZ;
        }

        /// <summary>
        /// Expected text is minutes, seconds and milliseconds padded to 2, 2 and 3 digits: 75250 ms
        /// is 1 min 15 s 250 ms, so 01:15:250. A value of 1 expects the dashed placeholder rather
        /// than 00:00:001.
        /// </summary>
        [Theory]
        [InlineData(1800000f, "30:00:000")]
        [InlineData(1f, "--:--:--")]
        [InlineData(75250f, "01:15:250")]
        [InlineData(9007f, "00:09:007")]
        [InlineData(600045f, "10:00:045")]
        public void ConvertMillisecondsToTime_BandsAndPadding(float milliseconds, string expected)
        {
            Assert.Equal(expected, game.convertMillisecondsToTime(milliseconds));
        }

        /// <summary>
        /// Each case gives the index the score should take in the ten-entry table, or -1 if it
        /// stays out. 11030 ties index 2 and lands at 3, below the equal entry. 1000 beats only 942
        /// and lands at 9. 942 ties the last entry and stays out.
        /// </summary>
        [Theory]
        [InlineData(10500, 3)]
        [InlineData(11030, 3)]
        [InlineData(20000, 0)]
        [InlineData(1000, 9)]
        [InlineData(942, -1)]
        public void OrganizeHighScores_InsertsBelowTheLastEntryNotBeaten_AndShiftsTheRest(int score, int place)
        {
            game.HSNames = new string[] { "Rook", "Vex", "Nova", "Kite", "Drift", "Echo", "Flint", "Quill", "Sable", "Zed" };
            game.HSScores = new int[] { 15020, 12350, 11030, 10001, 9844, 6795, 5872, 3077, 2192, 942 };
            List<string> names = new List<string>(game.HSNames);
            List<int> scores = new List<int>(game.HSScores);
            // The expected table is the old one with Guest inserted at that place and then cut to
            // ten, so the former last entry drops off.
            if (place >= 0)
            {
                names.Insert(place, "Guest");
                scores.Insert(place, score);
            }
            game.Score = score;

            game.OrganizeHighScores();

            Assert.Equal(names.GetRange(0, 10).ToArray(), game.HSNames);
            Assert.Equal(scores.GetRange(0, 10).ToArray(), game.HSScores);
            // The call also saves the table into the working directory that the constructor chose.
            Assert.True(File.Exists("highscores.xml"));
        }

        /// <summary>
        /// Places repeat every four levels: rooftops, street, pier, park. For example 18 gives the
        /// same place as 2.
        /// </summary>
        [Theory]
        [InlineData(2, typeof(Level_Rooftops))]
        [InlineData(3, typeof(Level_Street))]
        [InlineData(4, typeof(Level_Pier))]
        [InlineData(5, typeof(Level_Park))]
        [InlineData(18, typeof(Level_Rooftops))]
        [InlineData(19, typeof(Level_Street))]
        [InlineData(20, typeof(Level_Pier))]
        public void NextLevel_ChoosesThePlaceByTheLevelNumber(int levelNumber, Type place)
        {
            // Trial mode is off only for this call and is set to true afterwards.
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = false;
            // NextLevel is expected to add one to LevelNumber, so the test starts one below.
            game.LevelNumber = levelNumber - 1;
            Printed(game.NextLevel);
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;

            Assert.Equal(levelNumber, game.LevelNumber);
            Assert.IsType(place, GameState_Loading.GetInstance(game).Level);
        }

        /// <summary>
        /// areas is the count of distinct spawn areas and density the bystanders in each. The park
        /// keeps one area growing from 10 to 24, and the rooftops go from 2 areas to 3 by level 6.
        /// </summary>
        [Theory]
        [InlineData(typeof(Level_Park), 1, 1, 10)]
        [InlineData(typeof(Level_Park), 5, 1, 15)]
        [InlineData(typeof(Level_Park), 9, 1, 18)]
        [InlineData(typeof(Level_Park), 13, 1, 21)]
        [InlineData(typeof(Level_Park), 17, 1, 24)]
        [InlineData(typeof(Level_Rooftops), 2, 2, 6)]
        [InlineData(typeof(Level_Rooftops), 6, 3, 8)]
        [InlineData(typeof(Level_Rooftops), 18, 3, 11)]
        [InlineData(typeof(Level_Street), 3, 2, 7)]
        [InlineData(typeof(Level_Street), 11, 2, 11)]
        [InlineData(typeof(Level_Street), 19, 2, 15)]
        [InlineData(typeof(Level_Pier), 4, 2, 7)]
        [InlineData(typeof(Level_Pier), 12, 3, 9)]
        [InlineData(typeof(Level_Pier), 16, 3, 10)]
        public void PopulateLevel_SizesTheCrowdOfEachSpawnAreaByTheLevelNumber(Type place, int levelNumber, int areas, int density)
        {
            game.LevelNumber = levelNumber;
            // Builds the level through its constructor that takes the game.
            Level level = (Level)Activator.CreateInstance(place, game);

            level.populateLevel();

            Dictionary<string, int> crowds = new Dictionary<string, int>();
            int targets = 0;
            foreach (Entity3D entity in EntityFactory.Entities)
            {
                Pedestrian pedestrian = entity as Pedestrian;
                if (pedestrian == null)
                    continue;
                // Every pedestrian, the target included, must start inside its own limits.
                Assert.InRange(pedestrian.Position.X, pedestrian.XLimit_Min, pedestrian.XLimit_Max);
                Assert.InRange(pedestrian.Position.Z, pedestrian.ZLimit_Min, pedestrian.ZLimit_Max);
                if (pedestrian is Target)
                {
                    targets++;
                    continue;
                }
                // Areas are told apart by the minimum X and Z of each pedestrian's limits; the one
                // target is kept out of these counts.
                string area = pedestrian.XLimit_Min + "," + pedestrian.ZLimit_Min;
                crowds[area] = crowds.ContainsKey(area) ? crowds[area] + 1 : 1;
            }
            Assert.Equal(1, targets);
            Assert.Equal(areas, crowds.Count);
            foreach (int crowd in crowds.Values)
                Assert.Equal(density, crowd);
        }

        [Fact]
        public void Pedestrian_WalksInEightDirections_RestsAboutASecond_AndStaysInItsArea()
        {
            // A single-density area far down -Z, away from the other tests' entities at the
            // origin.
            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, 0, -1000), new Vector3(60, 20, 60), 1);
            Pedestrian pedestrian = EntityFactory.getInstance().makePedestrian(area);
            int restFrames = 0, longestRest = 0, walkFrames = 0;

            for (int i = 0; i < 1000; i++)
            {
                Vector3 before = pedestrian.Position;
                pedestrian.customUpdate(FRAME);
                Vector3 step = pedestrian.Position - before;

                // A zero step is a resting frame, and the longest run of them is kept.
                if (step == Vector3.Zero)
                    longestRest = Math.Max(longestRest, ++restFrames);
                else
                {
                    restFrames = 0;
                    walkFrames++;
                    // Steps of 1.5 or more on either axis are not checked. Other steps must be 0.5
                    // long and lie along an axis or a diagonal, which gives eight directions.
                    if (Math.Abs(step.X) < 1.5f && Math.Abs(step.Z) < 1.5f)
                    {
                        Assert.InRange(step.Length(), 0.49f, 0.51f);
                        Assert.True(Math.Abs(step.X) < 0.01f || Math.Abs(step.Z) < 0.01f || Math.Abs(Math.Abs(step.X) - Math.Abs(step.Z)) < 0.01f);
                    }
                }
                // The position may pass the area edge by at most 1 unit.
                Assert.InRange(pedestrian.Position.X, area.MinX - 1, area.MaxX + 1);
                Assert.InRange(pedestrian.Position.Z, area.MinZ - 1, area.MaxZ + 1);
            }
            // 60 to 66 frames of 1/60 s is a rest of about 1 to 1.1 seconds.
            Assert.InRange(longestRest, 60, 66);
            Assert.True(walkFrames > 500);

            // After Die, the pedestrian must not move for 200 frames and must show the Faint
            // animation.
            pedestrian.Die();
            Vector3 dead = pedestrian.Position;
            for (int i = 0; i < 200; i++)
                pedestrian.customUpdate(FRAME);
            Assert.Equal(dead, pedestrian.Position);
            Assert.Equal(AnimationType.Faint, pedestrian.CurrentAnimation);
        }

        [Fact]
        public void Pedestrians_ThatBumpEndUpApart_AndThePushedOneRests()
        {
            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, 0, -1000), new Vector3(400, 20, 400), 1);
            Pedestrian walker = EntityFactory.getInstance().makePedestrian(area);
            Pedestrian other = EntityFactory.getInstance().makePedestrian(area);
            // Both pedestrians are put on the same point so that they start overlapping.
            other.Teleport(new Vector3(0, other.Position.Y, -1000));

            int frames = 0;
            // The walker is put back on that point every frame until an update gives it a non-zero
            // velocity, giving up after 200 frames.
            do
            {
                walker.Teleport(new Vector3(0, walker.Position.Y, -1000));
                walker.customUpdate(FRAME);
            } while (walker.Velocity == Vector3.Zero && ++frames < 200);

            // Once the move has started, the footprints must no longer overlap, and one more
            // update must leave the walker at rest.
            Assert.False(Overlap(walker, other));
            walker.customUpdate(FRAME);
            Assert.Equal(Vector3.Zero, walker.Velocity);
        }

        /// <summary>
        /// The cases fit 100 minus 10 for each whole unit of sideways miss in X: 0.5 gives 100, 1.5
        /// gives 90, 8.5 gives 20 and 9.3 gives 10.
        /// </summary>
        [Theory]
        [InlineData(0.5f, 100)]
        [InlineData(1.5f, 90)]
        [InlineData(8.5f, 20)]
        [InlineData(9.3f, 10)]
        public void Dart_IntoTheTarget_ScoresBySidewaysMissAndTimeLeft_AndCagesIt(float miss, int accuracy)
        {
            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, 0, -500), new Vector3(100, 20, 100), 1);
            Target target = EntityFactory.getInstance().makeTarget(area);
            target.Teleport(new Vector3(0, 40, -500));
            game.Score = 1000;
            GameState_Playing.GetInstance(game).successTimer = 0;
            // With 7800 on the countdown, the expected time bonus is 700.
            GameState_Playing.GetInstance(game).CountDownTimer = 7800;
            Bullet dart = EntityFactory.getInstance().makeBullet(new Vector3(miss, 40, -400), new Vector3(0, 0, -20));

            // One update is expected to carry the dart 100 units in Z into the target and end the
            // dart.
            dart.customUpdate(FRAME);

            Assert.False(dart.Alive);
            Assert.Equal(accuracy, game.thisGame_accuracy);
            Assert.Equal(700, game.thisGame_timeLeft);
            // The score gains the time bonus plus accuracy, so a 0.5 miss gives 1000 + 700 + 100 =
            // 1800.
            Assert.Equal(1000 + 700 + accuracy, game.Score);
            Assert.Equal(2000, GameState_Playing.GetInstance(game).successTimer);
            Assert.Contains(EntityFactory.Entities, e => e is Cage);
            // The caged target must not move while every active entity is updated for 100 frames.
            Vector3 caught = target.Position;
            for (int i = 0; i < 100; i++)
                foreach (Entity3D entity in EntityFactory.GetActiveEntities())
                    entity.customUpdate(FRAME);
            Assert.Equal(caught, target.Position);
        }

        [Fact]
        public void Dart_IntoABystanderCagesThem_AndPastTheDepthFails()
        {
            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, 0, -500), new Vector3(100, 20, 100), 1);
            Pedestrian bystander = EntityFactory.getInstance().makePedestrian(area);
            bystander.Teleport(new Vector3(0, 40, -500));
            game.Score = 1000;
            GameState_Playing.GetInstance(game).failTimer = 0;
            Bullet dart = EntityFactory.getInstance().makeBullet(new Vector3(0, 40, -400), new Vector3(0, 0, -20));

            dart.customUpdate(FRAME);

            Assert.False(dart.Alive);
            // Hitting a bystander leaves the score as it was but starts failTimer at 2000 and
            // cages them.
            Assert.Equal(1000, game.Score);
            Assert.Equal(2000, GameState_Playing.GetInstance(game).failTimer);
            Assert.Contains(EntityFactory.Entities, e => e is Cage);

            GameState_Playing.GetInstance(game).failTimer = 0;
            // The second dart flies high above the crowd near Z -1700. Its first update leaves
            // failTimer at zero, and the second ends the dart and sets failTimer, so going past
            // that depth counts as a miss.
            dart = EntityFactory.getInstance().makeBullet(new Vector3(0, 500, -1699), new Vector3(0, 0, -20));
            dart.customUpdate(FRAME);
            Assert.Equal(0, GameState_Playing.GetInstance(game).failTimer);
            dart.customUpdate(FRAME);
            Assert.False(dart.Alive);
            Assert.Equal(2000, GameState_Playing.GetInstance(game).failTimer);
        }

        [Fact]
        public void Playing_SuccessTimerComesFirst_FailTimerRecordsTheScore_TheShotStopsTheCountdown_AndThePdaStaysDown()
        {
            GameState_Playing playing = GameState_Playing.GetInstance(game);
            // With both timers pending, one update handles only the success timer: it prints the
            // success sound, clears that timer and leaves failTimer at 10.
            playing.successTimer = 10;
            playing.failTimer = 10;
            Assert.Contains("sound success", Printed(() => playing.customUpdate(FRAME)));
            Assert.Equal(0, playing.successTimer);
            Assert.Equal(10, playing.failTimer);

            // 16000 beats the top entry, so the fail path must record the score in first place.
            game.HSScores = new int[] { 15020, 12350, 11030, 10001, 9844, 6795, 5872, 3077, 2192, 942 };
            game.Score = 16000;
            Assert.Contains("sound fail", Printed(() => playing.customUpdate(FRAME)));
            Assert.Equal(0, playing.failTimer);
            Assert.Equal(16000, game.HSScores[0]);

            playing.CountDownTimer = 5000;
            // While FiredShot is set the countdown holds at 5000; once it is cleared, one frame
            // takes 16 off.
            Game1.Player.FiredShot = true;
            playing.customUpdate(FRAME);
            Assert.Equal(5000, playing.CountDownTimer);
            Game1.Player.FiredShot = false;
            playing.customUpdate(FRAME);
            Assert.Equal(4984, playing.CountDownTimer);

            // With the countdown below zero, two updates are expected to bring pdaY from 700 to
            // 720.
            playing.CountDownTimer = -100;
            playing.pdaY = 700;
            playing.customUpdate(FRAME);
            playing.customUpdate(FRAME);
            Assert.Equal(720, playing.pdaY);
        }

        [Fact]
        public void Camera_FollowsTheDartWhileItLives_AndTheCrowdWaits()
        {
            SpawnArea area = EntityFactory.getInstance().makeSpawnArea(new Vector3(0, 0, -1000), new Vector3(400, 20, 400), 1);
            Pedestrian pedestrian = EntityFactory.getInstance().makePedestrian(area);
            Bullet dart = EntityFactory.getInstance().makeBullet(Vector3.Zero, new Vector3(0, 0, -20));
            Game1.Camera.FollowBullet(dart);

            // While the camera follows a live dart, 100 pedestrian updates must not move anyone.
            Vector3 waiting = pedestrian.Position;
            for (int i = 0; i < 100; i++)
                pedestrian.customUpdate(FRAME);
            Assert.Equal(waiting, pedestrian.Position);
            // With the dart at Z -300, the camera is expected at Z -260, 40 units behind it toward
            // the origin.
            dart.Position = new Vector3(0, 0, -300);
            Game1.Camera.customUpdate();
            Assert.Equal(new Vector3(0, 0, -260), Game1.Camera.Position);

            // Once the dart is dead, a single camera update stops following and puts the camera
            // back at the origin.
            dart.Alive = false;
            Game1.Camera.customUpdate();
            Assert.False(Game1.Camera.FollowingBullet);
            Assert.Equal(Vector3.Zero, Game1.Camera.Position);
        }
    }
}
