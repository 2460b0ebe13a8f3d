/*
 * Collects the ad settings into one AdArgs, creates the back end from them, and tracks which ad
 * ids are ready to show. InitSdk, InitVideo and InitInterstitial only fill the args, so they must
 * come before CreateSDK, which passes the args to Init. Ids join the _loaded set through SetLoad,
 * called by AdAction.OnLoad. A show refuses an id not in the set and removes it first, so each
 * load allows one show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 广告管理：创建SDK，记录各广告位的加载状态，展示广告并回调
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        public bool isDebug = false;
        public bool isTest = false;

        private AdArgs _args = new AdArgs();
        private AdAction _videoAction;
        private AdAction _interAction;
        private AdBase _sdk;
        private HashSet<string> _loaded = new HashSet<string>();

        private AdManager()
        {
        }

        public void InitSdk(string appId, string appKey, string channel, string umKey)
        {
            _args.Appkey = appId;
            _args.Appsecret = appKey;
            _args.UMKey = umKey;
        }

        public void InitVideo<T>(string[] ids) where T : AdAction, new()
        {
            _videoAction = new T();
            _args.VideoIDs = ids;
            // The event comes from the new action object, so the back end's callbacks reach the
            // same object that later receives the completion callback.
            _args.VideoEvent = _videoAction._event;
        }

        public void InitInterstitial<T>(string[] ids) where T : AdAction, new()
        {
            _interAction = new T();
            _args.InterstitialIDs = ids;
            _args.InterstitialEvent = _interAction._event;
        }

        public void CreateSDK(int sdkType)
        {
            // Only type 2 creates a back end here.
            if (sdkType == 2)
            {
                _sdk = new HippoSdkAndroidSimpleton();
            }
            // Set isDebug before this call; a later change does not reach the back end.
            _sdk.SetDebug(isDebug);
            _sdk.Init(_args);
        }

        public void SetLoad(string id, bool isLoad)
        {
            if (isLoad)
            {
                _loaded.Add(id);
            }
            else
            {
                _loaded.Remove(id);
            }
        }

        public bool IsLoad(string id)
        {
            return _loaded.Contains(id);
        }

        public void LoadVideo(string id)
        {
            // Before CreateSDK, load requests are dropped without notice.
            if (_sdk != null)
            {
                _sdk.LoadVideo(id);
            }
        }

        public void LoadInterstitial(string id)
        {
            if (_sdk != null)
            {
                _sdk.LoadInterstitial(id);
            }
        }

        public void ShowVideo(string id, string scene, Action<bool> onComplete)
        {
            if (_sdk == null || !IsLoad(id))
            {
                return;
            }
            // The id is removed before showing, so a second show of the same id fails until the ad
            // loads again.
            SetLoad(id, false);
            // Each show replaces the stored callback, so only the latest caller is kept.
            _videoAction._onComplete = onComplete;
            _sdk.ShowVideo(id, scene);
        }

        public void ShowInterstitial(string id, string scene, Action<bool> onComplete)
        {
            if (_sdk == null || !IsLoad(id))
            {
                return;
            }
            SetLoad(id, false);
            _interAction._onComplete = onComplete;
            _sdk.ShowInterstitial(id, scene);
        }
    }
}
