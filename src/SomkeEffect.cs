/*
 * Places the smoke effect, reusing the pooled instance under key SOMKE or loading the prefab as a
 * GameObject, instantiating it and taking its EffectBehaviour. Spawn only places and shows the
 * instance; it has no Play call.
 */
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 击败boss的时候--------会消失的烟雾
    /// </summary>
    public class SomkeEffect
    {
        /// <summary>
        /// 父节点
        /// </summary>
        private Transform _parent;

        private string _order = "SOMKE";

        /// <summary>
        /// 预制件路径
        /// </summary>
        private string _resPath = "GameEffect/smoke";

        public SomkeEffect()
        {
            // The parent is looked up once at construction, so the effect layer must exist by
            // then.
            _parent = Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect);
        }


        public void Spawn(Vector3 pos)
        {
            var effect = Singleton<EffectManager>.Instance.GetEffect(_order);
            if (effect == null)
            {
                var prefab = Resources.Load(_resPath) as GameObject;
                var go = GameObject.Instantiate(prefab);
                // The prefab's root must carry an EffectBehaviour, since SetParent is called on
                // the result.
                effect = go.GetComponent<EffectBehaviour>();
                effect.SetParent(_parent);
            }
            else
            {
                effect.gameObject.SetActive(true);
            }
            effect.transform.localPosition = pos;
        }


    }
}
