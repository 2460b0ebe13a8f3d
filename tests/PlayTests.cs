using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The play, pass, fail and triple-coins jobs, each run as a new user would: typed lines, the screen, the log and
    /// the kept PlayerPrefs. A held finger at the bottom fires; sweeping the ship along the top steers it into the
    /// venoms as they come in.
    /// </summary>
    public class PlayTests
    {
        // A working directory whose PlayerPrefs.txt holds these lines ("kind key value"), tutorial done, no rating.
        private static string WorkDirWith(params string[] prefs)
        {
            var text = new StringBuilder("int\tTutorialState\t3\nint\tGradeState\t1\n");
            foreach (string pref in prefs)
            {
                // Spaces become the file's tabs, so a value given here can't hold a space.
                text.Append(pref.Replace(' ', '\t')).Append('\n');
            }
            string dir = GameProcess.NewWorkDir();
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), text.ToString());
            return dir;
        }

        private static string Prefs(string dir)
        {
            return File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
        }

        // Every `show` block of an output, in order.
        private static List<string> Screens(string output)
        {
            var screens = new List<string>();
            // Singleline lets "." span lines; the lazy match stops each block at its own end
            // marker, and group 1 leaves both markers out.
            foreach (Match m in Regex.Matches(output, "--- screen ---(.*?)--- end ---", RegexOptions.Singleline))
            {
                screens.Add(m.Groups[1].Value);
            }
            return screens;
        }

        private static int Number(string screen, string pattern)
        {
            Match m = Regex.Match(screen, pattern);
            // A missing pattern fails with the whole screen in the message instead of a parse
            // error.
            Assert.True(m.Success, pattern + " not on the screen:\n" + screen);
            return int.Parse(m.Groups[1].Value);
        }

        // The finger moves the ship to the top (or the height given), then sweeps it left and right there for that
        // many seconds.
        private static string Sweep(int seconds, int y = 1200)
        {
            var lines = new StringBuilder("press 360 300; move 360 " + y);
            // seconds * 60 move lines follow the first two.
            for (int i = 0; i < seconds * 60; i++)
            {
                int step = i % 24;
                // The x walks 120, 160 … 560 over steps 0 to 11, then 560 back to 120 over steps
                // 12 to 23, so one sweep is 24 moves.
                lines.Append("; move ").Append(120 + 40 * (step < 12 ? step : 23 - step)).Append(" " + y);
            }
            return lines.ToString();
        }

        // Level 1 with a fast gun (a strong one brings few coins), the finger held until the pass screen is up.
        private const string PassLevelOne = "wait 2; tap BtnStart; press 360 300; wait 30; show";

        [Fact]
        public void PlayingABossLevelShootsVenomsApartForCoinsAndShowsTheBossTips()
        {
            // CurLevel is an index: 4 plays level 5, a boss level; the strong gun clears venoms
            // fast.
            string dir = WorkDirWith("int CurLevel 4", "int FirePowerLevel 12", "int FireSpeedLevel 12");
            string output = GameProcess.Run("wait 2; tap BtnStart; press 360 300; wait 12; show", dir);
            string screen = GameProcess.LastScreen(output);

            Assert.Contains("Umeng: StartLevel 5", output);
            // A residue under 95% shows the venoms were being shot apart.
            Assert.InRange(Number(screen, "TxtProgress \"RESIDUE: (\\d+)%\""), 0, 95);
            Assert.InRange(Number(screen, "BattleView\\(Clone\\)/TranProgress/TxtCurCoin \"(\\d+)\""), 1, 10000);
            Assert.Contains("audio: hit", screen);
            Assert.Contains("audio: bd2", screen);
            Assert.Contains("audio: bd1", screen);
            Assert.Contains("audio: boss", screen);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void PassingStoresTheNextLevelAndCollectingKeepsTheCoinsWon()
        {
            string dir = WorkDirWith("int FireSpeedLevel 39");
            string output = GameProcess.Run(PassLevelOne + "; tap BtnGetReward; wait 3; show", dir);
            List<string> screens = Screens(output);
            int won = Number(screens[0], "BtnGetReward/TxtContent \"(\\d+)\"");

            Assert.Contains("Umeng: FinishLevel 1", output);
            Assert.InRange(won, 1, 10000);
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"" + won + "\"", screens[1]);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"2\"", screens[1]);
            // CurLevel 1 is the index of level 2, the one now shown.
            Assert.Contains("int\tCurLevel\t1\n", Prefs(dir));
            // Coins are kept as a float; a whole number prints with no decimals.
            Assert.Contains("float\tCurCoin\t" + won + "\n", Prefs(dir));
        }

        [Fact]
        public void TheLastLevelSetsUpTheMainScreenWithNoBossMarkPastTheTableAndPlays()
        {
            // CurLevel stays at 19 after the last level; the strip shows 19 to 22, and only 20 is in the table
            string dir = WorkDirWith("int CurLevel 19", "int WeaponID 0", "int OpenWeaponCount 1");
            string output = GameProcess.Run("wait 2; show; tap BtnStart; press 360 300; wait 4; show", dir);
            string screen = Screens(output)[0];

            Assert.Contains("TranLevel/ImgLevel1/Tou", screen);
            Assert.DoesNotContain("ImgLevel2/Tou", screen);
            Assert.DoesNotContain("BtnNoSound", screen);
            Assert.Contains("TxtProgress \"RESIDUE: 100%\"", screen);
            Assert.Contains("audio: bgm_1", screen);
            Assert.Contains("Umeng: StartLevel 20", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void FailingOffersOneContinueThatGoesOnAndTheNextFailEndsTheLevel()
        {
            string dir = WorkDirWith();
            // Sweeping along the top steers the ship into the venoms, so each sweep ends in a
            // fail.
            string output = GameProcess.Run("wait 2; tap BtnStart; " + Sweep(4) + "; wait 1; show; "
                + "tap BtnContinue; wait 1; show; " + Sweep(8) + "; wait 2; show; tap BtnGetReward; wait 3; show", dir);
            List<string> screens = Screens(output);

            // A venom reached the ship: the continue offer counts down.
            Assert.Contains("Umeng: FailLevel 1", output);
            Assert.InRange(Number(screens[0], "TranContinue/BtnContinue/TxtTime \"(\\d+)\""), 6, 9);
            // Continue: the rewarded video plays and the same level goes on.
            Assert.Contains("onVideoCompleteRewarded---------REWARD_VIDEO_PLACEMENT_ID", output);
            Assert.Contains("Umeng: Event BattleRetry {lvId=0", output);
            Assert.DoesNotContain("ResultView", screens[1]);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"1\"", screens[1]);
            // The second fail in the level offers no continue: the result, then the main screen, the fails counted.
            Assert.DoesNotContain("BtnContinue", screens[2]);
            Assert.Contains("ResultView(Clone)/TranPass/BtnGetReward", screens[2]);
            Assert.Contains("MainView(Clone)/BtnStart", screens[3]);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"1\"", screens[3]);
            // Both fails are counted, and CurLevel is never raised to 1.
            Assert.Contains("int\tFailCount\t2\n", Prefs(dir));
            Assert.DoesNotContain("int\tCurLevel\t1", Prefs(dir));
        }

        [Fact]
        public void EachSecondaryWeaponHurtsTheVenomsMoreAtAHigherLevel()
        {
            // Ball, FireBall, Laser, Rocket (its explosion lives one frame) and Thunder (fired by its animation's event).
            for (int weapon = 0; weapon < 5; weapon++)
            {
                var residue = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    // Weapon w has two upgrade levels, WeaponLevel_2w and WeaponLevel_2w+1: weapon
                    // 3 uses WeaponLevel_6 and WeaponLevel_7. Both are 0 on the first run and 10
                    // on the second.
                    string dir = WorkDirWith("int CurLevel 2", "int WeaponID " + weapon,
                        "int WeaponLevel_" + 2 * weapon + " " + 10 * i, "int WeaponLevel_" + (2 * weapon + 1) + " " + 10 * i);
                    string output = GameProcess.Run("wait 2; tap BtnStart; press 360 300; wait 16; show", dir);
                    residue[i] = Number(GameProcess.LastScreen(output), "TxtProgress \"RESIDUE: (\\d+)%\"");
                    Assert.DoesNotContain("Exception", output);
                }
                // Less residue left at level 10 means more damage over the same 16 s.
                Assert.True(residue[1] < residue[0], "weapon " + weapon + ": RESIDUE " + residue[0] + "% at level 0, " + residue[1] + "% at level 10");
            }
        }

        [Fact]
        public void APickedUpItemShowsItsIconUntilItsTimeRunsOut()
        {
            // with the trial Ball on level 9 the ship, swept along the bottom, picks up timed items after ten seconds
            string dir = WorkDirWith("int CurCoin 3000", "int CurLevel 8", "int FireSpeedLevel 5", "int FirePowerLevel 5",
                "int OpenWeaponCount 2", "int WeaponID 1", "int PreWeaponID 1", "int TempWeaponID 0", "int MaxWeaponState 1");
            string output = GameProcess.Run("wait 2; tap PropertyView(Clone)/TranProperty/BtnProperty1; wait 1; "
                + "tap UIWeaponItem(Clone)/btnClick#0; wait 1; tap PropertyView(Clone)/TranProperty/BtnProperty1; "
                + "tap BtnStart; " + Sweep(12, 300) + "; show; wait 7; show", dir);
            List<string> screens = Screens(output);

            Assert.Contains("TranItemIcon/ItemIcon(Clone)/CountDown", screens[0]);
            Assert.DoesNotContain("TranItemIcon/ItemIcon(Clone)", screens[1]);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheVideoOnThePassScreenAddsThreeTimesTheCoinsWon()
        {
            string dir = WorkDirWith("float CurCoin 100", "int FireSpeedLevel 39");
            string output = GameProcess.Run(PassLevelOne + "; tap BtnGetAdReward; wait 3; show", dir);
            List<string> screens = Screens(output);
            int won = Number(screens[0], "BtnGetReward/TxtContent \"(\\d+)\"");

            // Before collecting, the ad button already shows three times the plain reward.
            Assert.Contains("BtnGetAdReward/TxtContent \"" + 3 * won + "\"", screens[0]);
            Assert.Contains("onVideoCompleteRewarded---------REWARD_VIDEO_PLACEMENT_ID", output);
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"" + (100 + 3 * won) + "\"", screens[1]);
            // Starting from 100: a win of 20 would keep 160.
            Assert.Contains("float\tCurCoin\t" + (100 + 3 * won) + "\n", Prefs(dir));
        }
    }
}
