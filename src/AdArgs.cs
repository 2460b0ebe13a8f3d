/*
 * Plain data for the ad back end's Init: the app keys, the ids of each ad kind, and one event
 * listener for each kind.
 */
namespace jalvoLia
{
    /// <summary>
    /// 初始化广告SDK的参数
    /// </summary>
    public class AdArgs
    {
        public string Appkey;
        public string Appsecret;
        public string UMKey;
        public string[] BannerIDs;
        public string[] InterstitialIDs;
        public string[] VideoIDs;
        public AdEventListen BannerEvent;
        public AdEventListen InterstitialEvent;
        public AdEventListen VideoEvent;
    }
}
