/*
 * Keeps one list of bullets per BulletType under the sprite layer transform. Spawn hands back the
 * first free (isDirty) bullet of that type after calling Init, or else instantiates the prefab at
 * resPath, initialises it, parents it and adds it to the list. The Clean overloads return every
 * live bullet, of all types or of one type, to the free state. Lists only grow, so a type's pool
 * settles at the largest number of its bullets alive at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class BulletManager : Singleton<BulletManager>
    {
        private Dictionary<BulletType, List<Bullet>> _poolDic;
        private Transform _parent;

        private BulletManager()
        {
            _poolDic = new Dictionary<BulletType, List<Bullet>>();
            _parent = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SPRITE);
        }

        public T Spawn<T>(BulletType key, string resPath) where T : Bullet, new()
        {
            if (!_poolDic.ContainsKey(key))
            {
                _poolDic.Add(key, new List<Bullet>());
            }
            var list = _poolDic[key];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].isDirty)
                {
                    list[i].Init();
                    return list[i] as T;
                }
            }
            // Only newly created bullets are parented here, so the sorting offset from SetParent
            // is applied once per instance.
            T bullet = GameObject.Instantiate(Resources.Load<T>(resPath));
            bullet.Init();
            bullet.SetParent(_parent);
            list.Add(bullet);
            return bullet;
        }

        public void Clean()
        {
            foreach (var item in _poolDic.Values)
            {
                for (int i = 0; i < item.Count; i++)
                {
                    if (!item[i].isDirty)
                    {
                        item[i].Clean();
                    }
                }
            }
        }

        public void Clean(BulletType type)
        {
            if (_poolDic.ContainsKey(type))
            {
                var cleanList = _poolDic[type];
                for (int i = 0; i < cleanList.Count; i++)
                {
                    if (!cleanList[i].isDirty)
                    {
                        cleanList[i].Clean();
                    }
                }
            }
        }
    }
}
