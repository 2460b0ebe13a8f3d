/*
 * Static entry points that initialize the Hippo Android SDK with the current Unity activity and
 * turn on its debug log.
 */
using System;
using UnityEngine;

public class HippoSdk {
    static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    static AndroidJavaClass hipposdk = new AndroidJavaClass("com.jaguar.ads.HippoSdk");
    public static string CHANNEL_9APPS = "9apps";
    public static string CHANNEL_GOOGLEPLAY = "gp";
    /// <summary>
    /// 初始化Hipposdk
    /// </summary>
    /// <param name="appchannel">
    ///  1. Android channel:
    ///        HippoSdk.CHANNEL_9APPS     9app
    ///        HippoSdk.CHANNEL_GOOGLEPLAY    GP
    ///  2. below are iOS channel:
    ///        HippoSdk.CHANNEL_9APPS
    /// </param>
    public static void init(String appkey, String appsecret,String appchannel) {
        // Passes the activity, key, secret and channel to the Java static init; the channel is one
        // of the CHANNEL_ strings, for example "gp".
        hipposdk.CallStatic("init", currentActivity,appkey,appsecret,appchannel);
    }
    /// <summary>
    /// 如果想要日志看到广告加载情况，需要开启log
    /// </summary>
    public static void debugMode() {
        AndroidJavaClass Console = new AndroidJavaClass("com.jaguar.debug.Console");
        // Sets the Java class's static LOG_FLAG to true; nothing here sets it back to false.
        Console.SetStatic("LOG_FLAG", true);
    }
}
