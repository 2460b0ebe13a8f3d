/*
 * Pools GameItem instances under string keys. Spawn returns the first free (dirty) instance for a
 * key, or loads the prefab from Resources, instantiates it under the UI layer and records it.
 * Callers must reinitialise a reused instance, since it comes back still marked free. The bulk
 * methods walk the keys in ResPath.ITEM_LIST and call Clean, Pause or Continue on each instance
 * still in use. Any lookup of an unknown key creates an empty list for it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class GameItemManager : Singleton<GameItemManager>
    {
        /// <summary>
        /// Each list holds every instance ever created for its key, free or in use, and nothing is
        /// ever removed from it.
        /// </summary>
        private Dictionary<string, List<GameItem>> _poolDic;
        private Transform _parent;

        private GameItemManager()
        {
            _poolDic = new Dictionary<string, List<GameItem>>();

            // The layer transform is captured once at construction, so UIViewManager must already
            // provide it when this singleton is first created.
            _parent = Singleton<UIViewManager>.Instance.GetLayerTran((int)EnumHelper.LayerType.UI);
        }

        /// <summary>
        /// 生成物品
        /// </summary>
        public T Spawn<T>(string key, string resPath) where T : GameItem, new()
        {
            if (!_poolDic.ContainsKey(key))
            {
                _poolDic.Add(key, new List<GameItem>());
            }

            var list = _poolDic[key];
            for (int i = 0; i < list.Count; i++)
            {
                // The instance stays dirty until the caller's SetInit or Init clears the flag, so
                // a second Spawn with the same key before that returns the same object.
                if (list[i].IsDirty)
                {
                    // The as cast yields null if an instance of another type was pooled under the
                    // same key.
                    return list[i] as T;
                }
            }

            // The instance is added to the list already marked in use, because AwakeInit in its
            // Awake sets _isDirty to false.
            T mItem = Object.Instantiate<T>(Resources.Load<T>(resPath));
            mItem.SetParent(_parent);

            list.Add(mItem);
            return mItem;
        }

        /// <summary>
        /// 清除物品
        /// </summary>
        public void Clean(string key)
        {
            if (!_poolDic.ContainsKey(key))
            {
                _poolDic.Add(key, new List<GameItem>());
            }

            var list = _poolDic[key];
            for (int i = 0; i < list.Count; i++)
            {
                // Only instances in use are cleaned, and each becomes reusable because Clean sets
                // _isDirty.
                if (!list[i].IsDirty)
                {
                    list[i].Clean();
                }
            }
        }

        /// <summary>
        /// 清除所有物体
        /// </summary>
        public void CleanAllItems()
        {
            // Pools whose keys are not in ResPath.ITEM_LIST are left untouched by these bulk
            // methods.
            foreach (var key in ResPath.ITEM_LIST)
            {
                Clean(key);
            }
        }

        public void PauseAllItems()
        {
            foreach (var key in ResPath.ITEM_LIST)
            {
                Pause(key);
            }
        }

        public void ContinueAllItems()
        {
            foreach (var key in ResPath.ITEM_LIST)
            {
                Continue(key);
            }
        }

        public void Pause(string key)
        {
            if (!_poolDic.ContainsKey(key))
            {
                _poolDic.Add(key, new List<GameItem>());
            }
            var list = _poolDic[key];
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].IsDirty)
                {
                    list[i].Pause();
                }
            }
        }

        public void Continue(string key)
        {
            if (!_poolDic.ContainsKey(key))
            {
                _poolDic.Add(key, new List<GameItem>());
            }
            var list = _poolDic[key];
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].IsDirty)
                {
                    list[i].Continue();
                }
            }
        }
    }
}
