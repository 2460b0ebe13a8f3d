using UnityEngine;
namespace jalvoLia
{
    public class SdkUtils : Singleton<SdkUtils>
    {
        public SdkUtils()
        { }
        #region 广告相关
        /// <summary>
        /// 获取广告是否是测试的值
        /// 0:正式 1:测试
        /// </summary>
        /// <returns>0:正式 1:测试.</returns>
        public bool GetAdTest()
        {
#if HP_ANDROID
            return GetAdTestAndroid();
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return false;
#else
            return false;
#endif
        }
        /// <summary>
        /// 测试使用
        /// </summary>
        /// <returns>The ad debug.</returns>
        public bool GetAdDebug()
        {
#if HP_ANDROID
            return GetIsAdDebug();
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return false;
#else
            return false;
#endif
        }

        #endregion



        #region 友盟 AB Test相关
        /// <summary>
        /// 获取umeng是否在测试环境
        /// </summary>
        /// <returns>The um test.</returns>
        public bool GetUmTest()
        {
#if HP_ANDROID
            return GetUmTestAndroid();
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return false;
#else
            return false;
#endif
        }
        /// <summary>
        /// 获取友盟是否处于debug状态
        /// 0:不是debug 1是debug
        /// </summary>
        /// <returns>The um debug.</returns>
        public bool GetUmDebug()
        {
#if HP_ANDROID
            return GetUmDebugAndroid();
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return false;
#else
            return false;
#endif
        }

        /// <summary>
        /// this is manager a kind of ABTest
        /// get key's ABTest  value equals value
        /// key 1 is this ABTest on
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public bool IsABTestKey(string key, string value)
        {
#if HP_ANDROID
            return IsABTestAndroid(key, value);
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return false;
#else
            return false;
#endif
        }
        /// <summary>
        /// get key's ABTest  value
        /// key 1 is this ABTest on
        /// </summary>
        /// <returns>The ABT est key value.</returns>
        /// <param name="key">Key.</param>
        public string GetABTestKey(string key)
        {
#if HP_ANDROID
            return GetABTestAndroid(key);
#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            return "0";
#else
            return "0";
#endif
        }

        #endregion

        #region 震动相关
        public void ShowVibrator(long[] arr)
        {
#if HP_ANDROID
            AndroidJavaObject activity = GetMainActivity();
            activity.Call<bool>("showVibrator", arr);

#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
          
#else
         
#endif
        }
        /// <summary>
        /// 短震动
        /// </summary>
        /// <param name="shakeFlag">Shake flag.</param>
        public void Shake(int shakeFlag)
        {
            if (shakeFlag == 0)
            {
                Handheld.Vibrate();
            }
        }

        /// <summary>
        ///
        /// 不延迟马上震动
        /// </summary>
        public void ShowVibratorNoDelay(long arr)
        {
#if HP_ANDROID
            AndroidJavaObject activity = GetMainActivity();
            activity.Call<bool>("showVibratorNoDelay", arr);

#elif UNITY_EDITOR || UNITY_STANDALONE_WIN
            
#else
          
#endif
        }
        /// <summary>
        /// 取消震动
        /// </summary>
        public void CancelVibrator()
        {
#if HP_ANDROID
            AndroidJavaObject activity = GetMainActivity();
            activity.Call<bool>("cancelVibrator");

#elif UNITY_EDITOR || UNITY_STANDALONE_WIN

#else

#endif
        }
        #endregion

        #region private函数
        /// <summary>
        /// 获取广告是否是debug
        /// </summary>
        /// <returns><c>true</c>, if is ad debug was gotten, <c>false</c> otherwise.</returns>
        public bool GetIsAdDebug()
        {
            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<bool>("getIsAdDebug");
        }
        /// <summary>
        /// 获取广告是否是测试的值
        /// 0:正式 1:测试
        /// </summary>
        /// <returns><c>0:正式 1:测试</c>, the ad test was gotten.</returns>
        private bool GetAdTestAndroid()
        {
            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<bool>("getIsAdTest");
        }

        /// <summary>
        /// 获取umeng是否在测试环境
        /// </summary>
        /// <returns><c>true</c>, if um test android was gotten, <c>false</c> otherwise.</returns>
        private bool GetUmTestAndroid()
        {
            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<bool>("getIsUmTest");
        }
        /// <summary>
        /// 获取友盟是否处于debug状态
        /// 0:不是debug 1是debug
        /// </summary>
        /// <returns>The is um debug was gotten.</returns>
        private bool GetUmDebugAndroid()
        {

            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<bool>("getIsUmDebug");
        }


        /// <summary>
        /// this is manager a kind of ABTest
        /// get key's ABTest  value equals value
        /// key 1 is this ABTest on
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        private bool IsABTestAndroid(string key, string value)
        {
            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<bool>("isABTestKey", key, value);
        }
        /// <summary>
        /// get key's ABTest  value
        /// key 1 is this ABTest on
        /// </summary>
        /// <returns>The ABT est key value.</returns>
        /// <param name="key">Key.</param>
        private string GetABTestAndroid(string key)
        {
            AndroidJavaObject activity = GetMainActivity();
            return activity.Call<string>("getABTestValue", key);
        }

        private AndroidJavaObject GetMainActivity()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        #endregion
    }
}
