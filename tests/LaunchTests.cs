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
            Assert.Contains("PropertyView(Clone)/TranMain/TxtProperty1 \"Fire Power(Lv1)\"", screen);
            Assert.Contains("TranLevel/ImgLevel1/TxtLevel \"1\"", screen);
            Assert.Contains("audio: bgm_1 (loop)", screen);
            Assert.Contains("Umeng: Event GameBaseLoad", output);
            Assert.Contains("onAdLoadSucceed---------REWARD_VIDEO_PLACEMENT_ID", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
