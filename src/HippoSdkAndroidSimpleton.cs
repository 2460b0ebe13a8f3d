/*
 * Connects the AdBase interface to the Simpleton ad plugin on Android. Init keeps the three
 * AdEventListen objects from AdArgs and starts the plugin with the app key and secret. It then
 * installs this object's methods as the plugin's static callbacks and initialises each ad type
 * that has IDs. The plugin reports loads, rewards, errors and closes through those callbacks, and
 * each callback picks a listener by the ad type string. Load calls only reach AdBase, while Show
 * calls also ask the plugin to show the ad.
 */
using UnityEngine;

namespace jalvoLia
{
    public class HippoSdkAndroidSimpleton:AdBase
    {
        /// <summary>
        /// Ad type strings the plugin sends for interstitials and rewarded video; any other value
        /// is treated as a banner.
        /// </summary>
        const string INTER = "interest";
        const string VIDEO = "reward";
        private AdEventListen _bannerEvent;
        private AdEventListen _interEvent;
        private AdEventListen _videoEvent;

        public HippoSdkAndroidSimpleton():base()
        {

        }
        public override void Init(AdArgs args)
        {
            base.Init(args);
           
            _bannerEvent = args.BannerEvent;
            _interEvent = args.InterstitialEvent;
            _videoEvent = args.VideoEvent;

            // Plugin start-up success and failure are only written to the Android log through
            // AndroidLogE.
            Simpleton.HippoSDKInitListenerProxy initListenerProxy = new Simpleton.HippoSDKInitListenerProxy();

            initListenerProxy.initSucess = HippoSDKInitSucess;

            initListenerProxy.initError = HippoSDKInitError;

            Simpleton.init(args.Appkey, args.Appsecret, initListenerProxy);
            // All four callbacks are assigned before registCallBack and before any ad unit is
            // initialised, so they are set when the plugin is told to register them.
            Simpleton.callback_adload = OnLoaded;

            Simpleton.callback_reward = OnRewarded;

            Simpleton.callback_error = OnError;

            Simpleton.callback_closed = OnClosed;

            Simpleton.registCallBack();
            // An ad type whose ID array is null or empty is not initialised at all.
            if (!isEmpty(args.BannerIDs))
                Simpleton.initBannerAd(args.BannerIDs);
            if (!isEmpty(args.InterstitialIDs))
                Simpleton.initInterstitialAd(args.InterstitialIDs);
            if (!isEmpty(args.VideoIDs))
                Simpleton.initRewardedVideoAd(args.VideoIDs);
        }

        public override void SetDebug(bool isDebug)
        {
            base.SetDebug(isDebug);
            // logMode runs only when _isDebug is true after the base call. Passing false does not
            // turn plugin logging off here.
            if (_isDebug)
                Simpleton.logMode();
        }

        /// <summary>
        /// Loading is left to AdBase; the plugin gets no load request here.
        /// </summary>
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

        public override void ShowBanner(string id, string scene)
        {
            base.ShowBanner(id, scene);
            Simpleton.showBannerAd(id, scene);
        }

        public override void ShowInterstitial(string id, string scene)
        {
            base.ShowInterstitial(id, scene);
            Simpleton.showInterstitialAd(id, scene);
        }

        public override void ShowVideo(string id, string scene)
        {
            base.ShowVideo(id, scene);
            Simpleton.showVideoAd(id, scene);
        }

        public void HippoSDKInitSucess()
        {
            Simpleton.AndroidLogE("HippoSDK初始化成功-----HippoSDKInitSucess");
        }

        public void HippoSDKInitError(string errorMessage)
        {
            Simpleton.AndroidLogE("HippoSDK初始化失败-----errorMessage=" + errorMessage);
        }

        public void OnLoaded(string adType, string hippoPlacementId)
        {
            if (_isDebug)
            {
                Simpleton.AndroidLogE("-------unity回调adloaded---------" + adType + "---" + hippoPlacementId);
                Debug.Log("hippo_sdk : adloaded|" + adType + "|" + hippoPlacementId);
            }
            // E.g. adType "interest" goes to the interstitial listener, "reward" goes to video,
            // and any other type goes to banner.
            switch (adType)
            {
                case INTER:
                    _interEvent.OnLoad(hippoPlacementId);
                    break;
                case VIDEO:
                    _videoEvent.OnLoad(hippoPlacementId);
                    break;
                default: 
                    _bannerEvent.OnLoad(hippoPlacementId); 
                    break;
            }

        }

        public void OnRewarded(string hippoPlacementId)
        { 
            if (_isDebug)
            {
                Simpleton.AndroidLogE("-------unity回调adRewarded---------" + hippoPlacementId);
                Debug.Log("hippo_sdk : adRewarded|" + hippoPlacementId);
            }
            // Every reward goes to the video listener with a fixed "video" label and 0, whatever
            // the plugin reports.
            _videoEvent.OnReward(hippoPlacementId,"video",0);
        }

        public void OnError(string adType, string errorMessage)
        {
             if (_isDebug)
            {
                Simpleton.AndroidLogE("-------unity回调adError---------adType==" + adType + "---" + errorMessage);
                Debug.Log("hippo_sdk : adRewarded|" + errorMessage);
            }

            switch (adType)
            {
                case INTER:
                    // The error message is passed as both arguments of OnError.
                    _interEvent.OnError(errorMessage, errorMessage);
                    break;
                case VIDEO:
                     _videoEvent.OnError(errorMessage, errorMessage);
                    break;
                default:
                     _bannerEvent.OnError(errorMessage, errorMessage);
                    break;
            }
        }

        public void OnClosed(string adType, string hippoPlacementId)
        {
            if (_isDebug)
            {
                Simpleton.AndroidLogE("-------unity回调adClosed------adType==" + adType + "---" + hippoPlacementId);
                Debug.Log("hippo_sdk : adRewarded|" + hippoPlacementId);
            }
            switch (adType)
            {
                case INTER:
                    _interEvent.OnClose(hippoPlacementId);
                    break;
                case VIDEO:
                    _videoEvent.OnClose(hippoPlacementId);
                    break;
                default:
                     _bannerEvent.OnClose(hippoPlacementId);
                    break;
            }
        }
      
         /// <summary>
         /// Null and zero-length arrays both count as empty.
         /// </summary>
         private bool isEmpty(string[] arry)
        {
            return arry == null || arry.Length==0;
        }

    }
}
