/*
 * Sends event data to Java code in the current Android activity through Unity's JNI bridge.
 * OnEvent flattens a dictionary into parallel key and value arrays and calls the activity's
 * fireBaseOnEvent method with them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class FireBaseSdk
    {

        public bool IsDebug;
        public FireBaseSdk(bool isDebug)
        {
            if (isDebug)
            {
                Debug.Log("untiy firebase init");

            }
            SetDebugLog(isDebug);
        }
        public void SetDebugLog(bool islog)
        {
            IsDebug = islog;
        }
        /// <summary>
        /// 使用firebase埋点
        /// </summary>
        public void OnEvent(string eventName, Dictionary<string, string> dic)
        {
            List<string> keys = new List<string>();
            List<string> values = new List<string>();
            ParseArray(dic, ref keys, ref values);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Keys and values keep the dictionary's enumeration order, so keys[i] pairs with
            // values[i].
            jo.Call("fireBaseOnEvent", eventName, keys.ToArray(), values.ToArray());
        }

        /// <summary>
        /// Builds a java.util.HashMap with the same pairs; a null dictionary gives null.
        /// </summary>
        public static AndroidJavaObject ParseMap(Dictionary<string, string> dic)
        {
            if (dic == null)
            {
                return null;
            }
            var jHashMapCls = new AndroidJavaObject("java.util.HashMap");
            foreach (var p in dic)
            {
                jHashMapCls.Call<string>("put", p.Key, p.Value);
            }
            return jHashMapCls;
        }

        public static void ParseArray(Dictionary<string, string> dic, ref List<string> keys, ref List<string> values)
        {
            // A null dictionary throws here, and therefore so does OnEvent when given null.
            foreach (var p in dic)
            {
                keys.Add(p.Key);
                values.Add(p.Value);
            }
        }

    }
}
