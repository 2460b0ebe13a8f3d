/*
 * Spawns one of four explosion effects picked at random. It reuses a pooled instance from
 * EffectManager when one exists under the chosen key, and otherwise instantiates the matching
 * prefab from Resources under the effect layer. _orders and _resPaths are parallel arrays: one
 * random index selects both the pool key and the prefab path, so they must keep the same length
 * and order.
 */
using System;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public class BombEffect
    {
        /// <summary>
        /// 特效父节点
        /// </summary>
        private Transform _parent;

        /// <summary>
        /// 长度
        /// </summary>
        private int _length = 0;

        /// <summary>
        /// _orders
        /// </summary>
        private string[] _orders = new string[]
        {
            "main_boom",
            "main_boom_1",
            "main_boom_2",
            "main_boom_3"
        };

        /// <summary>
        /// 路径数组
        /// </summary>
        private string[] _resPaths = new string[]
        {
            "GameEffect/main_boom",
            "GameEffect/main_boom_1",
            "GameEffect/main_boom_2",
            "GameEffect/main_boom_3"
        };
        
        /// <summary>
        /// construct function
        /// </summary>
        public BombEffect()
        {
            // The effect-layer transform is looked up once, at construction, so UIViewManager must
            // already have its layers set up when a BombEffect is created.
            _parent = Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect);
            _length = _resPaths.Length; 
        }


        /// <summary>
        /// 生成指定爆炸
        /// </summary>
        /// <param name="pos">爆炸位置</param>
        /// <param name="scale">缩放值</param>
        /// <param name="isPlay">true就播放，false就先初始值</param>
        public void Spawn(Vector3 pos,float scale,bool isPlay)
        {
            // Random.Range with int arguments excludes the upper bound, so with _length 4 the
            // index is 0 to 3. That index is used on both _orders and _resPaths.
            var index = UnityEngine.Random.Range(0, _length);
            var effect = Singleton<EffectManager>.Instance.GetEffect(_orders[index]);
            if(effect == null)
            {
                // Only a fresh instance is parented here; a pooled effect is just reactivated.
                effect = UnityEngine.Object.Instantiate(
                    Resources.Load<EffectBehaviour>(_resPaths[index]));              
                effect.SetParent(_parent);
            }
            else
            {
                effect.gameObject.SetActive(true);
            }

            // Position and scale are written on every spawn, for new and reused instances alike;
            // the scale is uniform, e.g. 1.5 gives (1.5, 1.5, 1.5).
            effect.transform.localPosition = pos;
            effect.transform.localScale = Vector3.one * scale;
            // With isPlay false the effect is placed and shown but not started.
            if(isPlay)
            {
                effect.Play();
            }
        }

    }
}
