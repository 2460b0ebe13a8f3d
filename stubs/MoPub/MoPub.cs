// Stand-in for the Hippo iOS SDK's MoPub-derived types MoPubAndroid, MoPubManager and HippoSDKBase (global
// namespace; used only by HippoSdkIOS.cs, which the Android build does not run): the SDK's calls do nothing,
// and its events, with the SDK's delegate types, are never raised.
using System;

public class HippoSDKBase
{
    public class SdkConfiguration
    {
        public string AppKey;
        public string AppSecrect;
        public string UmengAppKey;
    }
}

public class MoPubAndroid : HippoSDKBase
{
    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
    }

    public static void LoadBannerPluginsForAdUnits(string[] bannerAdUnitIds)
    {
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] interstitialAdUnitIds)
    {
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds)
    {
    }
}

// The events are only subscribed here: nothing raises them.
#pragma warning disable CS0067
public class MoPubManager
{
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
}
#pragma warning restore CS0067
