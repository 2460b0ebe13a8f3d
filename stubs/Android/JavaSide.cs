// Stand-in for the phone's Java side behind Unity's Android bridge (there is no device here): small C# versions
// of the Java classes the project names. UnityPlayer's current activity runs runOnUiThread at once and prints
// fireBaseOnEvent; Simpleton is the ad service (loads, shows, rewards and closes placements through its
// listener proxy); Console keeps LOG_FLAG; HashMap keeps what is put. Any other class or method prints what
// was asked and answers nothing (the default of the asked type).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    internal static class JavaSide
    {
        private static readonly Dictionary<string, JavaClassStandIn> _classes = new Dictionary<string, JavaClassStandIn>();

        internal static JavaClassStandIn FindClass(string className)
        {
            JavaClassStandIn javaClass;
            if (!_classes.TryGetValue(className, out javaClass))
            {
                javaClass = CreateClass(className);
                _classes[className] = javaClass;
            }
            return javaClass;
        }

        private static JavaClassStandIn CreateClass(string className)
        {
            switch (className)
            {
                case "com.unity3d.player.UnityPlayer":
                    return new UnityPlayerStandIn();
                case "com.jaguar.ads.simple.Simpleton":
                    return new SimpletonStandIn();
                case "com.jaguar.debug.Console":
                    return new ConsoleStandIn();
                case "java.util.HashMap":
                    return new HashMapClassStandIn();
                default:
                    return new JavaClassStandIn(className);
            }
        }

        internal static T As<T>(object value)
        {
            return value is T ? (T)value : default(T);
        }

        // What the Java side answers to a class or member it does not stand in for: one printed line, no value.
        internal static object Unknown(string asked, object[] args)
        {
            Debug.Log("Java: " + asked + "(" + FormatArgs(args) + ")");
            return null;
        }

        internal static string FormatArgs(object[] args)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                {
                    text.Append(", ");
                }
                text.Append(FormatArg(args[i]));
            }
            return text.ToString();
        }

        private static string FormatArg(object arg)
        {
            if (arg == null)
            {
                return "null";
            }
            Array array = arg as Array;
            if (array != null)
            {
                object[] items = new object[array.Length];
                array.CopyTo(items, 0);
                return "[" + FormatArgs(items) + "]";
            }
            return arg.ToString();
        }
    }

    // A Java class: its static members and its constructor.
    internal class JavaClassStandIn
    {
        internal readonly string ClassName;

        internal JavaClassStandIn(string className)
        {
            ClassName = className;
        }

        internal virtual JavaObjectStandIn New(object[] args)
        {
            JavaSide.Unknown("new " + ClassName, args);
            return new JavaObjectStandIn(ClassName);
        }

        internal virtual object CallStatic(string methodName, object[] args)
        {
            return JavaSide.Unknown(ClassName + "." + methodName, args);
        }

        internal virtual object GetStatic(string fieldName)
        {
            return JavaSide.Unknown("get " + ClassName + "." + fieldName, new object[0]);
        }

        internal virtual void SetStatic(string fieldName, object value)
        {
            JavaSide.Unknown("set " + ClassName + "." + fieldName, new object[] { value });
        }
    }

    // A Java object: its instance methods.
    internal class JavaObjectStandIn
    {
        internal readonly string ClassName;

        internal JavaObjectStandIn(string className)
        {
            ClassName = className;
        }

        internal virtual object Call(string methodName, object[] args)
        {
            return JavaSide.Unknown(ClassName + "." + methodName, args);
        }
    }

    // com.unity3d.player.UnityPlayer: the static currentActivity.
    internal class UnityPlayerStandIn : JavaClassStandIn
    {
        private readonly AndroidJavaObject _currentActivity = new AndroidJavaObject(new ActivityStandIn());

        internal UnityPlayerStandIn() : base("com.unity3d.player.UnityPlayer")
        {
        }

        internal override object GetStatic(string fieldName)
        {
            if (fieldName == "currentActivity")
            {
                return _currentActivity;
            }
            return base.GetStatic(fieldName);
        }
    }

    // The game's activity: runs UI-thread work at once and sends Firebase events (printed).
    internal class ActivityStandIn : JavaObjectStandIn
    {
        internal ActivityStandIn() : base("com.unity3d.player.UnityPlayerActivity")
        {
        }

        internal override object Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                // The runnable runs at once on the calling thread, while Android's
                // Activity.runOnUiThread posts it to the UI thread's queue unless it is called
                // from the UI thread.
                case "runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    return null;
                case "fireBaseOnEvent":
                    PrintFirebaseEvent((string)args[0], (string[])args[1], (string[])args[2]);
                    return null;
                default:
                    return base.Call(methodName, args);
            }
        }

        private static void PrintFirebaseEvent(string eventName, string[] keys, string[] values)
        {
            StringBuilder line = new StringBuilder("Firebase: " + eventName);
            for (int i = 0; i < keys.Length; i++)
            {
                line.Append(' ').Append(keys[i]).Append('=').Append(values[i]);
            }
            Debug.Log(line.ToString());
        }
    }

    // com.jaguar.ads.simple.Simpleton, the ad service: every placement loads at once; showing one tells the
    // listener it was shown (a rewarded video also that it rewarded), then closed, and loads it again.
    internal class SimpletonStandIn : JavaClassStandIn
    {
        // The ad types HippoSdkAndroidSimpleton tells apart.
        private const string BANNER = "banner";
        private const string INTER = "interest";
        private const string VIDEO = "reward";

        private AndroidJavaProxy _listener;
        private readonly Dictionary<string, string> _placementTypes = new Dictionary<string, string>();
        private readonly HashSet<string> _loaded = new HashSet<string>();

        internal SimpletonStandIn() : base("com.jaguar.ads.simple.Simpleton")
        {
        }

        internal override object CallStatic(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "init":
                    ((AndroidJavaProxy)args[3]).Invoke("onInitSuccess");
                    return null;
                case "setSimpletonListener":
                    _listener = (AndroidJavaProxy)args[0];
                    return null;
                case "initBannerAd":
                    InitAd((string)args[0], BANNER);
                    return null;
                case "initInterstitialAd":
                    InitAd((string)args[0], INTER);
                    return null;
                case "initRewardedVideoAd":
                    InitAd((string)args[0], VIDEO);
                    return null;
                case "isLoaded":
                    return _loaded.Contains((string)args[0]);
                case "showBannerAd":
                    ShowAd((string)args[0], BANNER);
                    return null;
                case "showInterstitialAd":
                    ShowAd((string)args[0], INTER);
                    return null;
                case "showVideoAd":
                    ShowAd((string)args[0], VIDEO);
                    return null;
                case "hippoSDKELog":
                    Debug.Log("Hippo: " + args[0]);
                    return null;
                default:
                    return base.CallStatic(methodName, args);
            }
        }

        private void InitAd(string placementId, string adType)
        {
            _placementTypes[placementId] = adType;
            LoadAd(placementId);
        }

        private void LoadAd(string placementId)
        {
            _loaded.Add(placementId);
            Tell("onAdLoadSucceed", _placementTypes[placementId], placementId);
        }

        private void ShowAd(string placementId, string adType)
        {
            if (!_loaded.Contains(placementId))
            {
                Tell("onAdLoadError", adType, "placement " + placementId + " is not loaded");
                return;
            }
            Tell("onAdShown", adType, placementId);
            if (adType == BANNER)
            {
                // A banner stays on screen until hidden.
                return;
            }
            _loaded.Remove(placementId);
            if (adType == VIDEO)
            {
                Tell("onVideoCompleteRewarded", placementId);
            }
            Tell("onAdClosed", adType, placementId);
            LoadAd(placementId);
        }

        private void Tell(string methodName, params object[] args)
        {
            if (_listener != null)
            {
                _listener.Invoke(methodName, args);
            }
        }
    }

    // com.jaguar.debug.Console: the SDK's log switch.
    internal class ConsoleStandIn : JavaClassStandIn
    {
        private bool _logFlag;

        internal ConsoleStandIn() : base("com.jaguar.debug.Console")
        {
        }

        internal override void SetStatic(string fieldName, object value)
        {
            if (fieldName == "LOG_FLAG")
            {
                _logFlag = (bool)value;
                return;
            }
            base.SetStatic(fieldName, value);
        }
    }

    // java.util.HashMap.
    internal class HashMapClassStandIn : JavaClassStandIn
    {
        internal HashMapClassStandIn() : base("java.util.HashMap")
        {
        }

        internal override JavaObjectStandIn New(object[] args)
        {
            return new HashMapStandIn();
        }
    }

    internal class HashMapStandIn : JavaObjectStandIn
    {
        private readonly Dictionary<object, object> _entries = new Dictionary<object, object>();

        internal HashMapStandIn() : base("java.util.HashMap")
        {
        }

        internal override object Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "put":
                    object previous;
                    // A null key throws here, as Dictionary does, while java.util.HashMap accepts
                    // one null key.
                    _entries.TryGetValue(args[0], out previous);
                    _entries[args[0]] = args[1];
                    return previous;
                // get, remove and every other HashMap method fall to the default, which prints and
                // answers null instead of reading the stored entries.
                default:
                    return base.Call(methodName, args);
            }
        }
    }
}
