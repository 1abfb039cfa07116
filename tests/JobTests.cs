/*
 * Drives the whole program through scripted pad input, one behaviour a test, and checks the
 * frames, draws and sounds it prints. Each test calls GameRun.Play with a fresh temporary working
 * directory and either a fixed list of lines or a script method. A script is an iterator that
 * yields input lines and asserts on run's output between them, so each check sees just what the
 * program printed for the lines before it. The common stretches of a level come from GameRun's
 * ToCountdown, HitTarget, HitLevels, NextCountdown and MissHigh. A second Play in the same
 * directory sees what the first left on disk, and the high-score test relies on this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Avatar_Sniper.Tests
{
    /// <summary>
    /// One test a job, each through the program from its start, reading the screen it prints.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Reads the first run of digits after label in text: Number("ACCURACY: 87", "ACCURACY: ")
        /// gives 87. The label goes into the pattern as it stands, and when nothing matches, the
        /// empty group makes int.Parse throw a FormatException.
        /// </summary>
        static int Number(string text, string label)
        {
            return int.Parse(Regex.Match(text, label + "(\\d+)").Groups[1].Value);
        }

        [Fact]
        public void Start_FadesToTheMenuWithAGunshot()
        {
            // Three idle steps, then Start, then 40 held steps. The title sprites and the gunshot
            // may appear anywhere in Output, but the menu's first item must be on the last frame.
            GameRun run = GameRun.Play(GameRun.NewDirectory(), "*3", "Start", "*40");

            Assert.Contains("sprite Sprites\\psbg 0,0", run.Output);
            Assert.Contains("sprite Sprites\\psoverlay -137,0", run.Output);
            Assert.Contains("sound gunshot", run.Output);
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
        }

        [Fact]
        public void Menu_MovesAndWrapsRoundWithAGuncock_AndExitEndsTheProgram()
        {
            bool readAfterExit = false;
            // The lambda is the script's final step and runs only if the program asks for another
            // line after A and the ten steps of *10, so readAfterExit staying false means the
            // program had stopped reading by then.
            GameRun run = GameRun.Play(GameRun.NewDirectory(), delegate(GameRun r) { return Menu(r, () => readAfterExit = true); });

            Assert.False(readAfterExit);
        }

        static IEnumerable<string> Menu(GameRun run, Action readAfterExit)
        {
            yield return "Start";
            yield return "*40";
            // From the first item, Up wraps round to the third and plays the guncock. The sound is
            // looked for in Screen, which reaches back one frame further than LastDraws.
            yield return "Up";
            Assert.Contains("sound guncock", run.Screen);
            Assert.Contains("sprite Sprites\\MENU3 0,0", run.LastDraws);
            // A right stick pushed down acts as Down, wrapping from the third item to the first.
            yield return "LeftStick=0,-1";
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
            // A blank line is one step with every pad released, so the following Down starts from
            // nothing pressed.
            yield return "";
            yield return "Down";
            Assert.Contains("sprite Sprites\\MENU2 0,0", run.LastDraws);
            yield return "";
            yield return "Down";
            Assert.Contains("sprite Sprites\\MENU3 0,0", run.LastDraws);
            yield return "A";
            yield return "*10";
            readAfterExit();
        }

        [Fact]
        public void HighScores_ShowTheDefaultTable_AndBGoesBack()
        {
            GameRun run = GameRun.Play(GameRun.NewDirectory(), "Start", "*40", "Down", "A", "*40");

            Assert.Contains("sprite Sprites\\hsbg 0,0", run.LastDraws);
            // Rows are 35 px apart from y 200, so row 10 sits at 200 + 9 * 35 = 515. Ranks 1 to 9
            // carry two leading spaces and rank 10 has none.
            Assert.Contains("text \"  1.   Rook\" 400,200", run.LastDraws);
            Assert.Contains("text \"15020\" 700,200", run.LastDraws);
            Assert.Contains("text \"10.   Zed\" 400,515", run.LastDraws);
            Assert.Contains("text \"942\" 700,515", run.LastDraws);

            // This is a fresh run in a new directory; B must return to the menu with its second
            // item still selected.
            run = GameRun.Play(GameRun.NewDirectory(), "Start", "*40", "Down", "A", "*40", "B", "*40");
            Assert.Contains("sprite Sprites\\MENU2 0,0", run.LastDraws);
        }

        [Fact]
        public void PlayLevel_HittingTheTargetScoresAndGoesOnToTheNextLevel()
        {
            GameRun run = GameRun.Play(GameRun.NewDirectory(), PlayLevel);

            // These checks run after the script's final Start and *140 leave level 1's post-game
            // screen: the next level's sound and model must appear.
            Assert.Contains("sound sending", run.Output);
            Assert.Contains("sound a_roofs", run.Output);
            Assert.Contains("model roof_buildings", run.LastDraws);
        }

        static IEnumerable<string> PlayLevel(GameRun run)
        {
            yield return "Start";
            yield return "*40";
            yield return "A";
            yield return "*30";
            // After 30 steps the loading screen is drawn. This sprite name is printed with a
            // forward slash, unlike the Sprites\\ ones, and every match is literal.
            Assert.Contains("sprite Sprites/loading 0,0", run.LastDraws);
            yield return "*70";
            Assert.Contains("sound a_park_street", run.Output);
            Assert.Contains("model park_trees", run.LastDraws);
            // Eleven avatars are printed with screen points, the target among them under the ID
            // read off its PDA portrait, and the pressA prompt is drawn.
            Assert.Equal(11, run.Avatars().Count);
            Assert.Contains(run.TargetId(), run.Avatars().Keys);
            Assert.Contains("sprite pressA 0,0", run.LastDraws);

            yield return "A";
            yield return "*5";
            // After A and five steps, the clock reads 00:29:920. The match stops after the comma,
            // so the text's y is not pinned.
            Assert.Contains("text \"00:29:920\" 190,", run.LastDraws);
            Dictionary<string, float[]> before = run.Avatars();
            // Five steps with the right stick fully right must move the target more than 20 px
            // left on screen.
            yield return "RightStick=1,0 *5";
            Assert.True(run.Avatars()[run.TargetId()][0] < before[run.TargetId()][0] - 20);

            // AimAndFire steers until the target sits at the aim point with no other avatar in the
            // line of fire; its last line is the trigger pull.
            foreach (string line in run.AimAndFire())
                yield return line;
            Assert.Contains("sound gunshot", run.Screen);
            // One more step draws the dart at the screen's centre, 640,360, and no sprite whose
            // name starts with Overlay.
            yield return "";
            Assert.Contains("model Player/dart 640,360", run.LastDraws);
            Assert.DoesNotContain("sprite Overlay", run.LastDraws);

            // After 300 steps, the post-game screen shows the target's portrait and the score.
            // Accuracy is 10 to 100, time left is in whole hundreds, and the total is their sum,
            // for example 87 + 1900 = 1987.
            yield return "*300";
            Assert.Contains("sound success", run.Output);
            Assert.Contains("sprite Sprites\\newneutralized 0,0", run.LastDraws);
            Assert.Contains("sprite rendertarget[avatar " + run.TargetId(), run.LastDraws);
            int accuracy = Number(run.LastDraws, "ACCURACY: ");
            int timeLeft = Number(run.LastDraws, "TIME LEFT: ");
            Assert.InRange(accuracy, 10, 100);
            Assert.Equal(0, timeLeft % 100);
            Assert.Equal(accuracy + timeLeft, Number(run.LastDraws, "TOTAL SCORE: "));

            yield return "Start";
            yield return "*140";
        }

        [Fact]
        public void Pause_ResumesOrGoesBackToTheMenu()
        {
            // Every check is inside the script. A failed Assert throws from the ReadLine call the
            // program made, and Play rethrows that inner exception if it leaves the entry point.
            GameRun.Play(GameRun.NewDirectory(), Pause);
        }

        static IEnumerable<string> Pause(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // Start pauses on the first item (pause1); Down moves to the second (pause12) and Up
            // moves back.
            yield return "Start";
            yield return "*40";
            Assert.Contains("sprite Sprites\\pause1 0,0", run.LastDraws);
            yield return "Down";
            Assert.Contains("sprite Sprites\\pause12 0,0", run.LastDraws);
            yield return "Up";
            Assert.Contains("sprite Sprites\\pause1 0,0", run.LastDraws);
            // B resumes, so the level's PDA background is drawn again.
            yield return "B";
            yield return "*40";
            Assert.Contains("sprite pdaBG", run.LastDraws);
            yield return "Start";
            yield return "*40";
            // Down then A picks the second pause item, which plays Silence and, 40 steps later,
            // leaves the menu on its first item.
            yield return "Down";
            yield return "A";
            Assert.Contains("sound Silence", run.Screen);
            yield return "*40";
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
        }

        [Fact]
        public void GameOver_StartGoesOnToTheHighScores()
        {
            GameRun run = GameRun.Play(GameRun.NewDirectory(), GameOver);

            Assert.Contains("sprite Sprites\\hsbg 0,0", run.LastDraws);
        }

        static IEnumerable<string> GameOver(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // MissHigh fires over the crowd, so the level fails with the fail sound and the
            // afailbg3 screen; Start then goes on to the high scores.
            foreach (string line in run.MissHigh())
                yield return line;
            Assert.Contains("sound fail", run.Output);
            Assert.Contains("sprite Sprites\\afailbg3 0,0", run.LastDraws);
            yield return "Start";
            yield return "*40";
        }

        [Fact]
        public void RecordingAScore_PutsGuestInItsPlace_AndKeepsItAfterARestart()
        {
            string dir = GameRun.NewDirectory();
            GameRun run = GameRun.Play(dir, RecordScore);
            // Regex.Match takes the first TOTAL SCORE printed, which comes from level 1's
            // post-game screen, because level 2 is missed.
            int score = Number(run.Output, "TOTAL SCORE: ");

            // The default table, highest first, as the high-score test checks it at both ends.
            List<int> scores = new List<int>(new int[] { 15020, 12350, 11030, 10001, 9844, 6795, 5872, 3077, 2192, 942 });
            // FindIndex gives the first row the score beats, so a tie lands below the old entry.
            // For example, 10500 beats 10001 at index 3, while 942 or less gives -1 and fails the
            // next assert.
            int place = scores.FindIndex(s => score > s);
            Assert.True(place >= 0);

            // A second run in the same directory has fresh singletons, so the table it shows comes
            // from what the first run left in dir.
            run = GameRun.Play(dir, "Start", "*40", "Down", "A", "*40");
            // For place 3 the row is "  4.   Guest\" 400,305", since 200 + 3 * 35 = 305; rank 10
            // has no leading spaces.
            string row = (place == 9 ? "" : "  ") + (place + 1) + ".   Guest\" 400," + (200 + place * 35);
            Assert.Contains(row, run.LastDraws);
            Assert.Contains("text \"" + score + "\" 700," + (200 + place * 35), run.LastDraws);
            // The displaced entry moves down one row, for example 10001 to y 340. At place 9 there
            // is no row below to check.
            if (place < 9)
                Assert.Contains("text \"" + scores[place] + "\" 700," + (200 + (place + 1) * 35), run.LastDraws);
        }

        static IEnumerable<string> RecordScore(GameRun run)
        {
            // Level 1 is hit and level 2 is entered and missed, so the run ends on game over after
            // one scored level.
            foreach (string line in run.ToCountdown())
                yield return line;
            foreach (string line in run.HitTarget())
                yield return line;
            foreach (string line in run.NextCountdown())
                yield return line;
            foreach (string line in run.MissHigh())
                yield return line;
        }

        [Fact]
        public void Trial_EndsAfterLevel3_AndThePurchaseShowsTheSignIn()
        {
            GameRun run = GameRun.Play(GameRun.NewDirectory(), Trial);

            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
        }

        static IEnumerable<string> Trial(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // HitLevels(3) ends on level 3's post-game screen. Start there must play whatittakes
            // and no sending sound.
            foreach (string line in run.HitLevels(3))
                yield return line;
            yield return "Start";
            Assert.Contains("sound whatittakes", run.Screen);
            Assert.DoesNotContain("sound sending", run.Screen);
            yield return "*40";
            Assert.Contains("sprite Sprites\\trial1 0,0", run.LastDraws);
            yield return "Down";
            Assert.Contains("sprite Sprites\\trial2 0,0", run.LastDraws);
            // Up and A on the first trial item print the guide sign-in, and 40 steps later the
            // trial screen shows its first item again. Down and A then lead to the menu the Fact
            // checks.
            yield return "Up";
            yield return "A";
            Assert.Contains("guide sign-in", run.Screen);
            yield return "*40";
            Assert.Contains("sprite Sprites\\trial1 0,0", run.LastDraws);
            yield return "Down";
            yield return "A";
            yield return "*40";
        }

        [Fact]
        public void Win_AfterLevel20BeyondTheTrial_RecordsTheScore()
        {
            GameRun run = GameRun.Play(GameRun.NewDirectory(), Win);

            Assert.Contains("sprite Sprites\\hsbg 0,0", run.LastDraws);
            Assert.Contains("text \"  1.   Guest\" 400,200", run.LastDraws);
        }

        static IEnumerable<string> Win(GameRun run)
        {
            run.EndTrial();
            foreach (string line in run.ToCountdown())
                yield return line;
            // All 20 levels are hit. Start shows the win screen, and a second Start shows the high
            // scores, where Guest's total must head row 1 at y 200.
            foreach (string line in run.HitLevels(20))
                yield return line;
            yield return "Start";
            yield return "*40";
            Assert.Contains("sprite Sprites\\win 0,0", run.LastDraws);
            yield return "Start";
            yield return "*40";
        }

        [Fact]
        public void Crowd_WalksUntilTheDartFlies()
        {
            GameRun.Play(GameRun.NewDirectory(), Crowd);
        }

        static IEnumerable<string> Crowd(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // Screen points are taken before and after 120 steps with no aim input. With 11
            // avatars, integer division gives 11 / 2 = 5, so at least 6 must have moved.
            Dictionary<string, float[]> before = run.Avatars();
            yield return "*120";
            Dictionary<string, float[]> after = run.Avatars();
            int moved = 0;
            foreach (string id in before.Keys)
                if (before[id][0] != after[id][0] || before[id][1] != after[id][1])
                    moved++;
            Assert.True(moved > before.Count / 2);
        }

        [Fact]
        public void Fades_ToBlackAndBack_WithoutReadingInput()
        {
            GameRun.Play(GameRun.NewDirectory(), Fades);
        }

        static IEnumerable<string> Fades(GameRun run)
        {
            yield return "Start";
            yield return "*8";
            Assert.Contains("sprite Sprites\\psbg 0,0", run.LastDraws);
            // Eight steps after Start, the title is drawn under a fade whose printed colour ends
            // in 128; eight steps later, the menu is drawn under one ending in 255.
            Assert.Contains("sprite Common/fade 0,0 0,0,0,128", run.LastDraws);
            yield return "*8";
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
            Assert.Contains("sprite Common/fade 0,0 0,0,0,255", run.LastDraws);
            // A Down press during the fade must play no guncock. After 40 more steps the fade ends
            // in 0 and the menu still shows its first item.
            yield return "Down";
            Assert.DoesNotContain("guncock", run.Screen);
            yield return "*40";
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);
            Assert.Contains("sprite Common/fade 0,0 0,0,0,0", run.LastDraws);
        }

        [Fact]
        public void Start_OnAnyPad_MakesThatPadTheControllingOne()
        {
            // Start on pad 3 takes control: Down on pad 1 leaves the first item selected, while
            // p3:Down moves to the second.
            GameRun run = GameRun.Play(GameRun.NewDirectory(), "p3:Start", "*40", "Down");
            Assert.Contains("sprite Sprites\\MENU1 0,0", run.LastDraws);

            run = GameRun.Play(GameRun.NewDirectory(), "p3:Start", "*40", "p3:Down");
            Assert.Contains("sprite Sprites\\MENU2 0,0", run.LastDraws);
        }

        [Fact]
        public void Aim_StopsAtEachOfTheLevelsLimits()
        {
            GameRun.Play(GameRun.NewDirectory(), Aim);
        }

        static IEnumerable<string> Aim(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // Each push runs for 150 steps, then 30 more. The first stretch must move the target's
            // point past shifts[i] along axes[i] (0 is x, 1 is y), and the second by at most 40
            // px.
            string[] sticks = new string[] { "RightStick=1,0", "RightStick=-1,0", "RightStick=0,1", "RightStick=0,-1" };
            int[] axes = new int[] { 0, 0, 1, 1 };
            // Each push starts where the previous one stopped. Left begins at the right limit and
            // so must cover over 600 px; down begins after up's +250 and must pass -400.
            float[] shifts = new float[] { -300, 600, 250, -400 };
            for (int i = 0; i < 4; i++)
            {
                float start = run.Avatars()[run.TargetId()][axes[i]];
                yield return sticks[i] + " *150";
                float limit = run.Avatars()[run.TargetId()][axes[i]];
                Assert.True(shifts[i] < 0 ? limit - start < shifts[i] : limit - start > shifts[i]);
                yield return sticks[i] + " *30";
                Assert.InRange(run.Avatars()[run.TargetId()][axes[i]] - limit, -40, 40);
            }
        }

        [Fact]
        public void Dart_ASecondPullFiresNothing()
        {
            GameRun.Play(GameRun.NewDirectory(), SecondPull);
        }

        static IEnumerable<string> SecondPull(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // Fires once over the crowd. Sixty steps later a second pull gives no gunshot, and no
            // dart is drawn.
            yield return "RightStick=0,1 *60";
            yield return "RightTrigger";
            Assert.Contains("sound gunshot", run.Screen);
            yield return "*60";
            yield return "RightTrigger";
            Assert.DoesNotContain("sound gunshot", run.Screen);
            Assert.DoesNotContain("model Player/dart", run.LastDraws);
        }

        [Fact]
        public void Countdown_TurnsRedUnder10Seconds_AndRunningOutEndsTheGame()
        {
            string dir = GameRun.NewDirectory();
            GameRun run = GameRun.Play(dir, Countdown);

            Assert.Contains("sound fail", run.Output);
            Assert.True(File.Exists(Path.Combine(dir, "highscores.xml")));
        }

        static IEnumerable<string> Countdown(GameRun run)
        {
            foreach (string line in run.ToCountdown())
                yield return line;
            // The clock shows 00:10:016 without the colour 255,128,128,255. Two steps, 32 ms,
            // later it reads 00:09:984 and that colour appears.
            yield return "*1244";
            Assert.Contains("text \"00:10:016\" 190,", run.LastDraws);
            Assert.DoesNotContain("255,128,128,255", run.LastDraws);
            yield return "*2";
            Assert.Contains("text \"00:09:984\" 190,", run.LastDraws);
            Assert.Contains("255,128,128,255", run.LastDraws);
            // After 660 more steps the game-over screen is drawn, and the Fact then finds
            // highscores.xml in dir, which Play made the working directory.
            yield return "*660";
            Assert.Contains("sprite Sprites\\afailbg3 0,0", run.LastDraws);
        }
    }
}
