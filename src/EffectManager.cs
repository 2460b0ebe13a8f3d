/*
 * Keeps pools of EffectBehaviour instances keyed by an order string; effects fill them by
 * registering themselves in Awake. Pause, Play, Stop and Clean act on every active member of one
 * pool, while GetEffect hands out an inactive member for reuse. An unknown key makes each method
 * do nothing, or return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia{
    public class EffectManager : Singleton<EffectManager>
    {
        /// <summary>
        /// Add creates each list with one entry. Adding the same effect twice puts it in the list
        /// twice.
        /// </summary>
        private Dictionary<string,List<EffectBehaviour>> _poolDic;

        /// <summary>
        /// Private, so the only instance is Singleton&lt;EffectManager&gt;.Instance.
        /// </summary>
        private EffectManager()
        {
            _poolDic = new Dictionary<string, List<EffectBehaviour>>();
        }

        public void Add(string order,EffectBehaviour effect){
            if (_poolDic.ContainsKey(order))
            {
                _poolDic[order].Add(effect);
            }
            else
            {
                
                var list = new List<EffectBehaviour>();
                list.Add(effect);
                _poolDic.Add(order,list);
            }
        }

        public void Remove(string order){
            if (_poolDic.ContainsKey(order))
            {
                // Only forgets the effects. Their GameObjects stay in the scene and are neither
                // deactivated nor destroyed.
                _poolDic[order].Clear();
                _poolDic.Remove(order);
            }
        }

        public void Pause(string order){
            if (_poolDic.ContainsKey(order))
            {
                var list = _poolDic[order];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].gameObject.activeSelf)
                    {
                        list[i].Pause();
                    }
                }
            }
        }

        public void Play(string order){
             if (_poolDic.ContainsKey(order))
            {
                var list = _poolDic[order];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].gameObject.activeSelf)
                    {
                        list[i].Play();
                    }
                }
            }
        }

        public void Stop(string order){
             if (_poolDic.ContainsKey(order))
            {
                var list = _poolDic[order];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].gameObject.activeSelf)
                    {
                        list[i].Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first inactive member without activating it, so the caller must call
        /// SetActive(true); until then, every call returns the same effect. Null means the key is
        /// unknown or the pool has no idle effect.
        /// </summary>
        public EffectBehaviour GetEffect(string order){
            if (_poolDic.ContainsKey(order))
            {
                var list = _poolDic[order];
                for (int i = 0; i < list.Count; i++)
                {
                    if (!list[i].gameObject.activeSelf)
                    {
                        return list[i];
                    }
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Clean deactivates each running effect and resets its timer, which returns them all to
        /// the idle set that GetEffect draws from.
        /// </summary>
        public void Clean(string order){
            if (_poolDic.ContainsKey(order))
            {
                var list = _poolDic[order];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].gameObject.activeSelf)
                    {
                        list[i].Clean();
                    }
                }
            }
        }


    }
}
