/*
 * Spawns the level-up effect at a position, reusing the pooled instance under key upGradeEff or
 * loading the prefab as a GameObject, instantiating it and parenting its EffectBehaviour to the
 * effect layer, then plays it when asked.
 */
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 升级特效
    /// </summary>
    public class UpGradeEffect
    {
        /// <summary>
        /// 预制件名
        /// </summary>
        private string _order = "upGradeEff";

        /// <summary>
        /// 预制件路径
        /// </summary>
        private string _resPath = "GameEffect/upGradeEff";

        public UpGradeEffect()
        {
        }

        public void Spawn(Vector3 pos, bool isPlay)
        {
            var effect = Singleton<EffectManager>.Instance.GetEffect(_order);
            if (effect == null)
            {
                var prefab = Resources.Load(_resPath) as GameObject;
                var go = GameObject.Instantiate(prefab);
                // The prefab's root must carry an EffectBehaviour for SetParent to be called on
                // it.
                effect = go.GetComponent<EffectBehaviour>();
                effect.SetParent(Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect));
            }
            else
            {
                effect.gameObject.SetActive(true);
            }

            // Position is set on both new and reused instances; with isPlay false the effect is
            // shown but not played.
            effect.transform.localPosition = pos;
            if (isPlay)
            {
                effect.Play();
            }
        }
    }
}
