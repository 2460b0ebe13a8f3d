/*
 * Loads an asset of type T from Resources by path and returns a new copy of it made with
 * Object.Instantiate.
 */
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 资源加载：加载预制体并实例化，返回实例上的组件
    /// </summary>
    public class ResLoadManager : Singleton<ResLoadManager>
    {
        private ResLoadManager()
        {
        }

        public T ResLoad<T>(string path, bool flag) where T : Object
        {
            return Object.Instantiate(Resources.Load<T>(path));
        }
    }
}
