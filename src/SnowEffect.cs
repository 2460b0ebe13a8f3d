/*
 * Spawns a two-part snow effect: a burst at the given position and, one second later through
 * Timer, a flake effect at the origin of the effect layer. Each part is reused from
 * EffectManager's pool by key or instantiated from its prefab path under the effect layer. The
 * private Spawn first writes the chosen key and path into shared fields, so each call overwrites
 * them. Clean cleans the pool keys of both parts.
 */
using System;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 草帽的爆炸
    /// </summary>
    public class SnowEffect
    {
        /// <summary>
        /// Enum values index _orders and _resPaths: Bomb is 0, Flake is 1.
        /// </summary>
        public enum Type
        {
            Bomb,
            Flake
        }

        private string _order = string.Empty;

        private string _resPath = string.Empty;

        private string[] _orders = new string[]
        {
            "xuhuafashe",
            "piaoxue"
        };

        /// <summary>
        /// 路径数组
        /// </summary>
        private string[] _resPaths = new string[]
        {
            string.Empty,
            string.Empty
        };

        public SnowEffect()
        {
        }

        public void Spawn(Vector3 pos,bool isPlay)
        {
            Spawn(Type.Bomb,pos, isPlay);
            // The flake goes to Vector2.zero rather than pos, and the lambda captures the same
            // isPlay flag.
            Timer.Register(1,()=> { Spawn(Type.Flake, Vector2.zero, isPlay); });
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clean()
        {
            for(var i = 0;i<_orders.Length;++i)
            {
                Singleton<EffectManager>.Instance.Clean(_orders[i]);
            }
        }

        private void SetOrderAndPath(Type type)
        {
            var index = (int)type;
            _order = _orders[index];
            _resPath = _resPaths[index];
        }

        private void Spawn(Type type,Vector3 pos, bool isPlay)
        {
            SetOrderAndPath(type);
            var effect = Singleton<EffectManager>.Instance.GetEffect(_order);
            if (effect == null)
            {
                effect = UnityEngine.Object.Instantiate(
                    Resources.Load<EffectBehaviour>(_resPath));
                effect.SetParent(Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect));
            }
            else
            {
                effect.gameObject.SetActive(true);
            }
            effect.transform.localPosition = pos;

            if (isPlay)
            {
                effect.Play();
            }
        }
    }
}
