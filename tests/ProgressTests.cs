/*
 * Checks the progression features end to end: each test writes a PlayerPrefs.txt that places the
 * player, runs a typed script through GameProcess.Run, then checks the last screens and the prefs
 * file read back afterwards. WorkDirWith always marks the tutorial done, so the panels open
 * without it in the way. Coin and cost numbers in the asserts follow from the starting coins and
 * the upgrade costs. The last test runs twice in one directory to check what survives a restart.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The upgrade, weapon, coin system, offline earnings, toggle and kept-progress jobs, each run as a new user
    /// would: a working directory whose PlayerPrefs.txt sets where the player stands, typed lines, the screen.
    /// </summary>
    public class ProgressTests
    {
        // A working directory whose PlayerPrefs.txt holds these lines ("kind key value"), tutorial done.
        private static string WorkDirWith(params string[] prefs)
        {
            string dir = GameProcess.NewWorkDir();
            // Every directory starts with TutorialState 3 so no tutorial covers the panels.
            string text = "int\tTutorialState\t3\n";
            foreach (string pref in prefs)
            {
                // Spaces in a pref become the file's tabs: "float CurCoin 30" is written as float,
                // CurCoin and 30 separated by tabs.
                text += pref.Replace(' ', '\t') + "\n";
            }
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), text);
            return dir;
        }

        private static string Prefs(string dir)
        {
            return File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
        }

        [Fact]
        public void MainWeaponUpgradesWithCoinsAndWithAFreeVideo()
        {
            // FreeUpGradeIndex 1 makes the fire-power upgrade free through a video, which is the
            // last tap.
            string dir = WorkDirWith("float CurCoin 30", "int FreeUpGradeIndex 1");
            // Fire rate costs 15 (then 19, more than the 15 left: the second tap spends nothing); fire power is free.
            string output = GameProcess.Run("wait 1; tap TranProperty/BtnProperty0; tap TranMain/BtnProperty0; "
                + "tap TranMain/BtnProperty0; tap TranMain/BtnProperty1; wait 1; show", dir);
            string screen = GameProcess.LastScreen(output);

            Assert.Contains("TranCoin/TxtCoin \"15\"", screen);
            Assert.Contains("TranMain/TxtProperty0 \"Fire Rate(Lv2)\"", screen);
            Assert.Contains("TranMain/BtnProperty0/ImgIcon/TxtCost \"19\"", screen);
            // The free upgrade plays a rewarded video before it applies.
            Assert.Contains("onVideoCompleteRewarded---------YOUR_AD_PLACEMENT_ID", output);
            Assert.Contains("TranMain/TxtProperty1 \"Fire Power(Lv2)\"", screen);
            Assert.Contains("TranMain/BtnProperty1/ImgIcon/TxtCost \"26\"", screen);
            // Stored levels are one below the shown ones: FireSpeedLevel 1 is Fire Rate Lv2.
            Assert.Contains("int\tFireSpeedLevel\t1", Prefs(dir));
            // Taking the free upgrade sets the index to -1, so none is offered any more.
            Assert.Contains("int\tFreeUpGradeIndex\t-1", Prefs(dir));
        }

        [Fact]
        public void SecondaryWeaponUnlocksUpgradesAndOffersTheMaxWeaponTrial()
        {
            // Level 6 (index 5) with a free max-level trial of weapon 2 waiting.
            string dir = WorkDirWith("int CurLevel 5", "float CurCoin 250", "int FirePowerLevel 1",
                "int MaxWeaponState 1", "int TempWeaponID 2");
            // Opening the weapon panel at level index 5 hands over the first weapon, and the two
            // taps upgrade its two properties before the trial pick and the start.
            string output = GameProcess.Run("wait 2; tap TranProperty/BtnProperty1; tap TranWeapon/BtnProperty0; "
                + "tap TranWeapon/BtnProperty1; show; tap UIWeaponItem(Clone)/btnClick#2; show; tap BtnStart; wait 1", dir);
            // The last show follows the trial pick, so cutting the output at its marker leaves the
            // earlier screen last in the prefix.
            int trial = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
            string upgraded = GameProcess.LastScreen(output.Substring(0, trial));
            string maxWeapon = GameProcess.LastScreen(output);

            Assert.Contains("TranProperty/BtnProperty1/ImgIcon0 sprite=weapon_1", upgraded);
            // 250 less the two weapon upgrades leaves 30.
            Assert.Contains("TranCoin/TxtCoin \"30\"", upgraded);
            Assert.Contains("TranWeapon/TxtProperty0 \"Ball Size (Lv2)\"", upgraded);
            Assert.Contains("TranWeapon/TxtProperty1 \"Ball Power (Lv2)\"", upgraded);
            Assert.Contains("ImgMaxWeaponTip/TxtContent \"Free\"", upgraded);
            // During the trial the panel shows weapon 2 at its top level, where the cost reads
            // Max.
            Assert.Contains("TranWeapon/TxtProperty0 \"Laser Width (Lv15)\"", maxWeapon);
            Assert.Contains("TranWeapon/BtnProperty0/ImgIcon/TxtCost \"Max\"", maxWeapon);
            string prefs = Prefs(dir);
            // The saved weapon is still the player's own weapon 0, not the trial one.
            Assert.Contains("int\tWeaponID\t0", prefs);
            Assert.Contains("int\tOpenWeaponCount\t1", prefs);
            // Weapon levels are stored at index 2 × weapon + property, so WeaponLevel_1 is weapon
            // 0's second property.
            Assert.Contains("int\tWeaponLevel_1\t1", prefs);
            // The trial weapon is carried into the level: the state moves from Free to HasBeenFree.
            Assert.Contains("int\tMaxWeaponState\t2", prefs);
        }

        [Fact]
        public void CoinSystemUpgradesWithCoinsAndWithAFreeVideo()
        {
            // FreeUpGradeIndex 5 frees the second coin upgrade, the one tapped last.
            string dir = WorkDirWith("float CurCoin 100", "int FreeUpGradeIndex 5");
            string output = GameProcess.Run("wait 1; tap TranProperty/BtnProperty2; tap TranCoin/BtnProperty0; "
                + "tap TranCoin/BtnProperty1; wait 1; show", dir);
            string screen = GameProcess.LastScreen(output);

            // 100 less the 60 for coin value leaves 40.
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"40\"", screen);
            Assert.Contains("TranCoin/TxtProperty0 \"Coin Value(Lv2)\"", screen);
            Assert.Contains("TranCoin/BtnProperty0/ImgIcon/TxtCost \"96\"", screen);
            Assert.Contains("onVideoCompleteRewarded---------YOUR_AD_PLACEMENT_ID", output);
            Assert.Contains("TranCoin/TxtProperty1 \"Daily Earning(Lv2)\"", screen);
            Assert.Contains("TranCoin/TxtPropertyLevel1 \"15\"", screen);
        }

        [Fact]
        public void OfflineEarningsAreShownAndTripledThroughTheDialog()
        {
            // Away ten minutes: 60 ticks of 10 s at 1 coin each, past ShowOfflineAdsTime.
            long away = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600;
            // The record is Unix seconds kept as a string.
            string dir = WorkDirWith("float CurCoin 5", "string OffLineTimeRecord " + away);
            string output = GameProcess.Run("wait 1; show; tap BtnGet; wait 1; show; tap BtnRight; wait 3; show", dir);
            // Index 0 is the text before the first show, so screens[1] to screens[3] are the three
            // shows in order.
            string[] screens = output.Split("--- screen ---");

            Assert.Contains("ImgOffline/TxtCost \"60\"", screens[1]);
            // The countdown is the hour cap less the ten minutes away, 50:00, or a few seconds
            // less if the clock ticked before the show.
            Assert.Matches("ImgOffline/TxtTime \"(50:00|49:5\\d)\"", screens[1]);
            Assert.Contains("TranGetReward/TxtTitle \"Daily earnings:60\"", screens[2]);
            Assert.Contains("TranGetReward/BtnLeft", screens[2]);
            Assert.Contains("TranGetReward/BtnRight", screens[2]);
            // Taking the tripled reward gives 5 + 3 × 60 = 185, and the offline counter starts
            // again from 0.
            Assert.Contains("TranCoin/TxtCoin \"185\"", screens[3]);
            Assert.Contains("ImgOffline/TxtCost \"0\"", screens[3]);
            Assert.DoesNotContain("DialogView", screens[3]);
        }

        [Fact]
        public void SoundAndVibrationToggleOffAndOn()
        {
            // Each toggle is tapped once to turn it off; then the swapped-in sound button and the
            // same shake button turn them back on.
            string output = GameProcess.Run("wait 1; tap BtnSound; tap BtnShake; show; tap BtnNoSound; tap BtnShake; show",
                WorkDirWith());
            string[] screens = output.Split("--- screen ---");

            Assert.Contains("TranSound/BtnNoSound", screens[1]);
            Assert.DoesNotContain("TranSound/BtnSound", screens[1]);
            // The trailing newline makes volume 0 an exact match, so 0.6 cannot satisfy it.
            Assert.Contains("audio: bgm_1 (loop) volume 0\n", screens[1]);
            Assert.Contains("BtnShake sprite=zhendong-02", screens[1]);
            Assert.Contains("TranSound/BtnSound", screens[2]);
            Assert.DoesNotContain("TranSound/BtnNoSound", screens[2]);
            Assert.Contains("audio: bgm_1 (loop) volume 0.6", screens[2]);
            Assert.Contains("BtnShake sprite=zhendong-01", screens[2]);
        }

        [Fact]
        public void ProgressIsKeptAcrossARestart()
        {
            string dir = WorkDirWith("int CurLevel 5", "float CurCoin 200");
            // The first run upgrades fire rate and the first weapon and turns sound and vibration
            // off; only what the game saves can reach the second run.
            GameProcess.Run("wait 1; tap TranProperty/BtnProperty0; tap TranMain/BtnProperty0; "
                + "tap TranProperty/BtnProperty1; tap TranWeapon/BtnProperty0; tap BtnSound; tap BtnShake", dir);
            // The second run in the same directory only opens the panels to show what was kept.
            string output = GameProcess.Run("wait 1; tap TranProperty/BtnProperty0; show; tap TranProperty/BtnProperty1; show", dir);
            string[] screens = output.Split("--- screen ---");
            string screen = screens[2];

            Assert.Contains("TranMain/TxtProperty0 \"Fire Rate(Lv2)\"", screens[1]);
            // CurLevel 5 shows as level 6, and 200 less the 115 spent in the first run leaves 85.
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"6\"", screen);
            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"85\"", screen);
            Assert.Contains("TranProperty/BtnProperty1/ImgIcon0 sprite=weapon_1", screen);
            Assert.Contains("TranWeapon/TxtProperty0 \"Ball Size (Lv2)\"", screen);
            Assert.Contains("TranSound/BtnNoSound", screen);
            Assert.Contains("audio: bgm_1 (loop) volume 0\n", screen);
            Assert.Contains("BtnShake sprite=zhendong-02", screen);
        }
    }
}
