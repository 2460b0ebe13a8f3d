/*
 * Starts the built game in a fresh working directory, waits two seconds and prints the screen. It
 * checks the last screen block for the main view's coin text, offline reward button, upgrade tabs,
 * first level label and looping music, and the whole output for the analytics event and the
 * rewarded-ad load.
 */
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void LaunchShowsTheMainScreenPlaysMusicAndLoadsAds()
        {
            string output = GameProcess.Run("wait 2; show");
            string screen = GameProcess.LastScreen(output);

            Assert.Contains("MainView(Clone)/TranCoin/TxtCoin \"0\"", screen);
            Assert.Contains("MainView(Clone)/TranOffline/ImgOffline/BtnGet [button]", screen);
            // The upgrade tabs, with no panel open until one is tapped, and no boss tips.
            Assert.Contains("PropertyView(Clone)/TranProperty/BtnProperty0 sprite=zhuanniu1 [button]", screen);
            Assert.DoesNotContain("PropertyView(Clone)/TranMain", screen);
            Assert.DoesNotContain("BossTips/", screen);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"1\"", screen);
            Assert.Contains("audio: bgm_1 (loop)", screen);
            Assert.Contains("Umeng: Event GameBaseLoad", output);
            Assert.Contains("onAdLoadSucceed---------REWARD_VIDEO_PLACEMENT_ID", output);
            // Checked over the whole output, error stream included.
            Assert.DoesNotContain("Exception", output);
        }
    }
}
