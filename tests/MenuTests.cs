/*
 * Drives the game end to end through its menus: each test feeds a script of typed commands to a
 * game process, splits the output into `show` blocks and checks panel texts, colours, analytics
 * lines and saved prefs. PlayPassed writes the PlayerPrefs.txt a run starts from and asserts the
 * level was won, and a second run in the same directory checks what was kept. RunWithStatsListener
 * launches the game itself with http_proxy aimed at a loopback listener. Each stats post the game
 * sends is then captured as its path plus the decoded form, and the game is told to quit once the
 * expected last post is in or ten seconds have passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        // Level 1, the finger held in the middle: the venoms follow the engine's seeded random numbers.
        private const string PASS_LEVEL_1 = "wait 2; tap BtnStart; press 360 300; wait 40; release; tap BtnGetReward; wait 2; show";

        [Fact]
        public void TutorialPointsAtTheUpgradePanelThenThePowerUpgradeAndIsKeptFinished()
        {
            string workDir;
            // PASS_LEVEL_1 ends in its own show, so the two tutorial taps add the second and third
            // screens.
            string output = PlayPassed(PASS_LEVEL_1 + "; tap TutorialView(Clone)/BtnProperty0(Clone); wait 1; show; "
                + "tap TutorialView(Clone)/BtnProperty1(Clone); wait 1; show", out workDir);

            // Split leaves the text before the first show at index 0, so screens[1] is right after
            // collecting the reward, screens[2] after the first tutorial tap and screens[3] after
            // the second.
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("TutorialView(Clone)/ImgTip/TxtTip \"The main weapon can be upgraded\"", screens[1]);
            Assert.Contains("TutorialView(Clone)/BtnProperty0(Clone)", screens[1]);
            Assert.Contains("TutorialView(Clone)/ImgTip/TxtTip \"Click here to upgrade your firepower\"", screens[2]);
            Assert.Contains("PropertyView(Clone)/TranMain/TxtProperty1 \"Fire Power(Lv1)\"", screens[2]);
            // The upgrade tapped through the tutorial is logged like any other, at level index 1
            // now that the first level was passed.
            Assert.Contains("Umeng: Event Grownup {lvId=1", output);
            Assert.DoesNotContain("TutorialView(Clone)", screens[3]);
            Assert.Contains("PropertyView(Clone)/TranMain/TxtProperty1 \"Fire Power(Lv2)\"", screens[3]);

            // Same work directory, so this run starts from the prefs the first run saved: the
            // start event carries the returning-player type, not the new-player one the analytics
            // test expects, and the finished tutorial does not come back.
            string again = GameProcess.Run("wait 1; show", workDir);
            Assert.Contains("Umeng: Event GameBaseLoad {type=启动游戏}", again);
            Assert.DoesNotContain("TutorialView(Clone)", GameProcess.LastScreen(again));
        }

        [Fact]
        public void RateDialogShowsAfterAPassOnceTheTutorialIsDoneColoursTheStarsOpensTheStoreAndStaysAway()
        {
            string workDir;
            // TutorialState 3 marks the tutorial done, which lets the rating dialog appear after
            // the pass in place of the upgrade tutorial.
            string output = PlayPassed(PASS_LEVEL_1 + "; tap BtnStar2; show; tap BtnStar4; show; tap BtnConfirm; wait 1; show",
                out workDir, "int\tTutorialState\t3\n");

            string[] screens = output.Split("--- screen ---");
            Assert.Contains("GradeView(Clone)/BtnConfirm [button]", screens[1]);
            // Tapping star 2 gives it the lit colour while star 3 keeps the grey one; tapping star
            // 4 then lights star 4 as well.
            Assert.Contains("BtnStar2 color=RGBA(1.000, 0.922, 0.016, 1.000)", screens[2]);
            Assert.Contains("BtnStar3 color=RGBA(0.859, 0.863, 0.863, 1.000)", screens[2]);
            Assert.Contains("BtnStar4 color=RGBA(1.000, 0.922, 0.016, 1.000)", screens[3]);
            // Confirming with stars picked opens the store page and closes the dialog.
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.zalletor.guncraft", output);
            Assert.DoesNotContain("GradeView(Clone)/", screens[4]);

            // Back on the main screen from the test panel (as from a result, no fail since): kept away now.
            string again = GameProcess.Run("wait 1; tap TestView(Clone)/BtnEnter; tap TranMain/BtnLevel; "
                + "tap TranLevel/BtnEnter; wait 1; show", workDir, "--test");
            Assert.DoesNotContain("GradeView(Clone)/", GameProcess.LastScreen(again));
        }

        [Fact]
        public void TestPanelSetsWeaponLevelsLevelAndGoldAndAnEmptyFieldFailsInParse()
        {
            // Weapon field 1 set to 4 shows as Fire Power Lv5, since panels show the stored level
            // plus one; the last BtnLevel round types nothing into the gold field, so parsing it
            // throws.
            string output = GameProcess.Run("wait 1; tap TestView(Clone)/BtnEnter; tap TranMain/BtnVenomAngle; "
                + "type TranVenomAngle/TranInputField/InputField_0 100; pick DropdownVenom 1; "
                + "type TranVenomAngle/TranInputProperty/InputField_0 5.5; tap TranVenomAngle/BtnEnter; "
                + "tap TranMain/BtnWeapon; type TranWeapon/TranInputField/InputField_1 4; tap TranWeapon/BtnEnter; "
                + "tap PropertyView(Clone)/TranProperty/BtnProperty0; show; "
                + "tap TranMain/BtnLevel; type TranLevel/TranInputField/InputField_0 3; type TranGold/InputField_0 500; "
                + "tap TranLevel/BtnEnter; wait 1; show; "
                + "tap TranMain/BtnLevel; type TranGold/InputField_0 ; tap TranLevel/BtnEnter; wait 1; show", null, "--test");

            string[] screens = output.Split("--- screen ---");
            Assert.Contains("TranMain/TxtProperty1 \"Fire Power(Lv5)\"", screens[1]);
            // Gold typed as 500 shows on the main screen once the level panel is entered, and the
            // typed level 3 shows on the strip.
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"500\"", screens[2]);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"3\"", screens[2]);
            // A tap whose handler throws is reported in the output with a leading !, the exception
            // message included, and the script goes on.
            Assert.Contains("! tap TranLevel/BtnEnter: The input string '' was not in a correct format.", output);
            // The failed parse leaves the coins from the previous entry as they were.
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"500\"", screens[3]);
        }

        [Fact]
        public void AnalyticsEventsAndStatsPostsGoOutWithTheirFields()
        {
            List<string> posts;
            // Posts are expected up to the end of the first battle, so /stageEnd is the one to
            // wait for.
            string output = RunWithStatsListener("wait 1; tap TestView(Clone)/BtnEnter; tap TranMain/BtnLevel; "
                + "type TranGold/InputField_0 500; tap TranLevel/BtnEnter; wait 1; "
                + "tap PropertyView(Clone)/TranProperty/BtnProperty0; tap PropertyView(Clone)/TranMain/BtnProperty1; "
                + "tap BtnStart; press 360 300; wait 30", "--test", "/stageEnd ", out posts);

            Assert.Contains("Umeng: Event GameBaseLoad {type=新手启动游戏}", output);
            // 480 is the 500 typed in less the fire-power upgrade, and lvId=0 is the first level's
            // index before any pass.
            Assert.Contains("Umeng: Event Grownup {lvId=0, failedTimes=0, curGold=480, speedLv=0, fireLv=1", output);
            Assert.Contains("Umeng: Event StartBattle {lvId=0, failedTimes=0, curGold=480", output);
            // Thirty seconds may end the battle either way, so both the success and the fail event
            // are accepted.
            Assert.Matches("Umeng: Event Battle(Suc \\{failedtimes=0|Failed \\{progress=)", output);
            Assert.Contains("Firebase: SessionStart NewGuide=1", output);
            Assert.Contains("Firebase: LevelEnd ", output);
            // Each post reads as its path followed by the decoded form fields, so the checks match
            // on the path prefix and on single key=value pairs.
            Assert.Contains(posts, p => p.StartsWith("/loginStart ") && p.Contains("newGuide=1") && p.Contains("gameName=jalvoLia"));
            Assert.Contains(posts, p => p.StartsWith("/loginEnd ") && p.Contains("loadTime="));
            Assert.Contains(posts, p => p.StartsWith("/upgrade ") && p.Contains("curGold=480") && p.Contains("fireLv=1"));
            Assert.Contains(posts, p => p.StartsWith("/stageStart ") && p.Contains("lvId=0"));
            Assert.Contains(posts, p => p.StartsWith("/stageEnd ") && p.Contains("lvId=0") && p.Contains("status="));
        }

        /// <summary>
        /// Runs the lines for a new player (or one whose PlayerPrefs.txt holds prefs) and checks the level was passed.
        /// </summary>
        private static string PlayPassed(string lines, out string workDir, string prefs = "")
        {
            workDir = GameProcess.NewWorkDir();
            // The file is written before the run so the game starts from exactly these prefs.
            File.WriteAllText(Path.Combine(workDir, "PlayerPrefs.txt"), prefs);
            string output = GameProcess.Run(lines, workDir);
            // Every caller scripts a pass, so a missing success event fails here rather than in
            // later screen checks.
            Assert.Contains("Umeng: Event BattleSuc", output);
            return output;
        }

        /// <summary>
        /// Runs the game with http_proxy pointing at a small listener on 127.0.0.1, waits (up to 10 s) for the
        /// last post expected before quitting, and gives each post as "PATH FORM".
        /// </summary>
        private static string RunWithStatsListener(string lines, string args, string lastPost, out List<string> posts)
        {
            // Port 0 lets the system choose a free port, read back from LocalEndpoint when the
            // proxy variable is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<string>();
            // Accepts connections in the background for the whole run, one post per connection;
            // the list is locked because the test thread polls and copies it meanwhile.
            Task.Run(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        lock (received)
                        {
                            received.Add(ReadPost(client.GetStream()));
                        }
                    }
                }
            });

            // Started directly rather than through GameProcess.Run, so that http_proxy can be set
            // in the child's environment.
            var info = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = GameProcess.NewWorkDir(),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
            info.ArgumentList.Add(args);
            // With this variable set, the game's stats requests are sent to the listener.
            info.Environment["http_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            using (var process = Process.Start(info))
            {
                // Output is drained asynchronously from the start, so the game cannot stall on a
                // full pipe while the test waits for posts.
                var output = process.StandardOutput.ReadToEndAsync();
                // Script commands are separated by "; " and the game reads one per line.
                process.StandardInput.Write(lines.Replace("; ", "\n") + "\n");
                process.StandardInput.Flush();
                // At most 100 polls of 100 ms, which is the 10 s limit; the loop ends early once a
                // post starting with lastPost has arrived.
                for (int i = 0; i < 100 && !Received(received, lastPost); i++)
                {
                    Thread.Sleep(100);
                }
                // Sending quit and then closing input ends the game; the listener stops only after
                // the game exits, so a late post is not cut off.
                process.StandardInput.Write("quit\n");
                process.StandardInput.Close();
                process.WaitForExit();
                listener.Stop();
                lock (received)
                {
                    posts = new List<string>(received);
                }
                return output.Result;
            }
        }

        private static bool Received(List<string> received, string post)
        {
            lock (received)
            {
                return received.Exists(p => p.StartsWith(post));
            }
        }

        private static string ReadPost(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.UTF8);
            string path = new Uri(reader.ReadLine().Split(' ')[1]).AbsolutePath;
            int length = 0;
            string header;
            // Headers run until the blank line; only Content-Length is used, and without it the
            // body is read as zero characters.
            while (!string.IsNullOrEmpty(header = reader.ReadLine()))
            {
                if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    // "Content-Length:" is 15 characters, so Substring(15) leaves just the number.
                    length = int.Parse(header.Substring(15).Trim());
                }
            }
            var body = new char[length];
            // Read can return fewer characters than asked, so it loops until the whole body is in.
            for (int read = 0; read < length; )
            {
                read += reader.Read(body, read, length - read);
            }
            // Each post gets a short 200 with Connection: close so the game's request completes.
            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
            stream.Write(answer, 0, answer.Length);
            // The form body is URL-decoded, so a post comes back as, for example, "/upgrade
            // ...curGold=480...".
            return path + " " + WebUtility.UrlDecode(new string(body));
        }
    }
}
