/*
 * Gathers all analytics calls behind one switch. When IsTestUm is false, Init builds the UmSdk and
 * FireBaseSdk wrappers, and each event method forwards to them. When it is true, every call is
 * dropped and GetABTestKey answers "1". IsTestUm and IsDebugUm must be set before Init, because
 * the wrappers read the debug flag only when they are built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class AnalyzeSdk:Singleton<AnalyzeSdk>
    {
        public bool IsTestUm;

        public bool IsDebugUm;

        private UmSdk _umSdk;

        private FireBaseSdk _fireBaseSdk;

        /// <summary>
        /// Separator between key and value in the strings passed to OnEventByArgs and OnEventValue;
        /// it is set only in Init.
        /// </summary>
        private char _splitChar;

        /// <summary>
        /// Private, so the only instance is the one Singleton&lt;AnalyzeSdk&gt; creates through a
        /// non-public constructor.
        /// </summary>
        private AnalyzeSdk(){

        }
        public void Init(){
            if (!IsTestUm)
            {
                _umSdk = new UmSdk(IsDebugUm);
                _fireBaseSdk = new FireBaseSdk(IsDebugUm);
                _splitChar = '@';
            }
        }

        /// <summary>
        /// 测试使用
        /// </summary>
        /// <param name="isDebug"></param>
        public void SetUmDebug(bool isDebug){
            // Only stores the flag. Wrappers already built by Init keep the value they were
            // created with, so this must run before Init to matter.
            IsDebugUm = isDebug;
        }

        /// <summary>
        /// 使用firebase埋点
        /// </summary>
        public void FireBaseOnEvent(string eventName, Dictionary<string, string> dic){
            if (!IsTestUm)
            {
                _fireBaseSdk.OnEvent(eventName, dic);
            }

        }

        public void OnEvent(string eventID){
            if (!IsTestUm)
                _umSdk.OnEvent(eventID);
        }

        public void OnEventByLabel(string eventID,string label){
            if (!IsTestUm)
                _umSdk.OnEvent(eventID,label);
        }

        /// <summary>
        /// Each arg is a "key@value" pair. For example, OnEventByArgs("win", "level@3",
        /// "mode@hard") sends {level:3, mode:hard}; UmSdk shows how malformed pairs are handled.
        /// </summary>
        public void OnEventByArgs(string eventID,params string[] args){
            if (!IsTestUm)
                _umSdk.OnEvent(eventID,args,_splitChar);
        }

        public void OnEventValue(string eventID, string[] args,int value)
        {
            if (!IsTestUm)
                _umSdk.OnEventValue(eventID, args, _splitChar,value);
        }

        public void StartLevel(string levelID)
        {
            if (!IsTestUm)
                _umSdk.StartLevel(levelID);
        }

        public void FinishLevel(string levelID)
        {
            if (!IsTestUm)
                _umSdk.FinishLevel(levelID);
        }

        public void FailLevel(string levelID)
        {
            if (!IsTestUm)
                _umSdk.FailLevel(levelID);
        }

        /// <summary>
        /// 获取AB测试的值
        /// </summary>
        /// <returns>The A bt est key.</returns>
        /// <param name="key">Key.</param>
        public string GetABTestKey(string key)
        {
            // In test mode the SDK is skipped and "1" is returned. Otherwise the value comes from
            // SdkUtils, which returns "0" in builds without HP_ANDROID.
            if (!IsTestUm)
            {
                return Singleton<SdkUtils>.Instance.GetABTestKey(key);
            }
            else
            {
                return "1";
            }
        }


    }
}
