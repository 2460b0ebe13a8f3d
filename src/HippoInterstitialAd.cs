/*
 * Wraps one Java interstitial ad object from the Hippo Android SDK, created for a placement id.
 * The public CallBack_ delegates, including a close event that banners lack, are copied by
 * registCallBack into a HippoInterstitialListenerProxy, which is set as the Java object's
 * listener. loadAd and showAd post the Java load and show calls to the Android UI thread via the
 * activity kept in static fields. Both return immediately, and every outcome comes back through
 * the proxy methods.
 */
using System;
using UnityEngine;

public sealed class HippoInterstitialAd : IDisposable
{
    private static HippoInterstitialAd hippoInterstitialAd;
    static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    /// <summary>
    /// Shared by all instances and resolved once when the type is first used.
    /// </summary>
    static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

    private AndroidJavaObject androidHippoInterstitialAd;

    public HippoInterstitialAdLoaded CallBack_AdLoad;
    public HippoInterstitialAdError CallBack_AdError;
    public HippoInterstitialAdClick CallBack_AdClick;
    public HippoInterstitialAdClose CallBack_AdClose;
    public HippoInterstitialAdShow CallBack_AdShow;

    public HippoInterstitialAd(string placementID)
    {
        // A new Java interstitial object per wrapper; wrappers sharing an id do not share Java
        // state.
        androidHippoInterstitialAd = new AndroidJavaObject("com.jaguar.ads.HippoInterstitialAd", placementID);
    }

    //注册回调
    public void registCallBack()
    {
        // Delegates are copied into the proxy at this point, so set every CallBack_ field first;
        // later assignments need another registCallBack call.
        HippoInterstitialListenerProxy callback = new HippoInterstitialListenerProxy();

        callback.adError = CallBack_AdError;
        callback.adLoaded = CallBack_AdLoad;
        callback.adClose = CallBack_AdClose;
        callback.adShow = CallBack_AdShow;
        callback.adClick = CallBack_AdClick;

        // Runs on the calling thread; register before loadAd so load results are delivered to the
        // proxy.
        androidHippoInterstitialAd.Call("setAdListener", callback);
       
    }


    /**
    * 启动SDK去拉取云端的广告配置进行广告拉取。
    * 加载成功后会回调AdLoaded。
    * 加载失败后会回调AdError，并带有相应的错误码。
    * 同时如果加载公司后台竞价失败了之后会自动的进行下一波穿山甲的拉取。
    * */
    public void loadAd()
    {
       
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                androidHippoInterstitialAd.Call("load");
            }));
        
    }

    /**
     * 展现。
     * 如果展现失败会查看当前广告对其进行预拉取，拉取成功后会进行重试展现；
     * 加载失败会回调AdError, 展现失败会回调AdShow。
     * */
    public void showAd()
    {
      
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                androidHippoInterstitialAd.Call("show");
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

public class HippoInterstitialListenerProxy : AndroidJavaProxy {
    public HippoInterstitialAdLoaded adLoaded;
    public HippoInterstitialAdError adError;
    public HippoInterstitialAdClose adClose;
    public HippoInterstitialAdClick adClick;
    public HippoInterstitialAdShow adShow;

    public HippoInterstitialListenerProxy() : base("com.jaguar.ads.InterstitialAdListener") {}

    /// <summary>
    /// Java calls these by method name; an event whose delegate is null is silently ignored.
    /// </summary>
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

    /// <summary>
    /// Close has no counterpart in the banner proxy; it forwards to adClose only when that delegate
    /// is set.
    /// </summary>
    public void onAdClose() {
        if(this.adClose != null) {
            this.adClose();
        }
    }

}
