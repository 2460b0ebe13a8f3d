/*
 * Spawns the victory fireworks effect, reusing a pooled instance from EffectManager under the key
 * "Lihua" or loading the prefab and parenting the new instance to the effect layer. The rotated
 * overload calls the positional one and then sets the rotation on the returned instance. Clean
 * asks EffectManager to clean that key.
 */
using System;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 胜利的烟花
    /// </summary>
    public class FireWorksEffect
    {
        /// <summary>
        /// 预制件名，如果说要给指定的特效添加音效，可以在EffectBehaviour.cs类中CheckOrder方法中添加对应的处理
        /// </summary>
        private string _order = "Lihua";

        /// <summary>
        /// 预制件的路径
        /// </summary>
        private string _resPath = "GameEffect/victory/Victory_Lihua";

        public FireWorksEffect()
        {
        }


        /// <summary>
        /// 生成特效，指定特效的创建位置
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="isPlay"></param>
        public EffectBehaviour Spawn(Vector3 pos,bool isPlay)
        {
            var effect = Singleton<EffectManager>.Instance.GetEffect(_order);
            if (effect == null)
            {
                effect = UnityEngine.Object.Instantiate(
                    Resources.Load<EffectBehaviour>(_resPath));
                // The effect layer is looked up per spawn, and only when a new instance has to be
                // created.
                effect.SetParent(Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect));
            }
            else
            {
                effect.gameObject.SetActive(true);
            }
            effect.transform.localPosition = pos;

            if(isPlay)
            {
                effect.Play();
            }

            // The instance is returned so the rotated overload can adjust it.
            return effect;
        }


        /// <summary>
        /// 生成特效，指定特效的创建位置和旋转值 
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="rotate"></param>
        /// <param name="isPlay"></param>
        public void Spawn(Vector3 pos, Vector3 rotate, bool isPlay)
        {
            var effect = Spawn(pos, isPlay);
            // Quaternion.Euler takes degrees; e.g. (0, 0, 90) turns the effect a quarter turn
            // about z.
            effect.transform.localRotation = Quaternion.Euler(rotate);
        }


        /// <summary>
        /// 清理
        /// </summary>
        public void Clean()
        {
            Singleton<EffectManager>.Instance.Clean(_order);
        }


    }
}
