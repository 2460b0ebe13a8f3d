/*
 * Static facade over the Hippo SDK's simplified Java class, where placements are addressed by id
 * strings instead of per-ad wrapper objects. init starts the SDK and reports its result through a
 * HippoSDKInitListenerProxy. registCallBack copies the static callback_ delegates into one
 * SimpletonListenerProxy that receives events for every ad type. The initX methods bind arrays of
 * placement ids, and the show and hide calls are posted to the Android UI thread with a scene
 * name. A type's init and its show calls must use the same placement id. IsLoadedAd queries the
 * Java side synchronously.
 */
using System;
using System.Threading;
using UnityEngine;

public class Simpleton {
    static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    static AndroidJavaClass simpleton = new AndroidJavaClass("com.jaguar.ads.simple.Simpleton");
    /// <summary>
    /// Scene name supplied by the obsolete one-argument show overloads.
    /// </summary>
    static string HippoDefaultScence = "hippo_default";

    /**
    * Hippo SDK初始化回调
    * */
    public class HippoSDKInitListenerProxy : AndroidJavaProxy {
        /**
         * 初始化成功
         * */
        public HippoSDKInitSucess initSucess;
        /**
     * 初始化失败
     * @param message 失败信息
     * */
        public HippoSDKInitError initError;

        /// <summary>
        /// Implements the Java init listener; Java calls onInitSuccess or onInitFailed by name, and
        /// each forwards only if its delegate is set.
        /// </summary>
        public HippoSDKInitListenerProxy() : base("com.jaguar.ads.HippoSDKInitListener") {
        }

        public void onInitSuccess() {
            if (this.initSucess != null) {
                this.initSucess();
            }
        }


        public void onInitFailed(string message) {
            if (this.initError != null) {
                this.initError(message);
            }
        }
    }

    public delegate void HippoSDKInitSucess();

    public delegate void HippoSDKInitError(string errorMessage);

    /// <summary>
    /// One listener serves all ad types; adType and the placement id tell the caller which ad an
    /// event belongs to.
    /// </summary>
    public class SimpletonListenerProxy : AndroidJavaProxy {
        public HippoAdLoaded adLoaded;
        public HippoRewarded rewarded;
        public HippoAdError adError;
        public HippoAdShown adShown;
        public HippoAdClicked adClicked;
        public HippoAdClosed adClosed;

        public SimpletonListenerProxy() : base("com.jaguar.ads.simple.SimpletonListener") {
        }
        /// <summary>
        /// 广告加载成功的回调
        /// </summary>
        /// <param name="adType">广告类型 "banner"、"interstitial"、"video"</param>
        public void onAdLoadSucceed (string adType, string hippoPlacementId) {

            // The log line and the delegate call are both skipped when no delegate is set, so an
            // unhandled event leaves no trace in the Android log.
            if (this.adLoaded != null) {
                AndroidLogE("-------unity回调onAdLoadSucceed---------" + hippoPlacementId);
                this.adLoaded(adType, hippoPlacementId);
            }
        }
        /// <summary>
        /// 广告展示成功的回调
        /// </summary>
        /// <param name="adType">广告类型 "banner"、"interstitial"、"video"</param>
        public void onAdShown (string adType, string hippoPlacementId) {
            if (this.adShown != null) {
                AndroidLogE("-------unity回调onAdShown---------" + hippoPlacementId);
                this.adShown(adType, hippoPlacementId);
            }
        }
        /// <summary>
        /// 广告点击的回调
        /// </summary>
        /// <param name="adType">广告类型 "banner"、"interstitial"、"video"</param>
        public void onAdClicked (string adType, string hippoPlacementId) {
            if (this.adClicked != null) {
                AndroidLogE("-------unity回调adClicked---------" + hippoPlacementId);
                this.adClicked(adType, hippoPlacementId);
            }
        }
        /// <summary>
        /// 激励视频发放奖励的回调
        /// </summary>
        public void onVideoCompleteRewarded (string hippoPlacementId) {
            // Rewards carry only the placement id, with no adType argument.
            if (this.rewarded != null) {
                AndroidLogE("-------unity回调onVideoCompleteRewarded---------" + hippoPlacementId);
                this.rewarded(hippoPlacementId);
            }
        }
        
        /// <summary>
        /// 广告加载失败的回调
        /// </summary>
        /// <param name="adType">广告类型 "banner"、"interstitial"、"video"</param>
        /// <param name="errorMessage">错误码及信息</param>
        public void onAdLoadError(string adType, string errorMessage) {
            if (this.adError != null) {
                // The second argument here is an error message rather than a placement id, so the
                // log shows the ad type and the error.
                AndroidLogE("-------unity回调onAdLoadError---------" + adType + "---errorMessage：" + errorMessage);
                this.adError(adType, errorMessage);
            }
        }

        /// <summary>
        /// 广告关闭的回调
        /// </summary>
        /// <param name="adType">广告类型 "banner"、"interstitial"、"video"</param>
        public void onAdClosed (string adType, string hippoPlacementId) {
            if (this.adClosed != null) {
                AndroidLogE("-------unity回调onAdClosed---------" + adType + "---" + hippoPlacementId);
                this.adClosed (adType, hippoPlacementId);
            }
        }
    }
    public delegate void HippoAdClicked(string adType, string hippoPlacementId);
    public delegate void HippoAdClosed(string adType, string hippoPlacementId);
    public delegate void HippoAdError(string adType, string errorMessage);
    public delegate void HippoAdLoaded(string adType, string hippoPlacementId);
    public delegate void HippoAdShown(string adType, string hippoPlacementId);
    public delegate void HippoRewarded(string hippoPlacementId);


    /// <summary>
    /// These statics are read only when registCallBack runs; set them first, because later
    /// assignments do not reach the proxy already handed to Java.
    /// </summary>
    public static HippoAdLoaded callback_adload;
    public static HippoRewarded callback_reward;
    public static HippoAdShown callback_shown;
    public static HippoAdClicked callback_clicked;
    public static HippoAdError callback_error;
    public static HippoAdClosed callback_closed;

    /// <summary>
    /// 初始化SDK，多个widget入口调用一定要注意只能在第一个widget中调用，其他入口可以调用，但不会生效。
    /// widget里面的SDK子账号配置以设备分流之后体现出来
    /// </summary>
    public static void init(string appkey, string appsecret, HippoSDKInitListenerProxy initListener) {
        // Passes the Unity activity, key and secret to the Java init on the calling thread;
        // success or failure is reported through initListener.
        simpleton.CallStatic("init", currentActivity, appkey, appsecret, initListener);
    }

    public static void AndroidLogE(string message) {
        // Forwards the message to the Java static hippoSDKELog; every SimpletonListenerProxy
        // callback logs through here.
        simpleton.CallStatic("hippoSDKELog", message); 

    }

    //注册回调
    public static void registCallBack() {
        // Each call builds a fresh proxy from the current static delegate values and passes it to
        // setSimpletonListener.
        SimpletonListenerProxy calback = new SimpletonListenerProxy();
        calback.adLoaded = callback_adload;
        calback.rewarded = callback_reward;
        // 广告报错回调的执行函数。
        calback.adError = callback_error;
        calback.adClosed = callback_closed;
        calback.adShown = callback_shown;
        calback.adClicked = callback_clicked;
        AndroidLogE("-------unity回调registCallBack---------");
        simpleton.CallStatic("setSimpletonListener", calback);

    }


    
    /// <summary>
    /// 如果想要日志看到广告加载情况，需要开启log
    /// </summary>
    public static void logMode()
    {
        AndroidJavaClass Console = new AndroidJavaClass("com.jaguar.debug.Console");
        // Sets the same Java flag as HippoSdk.debugMode; it is only ever set to true here.
        Console.SetStatic("LOG_FLAG", true);
    }

    /// <summary>
    /// 根据hippoPlacementId初始化BannerAd （需要和showBannerAd的hippoPlacementId保持一致）
    /// </summary>
    public static void initBannerAd(String[] ids) {
        // A null array is ignored and an empty one makes no calls. Each id, for example
        // {"b1","b2"}, produces one Java initBannerAd call, made on the calling thread rather than
        // the UI thread.
        if (ids != null) {
            for (int i = 0; i < ids.Length; i++) {
                simpleton.CallStatic("initBannerAd", ids[i]);
            }
        }
    }

    /// <summary>
    /// 根据hippoPlacementId初始化初始化插屏广告绑定（需要和showInterstitialAd的hippoPlacementId保持一致）
    /// </summary>
    public static void initInterstitialAd(String[] ids) {
        if (ids != null) {
            for (int i = 0; i < ids.Length; i++) {
                // Same per-id loop as initBannerAd, calling the Java initInterstitialAd.
                simpleton.CallStatic("initInterstitialAd", ids[i]);
            }
        }
    }

    /// <summary>
    /// 根据hippoPlacementId初始化激励视频广告绑定（需要和showVideoAd的hippoPlacementId保持一致）
    /// </summary>
    public static void initRewardedVideoAd(String[] ids) {
        if (ids != null) {
            for (int i = 0; i < ids.Length; i++) {
                // Same per-id loop, calling the Java initRewardedVideoAd for each id.
                simpleton.CallStatic("initRewardedVideoAd", ids[i]);
            }
        }
    }

    /**
     * 根据hippoPlacementId初始化初始化悬浮插屏广告绑定 （需要和showFloatVideoAd的hippoPlacementId保持一致）
     * */

    public static void initFloatVideoAd(String[] ids) {
        if (ids != null) {
            for (int i = 0; i < ids.Length; i++) {
                // Same per-id loop, calling the Java initFloatVideoAd for each id.
                simpleton.CallStatic("initFloatVideoAd", ids[i]);
            }
        }
    }


    /// <summary>
    /// 根据hippoPlacementId显示BannerAd （需要和initBannerAd的hippoPlacementId保持一致）
    /// </summary>
    [Obsolete("This function is obsolete")]
    public static void showBannerAd(string hippoPlacementId) {
        // Delegates to the two-argument overload with the scene "hippo_default".
        showBannerAd(hippoPlacementId, HippoDefaultScence);
    }

    public static void showBannerAd(string hippoPlacementId, string scence) {
        // Posted to the UI thread, so this returns before Java shows anything, and any result
        // comes back through the listener.
        RunOnUIThread(new AndroidJavaRunnable(() => {
            simpleton.CallStatic("showBannerAd", hippoPlacementId, scence);
        }));
    }

    public static void hideBannerAd(string hippoPlacementId) {
        RunOnUIThread(new AndroidJavaRunnable(() => {
            // Hiding takes only the placement id; no scene is passed.
            simpleton.CallStatic("hideBannerAd", hippoPlacementId);
        }));
    }

    /// <summary>
    /// 根据hippoPlacementId显示插屏广告（需要和initInterstitialAd的hippoPlacementId保持一致）
    /// </summary>
    [Obsolete("This function is obsolete")]
    public static void showInterstitialAd(string hippoPlacementId) {
        // Falls back to the default scene, just as the banner overload does.
        showInterstitialAd(hippoPlacementId, HippoDefaultScence);
    }

    public static void showInterstitialAd(string hippoPlacementId, string scence) {
        RunOnUIThread(new AndroidJavaRunnable(() => {
            simpleton.CallStatic("showInterstitialAd", hippoPlacementId, scence);
        }));
    }

    /// <summary>
    /// 根据hippoPlacementId显示视频广告（需要和initRewardedVideoAd的hippoPlacementId保持一致）
    /// </summary>
    [Obsolete("This function is obsolete")]
    public static void showVideoAd(string hippoPlacementId) {
        // Falls back to the default scene "hippo_default".
        showVideoAd(hippoPlacementId, HippoDefaultScence);
    }

    public static void showVideoAd(string hippoPlacementId, string scence) {
        RunOnUIThread(new AndroidJavaRunnable(() => {
            simpleton.CallStatic("showVideoAd", hippoPlacementId, scence);
        }));
    }


    /**
     * 根据hippoPlacementId显示悬浮插屏广告 （需要和initFloatVideoAd的hippoPlacementId保持一致）
     * */
    public static void showFloatVideoAd(string hippoPlacementId, string scence) {
        RunOnUIThread(new AndroidJavaRunnable(() => {
            // Float video has no one-argument overload, so the caller must always pass a scene.
            simpleton.CallStatic("showFloatVideoAd", hippoPlacementId, scence);
        }));
    }

    public static void hideFloatVideoAd(string hippoPlacementId) {
        RunOnUIThread(new AndroidJavaRunnable(() => {
            simpleton.CallStatic("hideFloatVideoAd", hippoPlacementId);
        }));
    }

    /// <summary>
    /// run on UI thread
    /// </summary>
    static void RunOnUIThread(AndroidJavaRunnable r) {
        // Runs the runnable through the activity's runOnUiThread; every show and hide method goes
        // through here, while init, the initX methods and IsLoadedAd stay on the calling thread.
        currentActivity.Call("runOnUiThread", r);
    }

    /// <summary>
    /// 返回当前广告是否已加载
    /// </summary>
    public static bool IsLoadedAd(string hippoPlacementId) {
        // Called directly on the calling thread, so Java's answer comes back at once, unlike the
        // posted show calls.
        return simpleton.CallStatic<bool>("isLoaded", hippoPlacementId);
    }


    public static string CurrentThread() {
        // Returns the managed id of the calling thread as text; for example, id 1 becomes "1".
        return Thread.CurrentThread.ManagedThreadId.ToString();
    }
}
