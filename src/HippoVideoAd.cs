/*
 * Wraps the Hippo Android SDK's rewarded video ad behind one cached C# instance obtained through
 * getInstance. Callers set the CallBack_ delegates and call registCallBack to copy them into a
 * HippoVideoListenerProxy registered with the Java object. loadAd and showAd then post the Java
 * load and show calls to the Android UI thread. Reward, start, close, click, show, load and error
 * events come back through the proxy, each forwarded only if its delegate was set.
 */
using System;
using UnityEngine;

public sealed class HippoVideoAd : IDisposable
{
    /// <summary>
    /// Holds the single wrapper that getInstance hands out; it is only assigned inside getInstance.
    /// </summary>
    private static HippoVideoAd hippoVideoAd;
    static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

    private AndroidJavaObject androidHippoVideoAd;

    public HippoVideoAdLoaded CallBack_AdLoad;
    public HippoVideoAdError CallBack_AdError;
    public HippoVideoAdReward CallBack_AdReward;
    public HippoVideoAdClick CallBack_AdClick;
    public HippoVideoAdClose CallBack_AdClose;
    public HippoVideoAdStart CallBack_AdStart;
    public HippoVideoAdShow CallBack_AdShow;

    private HippoVideoAd(string placementID)
    {
        AndroidJavaClass videoObject = new AndroidJavaClass("com.jaguar.ads.HippoRewardedVideoAd");
        // The Java object comes from the class's static getInstance, not from a constructor call.
        androidHippoVideoAd = videoObject.CallStatic<AndroidJavaObject>("getInstance", placementID);

    }

    public static HippoVideoAd getInstance(string placementID)
    {
        // Only the first placement id is used: getInstance("a") followed by getInstance("b")
        // returns the wrapper bound to "a".
        if (hippoVideoAd == null)
        {
            hippoVideoAd = new HippoVideoAd(placementID);
        }

        return hippoVideoAd;
    }

    //注册回调
    public void registCallBack()
    {
        // Delegates are copied now; later changes to the CallBack_ fields need another
        // registCallBack call.
        HippoVideoListenerProxy callback = new HippoVideoListenerProxy();

        callback.adError = CallBack_AdError;
        callback.adLoaded = CallBack_AdLoad;
        callback.adReward = CallBack_AdReward;
        callback.adClose = CallBack_AdClose;
        callback.adStart = CallBack_AdStart;
        callback.adShow = CallBack_AdShow;
        callback.adClick = CallBack_AdClick;

        androidHippoVideoAd.Call("setAdListener", callback);
      
    }



    /**
     * 启动SDK去拉取云端的广告配置进行广告拉取。
     * 加载成功后会回调AdLoaded。
     * 加载失败后会回调AdError，并带有相应的错误码。
     * 同时如果加载公司后台竞价失败了之后会自动的进行下一波穿山甲的拉取。
     *
     */
    public void loadAd()
    {
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            androidHippoVideoAd.Call("load");

        }));
    }

    /**
     * 展现展现激励视频。
     * 如果展现失败会查看当前广告对其进行预拉取，拉取成功后会进行重试展现；
     * 加载失败会回调AdError, 展现失败会回调AdShow。
     * */
    public void showAd()
    {
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The boolean returned by the Java show is discarded, so callers learn the outcome
            // only through the callbacks.
            androidHippoVideoAd.Call<bool>("show");
        }));
    }

    /// <summary>
    /// 销毁对象
    /// </summary>
    public void Dispose()
    {
        // 不需要Finalize
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    private void Dispose(bool iAmBeingCalledFromDisposeAndNotFinalize)
    {
    }
}

public class HippoVideoListenerProxy : AndroidJavaProxy {
    public HippoVideoAdLoaded adLoaded;
    public HippoVideoAdError adError;
    public HippoVideoAdReward adReward;
    public HippoVideoAdClose adClose;
    public HippoVideoAdStart adStart;
    public HippoVideoAdClick adClick;
    public HippoVideoAdShow adShow;

    public HippoVideoListenerProxy() : base("com.jaguar.ads.RewardedVideoAdListener") {}

    public void onAdLoaded() {
        if(this.adLoaded != null) {
            this.adLoaded();
        }
    }

    public void onAdError(int errorcode , string errormsg) {
        if(this.adError != null) {
            this.adError(errorcode, errormsg);
        }
    }

    /// <summary>
    /// The Java names onVideoReward and onVideoPlayStart map to the adReward and adStart delegates.
    /// </summary>
    public void onVideoReward() {
        if(this.adReward != null) {
            this.adReward();
        }
    }
    public void onAdClick()
    {
        if (this.adClick != null)
        {
            this.adClick();
        }
    }

    public void onAdShow()
    {
        if (this.adShow != null)
        {
            this.adShow();
        }
    }

    public void onAdClose() {
        if(this.adClose != null) {
            this.adClose();
        }
    }

    public void onVideoPlayStart() {
        if(this.adStart != null) {
            this.adStart();
        }
    }

}
