/*
 * Spawns pooled hit effects by type, using the enum value as the index into parallel arrays of
 * pool keys and prefab paths. An instance is reused from EffectManager when one is available, or
 * instantiated under the effect layer otherwise; it is then positioned and played if asked. One
 * overload returns the effect and leaves its scale alone; the other also sets a scale and returns
 * nothing. Common hits get a random rotation on their first sprite.
 */
using System;
using UnityEngine;


namespace jalvoLia
{
    /// <summary>
    /// 碰撞效果
    /// </summary>
    public class HitEffect
    {
        /// <summary>
        /// Enum order is tied to array position: Common (0) through Weapon_5 (4) map to the five
        /// entries of _orders and _resPaths. Null, at 5, has no entry and is rejected before
        /// indexing, so a new type needs both entries at the same position.
        /// </summary>
        public enum Type
        {
            Common,    //普通    
            Weapon_2,   //武器2
            Weapon_3,     //武器3
            Weapon_4,
            Weapon_5,
            Null, //没有		
        }


        private Transform _parent;

        private string[] _orders = new string[] {
            "hiteff_0",
            "weapon2_bomb",
            "hiteff_1",
            "hiteff_2",
            "hiteff_3"
        };

        /// <summary>
        /// 路径数组
        /// </summary>
        private string[] _resPaths = new string[]
        {
            "GameEffect/hiteff_0",
            "GameEffect/weapon2_bomb",
            "GameEffect/hiteff_1",
            "GameEffect/hiteff_2",
            "GameEffect/hiteff_3"
        };



        public HitEffect()
        {
            // Instances are created in bullet Awake methods, so the effect layer must exist before
            // those bullets are first instantiated.
            _parent = Singleton<UIViewManager>.Instance.GetLayerTran((int)UILayerOrder.Effect);
        }


        /// <summary>
        ///  生成碰撞效果
        /// </summary>
        /// <param name="type">大类型的大小球</param>
        /// <param name="pos">小球碰撞点</param>
        /// <param name="isPlay">true就播放，false就先初始值</param>
        /// <returns></returns>
        public EffectBehaviour Spawn(Vector2 pos, Type type, bool isPlay)
        {
            // Null returns before indexing, since index 5 is past the end of both arrays.
            if(type == Type.Null)
            {
                return null;
            }

            // E.g. Weapon_2 gives index 1, pool key weapon2_bomb and path GameEffect/weapon2_bomb.
            var index = (int)type;
            var effect = Singleton<EffectManager>.Instance.GetEffect(_orders[index]);
            if (effect == null)
            {
                effect = UnityEngine.Object.Instantiate(
                    Resources.Load<EffectBehaviour>(_resPaths[index]));
                effect.SetParent(_parent);
            }
            else
            {
                effect.gameObject.SetActive(true);
            }

            effect.Tran.localPosition = pos;
            //不规则的碰撞效果
            if(type == Type.Common)
            {
                // Random.Range with int arguments gives 0 to 359 degrees, applied through
                // GetSpriteRenderer(0) rather than the effect's own transform.
                effect.GetSpriteRenderer(0).localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
            }

            if (isPlay)
            {
                effect.Play();
            }
            return effect;
        }


        /// <summary>
        /// 生成碰撞效果------》缩放值不等于（1,1,1）的效果
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="scale"></param>
        /// <param name="type"></param>
        /// <param name="isPlay"></param>
        public void Spawn(Vector2 pos, Vector2 scale, Type type, bool isPlay)
        {
            if (type == Type.Null)
            {
                return;
            }

            var index = (int)type;
            var effect = Singleton<EffectManager>.Instance.GetEffect(_orders[index]);
            if (effect == null)
            {
                effect = UnityEngine.Object.Instantiate(
                    Resources.Load<EffectBehaviour>(_resPaths[index]));
                effect.SetParent(_parent);
            }
            else
            {
                effect.gameObject.SetActive(true);
            }

            effect.Tran.localPosition = pos;
            // The Vector2 scale converts to a Vector3 with z set to 0.
            effect.Tran.localScale = scale;
            //不规则的碰撞效果
            if (type == Type.Common)
            {
                effect.GetSpriteRenderer(0).localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
            }

            if (isPlay)
            {
                effect.Play();
            }
        }
    }
}
