using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Avatar_Sniper.Tests
{
    /// <summary>
    /// Runs the program from its start, as its entry point, in a load context of its own so that each
    /// run has fresh singletons; feeds it input lines and keeps what it prints.
    /// </summary>
    public class GameRun
    {
        class ScriptReader : TextReader
        {
            GameRun run;
            public ScriptReader(GameRun run) { this.run = run; }
            public override string ReadLine() { return run.next(run); }
        }

        Func<GameRun, string> next;
        StringWriter output = new StringWriter();
        Assembly game;
        Assembly standIn;

        public string Output { get { return output.ToString(); } }

        /// <summary>
        /// What was printed after the last line: its frame, draws and sounds.
        /// </summary>
        public string Screen
        {
            get
            {
                string all = Output;
                int end = all.LastIndexOf("frame ");
                int start = end < 0 ? 0 : all.LastIndexOf("frame ", Math.Max(0, end - 1));
                return start < 0 || start == end ? all : all.Substring(start);
            }
        }

        /// <summary>
        /// The draws printed after the last line.
        /// </summary>
        public string LastDraws
        {
            get
            {
                string all = Output;
                int end = all.LastIndexOf("frame ");
                return end < 0 ? "" : all.Substring(end);
            }
        }

        /// <summary>
        /// Runs the program in the working directory dir; next gives each input line, or null to end.
        /// </summary>
        public static GameRun Play(string dir, Func<GameRun, string> next)
        {
            GameRun run = new GameRun();
            run.next = next;
            string bin = AppContext.BaseDirectory;
            AssemblyLoadContext context = new AssemblyLoadContext("run");
            run.standIn = context.LoadFromAssemblyPath(Path.Combine(bin, "XnaStandIn.dll"));
            run.game = context.LoadFromAssemblyPath(Path.Combine(bin, "AvatarSniper.dll"));

            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            string oldDir = Environment.CurrentDirectory;
            Console.SetIn(new ScriptReader(run));
            Console.SetOut(run.output);
            Environment.CurrentDirectory = dir;
            try
            {
                run.game.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
                Environment.CurrentDirectory = oldDir;
            }
            return run;
        }

        /// <summary>
        /// Runs the program on a fixed script.
        /// </summary>
        public static GameRun Play(string dir, params string[] lines)
        {
            Queue<string> queue = new Queue<string>(lines);
            return Play(dir, delegate(GameRun run) { return queue.Count > 0 ? queue.Dequeue() : null; });
        }

        /// <summary>
        /// Runs the program on a script that can read the screen before each line it gives.
        /// </summary>
        public static GameRun Play(string dir, Func<GameRun, IEnumerable<string>> script)
        {
            IEnumerator<string> lines = null;
            return Play(dir, delegate(GameRun run)
            {
                if (lines == null) lines = script(run).GetEnumerator();
                return lines.MoveNext() ? lines.Current : null;
            });
        }

        public static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "avatar-sniper-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The test's own call that turns the trial off, in this run's stand-in.
        /// </summary>
        public void EndTrial()
        {
            standIn.GetType("Microsoft.Xna.Framework.GamerServices.Guide").GetProperty("SimulateTrialMode").SetValue(null, false);
        }

        /// <summary>
        /// The avatars drawn after the last line, by ID, at their screen points.
        /// </summary>
        public Dictionary<string, float[]> Avatars()
        {
            Dictionary<string, float[]> avatars = new Dictionary<string, float[]>();
            foreach (string line in LastDraws.Split('\n'))
            {
                string[] words = line.Trim().Split(' ');
                if (words.Length == 3 && words[0] == "avatar" && words[2] != "behind")
                {
                    string[] xy = words[2].Split(',');
                    avatars[words[1]] = new float[] { float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture) };
                }
            }
            return avatars;
        }

        /// <summary>
        /// Lines that turn the aim onto the target, then fire once no other avatar can meet the
        /// dart first: none printed within 13 px across and from 5 px above to 36 px below the
        /// target's feet (nearer ones whose heads reach the line of fire, and farther ones within
        /// one 20-unit step of the target). The dart flies from the screen's centre, and the aim
        /// point sits a little above the feet that an avatar is printed at.
        /// </summary>
        public IEnumerable<string> AimAndFire()
        {
            const float PIXELS_A_FRAME = 7.7f;
            for (int i = 0; i < 1750; i++)
            {
                Dictionary<string, float[]> avatars = Avatars();
                string id = TargetId();
                if (id == null || !avatars.ContainsKey(id))
                    yield break;

                float dx = avatars[id][0] - 640;
                float dy = avatars[id][1] - 18 - 360;
                bool clear = true;
                foreach (KeyValuePair<string, float[]> avatar in avatars)
                {
                    float across = Math.Abs(avatar.Value[0] - avatars[id][0]);
                    float lower = avatar.Value[1] - avatars[id][1];
                    if (avatar.Key != id && across < 13 && lower > -5 && lower < 36)
                        clear = false;
                }

                if (Math.Abs(dx) <= 1.5f && Math.Abs(dy) <= 2f && clear)
                {
                    yield return "RightTrigger";
                    yield break;
                }
                float x = Math.Max(-1, Math.Min(1, dx / PIXELS_A_FRAME));
                float y = Math.Max(-1, Math.Min(1, -dy / PIXELS_A_FRAME));
                yield return "RightStick=" + x.ToString("0.000", CultureInfo.InvariantCulture) + "," + y.ToString("0.000", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// From the program's start to level 1's countdown running.
        /// </summary>
        public IEnumerable<string> ToCountdown()
        {
            yield return "Start";
            yield return "*40";
            yield return "A";
            yield return "*100";
            yield return "A";
            yield return "*5";
        }

        /// <summary>
        /// Hits the target of a level whose countdown runs, and waits for the post-game screen.
        /// </summary>
        public IEnumerable<string> HitTarget()
        {
            foreach (string line in AimAndFire())
                yield return line;
            yield return "*300";
        }

        /// <summary>
        /// Hits the target of each of count levels, from the first one's countdown running, going on
        /// to the next level between them; ends on the last one's post-game screen.
        /// </summary>
        public IEnumerable<string> HitLevels(int count)
        {
            for (int level = 1; level <= count; level++)
            {
                foreach (string line in HitTarget())
                    yield return line;
                Assert.Contains("sprite Sprites\\newneutralized 0,0", LastDraws);
                if (level < count)
                    foreach (string line in NextCountdown())
                        yield return line;
            }
        }

        /// <summary>
        /// From the post-game screen through the next level's loading, to its countdown running.
        /// </summary>
        public IEnumerable<string> NextCountdown()
        {
            yield return "Start";
            yield return "*140";
            yield return "A";
            yield return "*5";
        }

        /// <summary>
        /// Aims over the crowd and fires, and waits for the game-over screen.
        /// </summary>
        public IEnumerable<string> MissHigh()
        {
            yield return "RightStick=0,1 *60";
            yield return "RightTrigger";
            yield return "*300";
        }

        /// <summary>
        /// The target's ID, from its portrait in the PDA.
        /// </summary>
        public string TargetId()
        {
            int at = Output.LastIndexOf("sprite rendertarget[avatar ");
            return at < 0 ? null : Output.Substring(at + "sprite rendertarget[avatar ".Length, 8);
        }
    }
}
