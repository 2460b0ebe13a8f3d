/*
 * Implements AdBase by wiring up MoPub. Init builds an SdkConfiguration from AdArgs and
 * initialises the SDK. For each ad type that has IDs, it loads plugins and subscribes that type's
 * AdEventListen methods to the static MoPubManager events. After Init, ad events arrive through
 * those subscriptions; the Load and Show overrides only call AdBase.
 */
using UnityEngine;
namespace jalvoLia
{
    public class HippoSdkIOS:AdBase
    {
        public HippoSdkIOS()
        {
         
        }

        public override void Init(AdArgs args)
        {
            base.Init(args);
            HippoSDKBase.SdkConfiguration sdkConfiguration = new HippoSDKBase.SdkConfiguration
            {
                AppKey = args.Appkey,
                AppSecrect = args.Appsecret,
                UmengAppKey = args.UMKey,

            };
            MoPubAndroid.InitializeSdk(sdkConfiguration);
            // Each type is set up only if its ID array is non-empty, so a type without IDs gets no
            // plugins and no subscriptions.
            InitBanner(args);
            InitInterstitial(args);
            InitVidoe(args);
        }

        private void InitBanner(AdArgs args)
        {
            if (!isEmpty(args.BannerIDs))
            {
                MoPubAndroid.LoadBannerPluginsForAdUnits(args.BannerIDs);
                // The banner load event also carries a height, which is dropped here so the
                // handler fits OnLoad(string).
                MoPubManager.OnAdLoadedEvent += (string id,float height)=>{
                    args.BannerEvent.OnLoad(id);
                }; 
                // Handlers are added with += to static events and never removed, so a second Init
                // would deliver each event twice. The banner lambda cannot be removed later at
                // all.
                MoPubManager.OnAdClickedEvent += args.BannerEvent.OnClick; 
                MoPubManager.OnAdFailedEvent += args.BannerEvent.OnError;
            }
        }

       
        private void InitInterstitial(AdArgs args)
        {

            if (!isEmpty(args.InterstitialIDs))
            {
                MoPubAndroid.LoadInterstitialPluginsForAdUnits(args.InterstitialIDs);
                MoPubManager.OnInterstitialLoadedEvent += args.InterstitialEvent.OnLoad; 
                MoPubManager.OnInterstitialFailedEvent += args.InterstitialEvent.OnError; 
                MoPubManager.OnInterstitialShownEvent += args.InterstitialEvent.OnShow; 
                MoPubManager.OnInterstitialClickedEvent += args.InterstitialEvent.OnClick;

            }
        }

        private void InitVidoe(AdArgs args)
        {
            if (!isEmpty(args.VideoIDs))
            {
                MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(args.VideoIDs);
                MoPubManager.OnRewardedVideoLoadedEvent+=args.VideoEvent.OnLoad; 
                MoPubManager.OnRewardedVideoFailedEvent+=args.VideoEvent.OnError; 
                MoPubManager.OnRewardedVideoShownEvent+=args.VideoEvent.OnShow; 
                MoPubManager.OnRewardedVideoClickedEvent+=args.VideoEvent.OnClick; 
                // The video listener receives load, failure, show, click, reward and close events,
                // while interstitials get no close or reward subscription.
                MoPubManager.OnRewardedVideoReceivedRewardEvent+=args.VideoEvent.OnReward; 
                MoPubManager.OnRewardedVideoClosedEvent+=args.VideoEvent.OnClose;
            }
        }
        private bool isEmpty(string[] arry)
        {
            return arry == null || arry.Length==0;
        }

        public override void SetDebug(bool isDebug) 
        {
             base.SetDebug(isDebug);

        }

        public override void LoadBanner(string id)
        {
            base.LoadBanner(id);
        }

        public override void LoadInterstitial(string id)
        {
            base.LoadInterstitial(id);

        }

        public override void LoadVideo(string id)
        {
            base.LoadVideo(id);
        }

        /// <summary>
        /// No native show request is made here; showing is left to AdBase.
        /// </summary>
        public override void ShowBanner(string id, string scene)
        {
            base.ShowBanner(id,scene);
        }

        public override void ShowInterstitial(string id, string scene)
        {
            base.ShowInterstitial(id,scene);
        }

        public override void ShowVideo(string id, string scene)
        {
            base.ShowVideo(id, scene);
        }
    }
}
