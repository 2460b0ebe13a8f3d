/*
 * Wraps one Java banner ad object from the Hippo Android SDK, created for a placement id. Callers
 * set the public CallBack_ delegates, then call registCallBack, which copies them into a
 * HippoBannerListenerProxy and hands it to the Java object as its listener. loadAd and showAd post
 * the Java load and show calls to the Android UI thread through the activity held in static
 * fields. Both return before that work runs, so results arrive only through the proxy.
 */
using System;
using UnityEngine;

public sealed class HippoBannerAd : IDisposable
{
    private static HippoBannerAd hippoBannerAd;
    /// <summary>
    /// Resolved once when the type is first used; every instance posts its UI work to this same
    /// activity.
    /// </summary>
    static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

    private AndroidJavaObject androidHippoBannerAd;

    public HippoBannerAdLoaded CallBack_AdLoad;
    public HippoBannerAdError CallBack_AdError;
    public HippoBannerAdClick CallBack_AdClick;
    public HippoBannerAdShow CallBack_AdShow;

    public HippoBannerAd(string placementID)
    {
        // Each constructor call creates a separate Java banner object, so two wrappers built with
        // the same id are independent on the Java side.
        androidHippoBannerAd = new AndroidJavaObject("com.jaguar.ads.HippoBannerAd", placementID);
    }

    /**
         * 注册广告回调监听器。
         *
         * @param AdLoaded  广告加载成功时的回调函数。
         * @param AdError   广告加载失败或广告出错时的回调函数，有小概率会在BannerAd展现时触发。
         * @param AdClick   广告被点击时的回调事件。
         * @param AdShow    广告展现成功时的回调事件
         * */
    public void registCallBack()
    {
        // The proxy receives the delegate values as they are now; assigning a CallBack_ field
        // afterwards has no effect until registCallBack runs again.
        HippoBannerListenerProxy callback = new HippoBannerListenerProxy();
        // 广告报错回调的执行函数。
        callback.adError = CallBack_AdError;

        // 广告加载完成回调的执行函数。
        callback.adLoaded = CallBack_AdLoad;

        //插页显示成功执行函数
        callback.adShow = CallBack_AdShow;

        // 广告点击回调的执行函数
        callback.adClick = CallBack_AdClick;

        // Unlike load and show, this runs on the calling thread; call it before loadAd so the load
        // outcome has a listener to reach.
        androidHippoBannerAd.Call("setAdListener",callback);
    }

    /// <summary>
    /// 启动SDK去拉取云端的广告配置进行广告拉取。
    /// 加载成功后会回调AdLoaded。
    /// 加载失败后会回调AdError，并带有相应的错误码。
    /// 同时如果加载公司后台竞价失败了之后会自动的进行下一波穿山甲的拉取。
    /// </summary>
    public void loadAd()
{
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            androidHippoBannerAd.Call("load");
        }));
    }

    /**
     * 展现BannerAd。
     * 如果展现失败会查看当前广告对其进行预拉取，拉取成功后会进行重试展现；
     * 加载失败会回调AdError, 展现失败会回调AdShow。
     * */
    public void showAd()
    {
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(( ()=> {

            androidHippoBannerAd.Call("show");
        })));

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

public class HippoBannerListenerProxy : AndroidJavaProxy {
    public HippoBannerAdLoaded adLoaded;
    public HippoBannerAdError adError;
    public HippoBannerAdClick adClick;
    public HippoBannerAdShow adShow;

    public HippoBannerListenerProxy() : base("com.jaguar.ads.BannerAdListener") {}

    /// <summary>
    /// Java invokes these methods by name through the listener interface; each one forwards only
    /// when its delegate is set, and otherwise the event is dropped.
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
        if(this.adClick != null)
        {
            this.adClick();
        }
    }

    public void onAdShow() {
        if(this.adShow !=null) {
            this.adShow();
        }
    }


}
