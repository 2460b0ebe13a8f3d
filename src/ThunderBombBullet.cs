/*
 * Represents the blast left where a thunder bullet hits. SetProperty sets attack and scale and
 * plays the ThunderBulletBomb animation state. The first trigger contact turns off the range
 * collider so the blast stops registering hits, and Clean turns it back on so a pooled blast is
 * live again when reused.
 */
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// TUNDER BULLET BOMB
    /// </summary>
    public class ThunderBombBullet : Bullet
    {
        /// <summary>
        /// result range
        /// </summary>
        public Collider2D range;

        /// <summary>
        /// animation
        /// </summary>
        public Animator anim;

        private const string NAME = "ThunderBulletBomb";


        private void Awake()
        {
            AwakeInit();
        }


        /// <summary>
        /// 属性值设置
        /// </summary>
        /// <param name="atk"></param>
        /// <param name="scale"></param>
        public void SetProperty(float atk,float scale)
        {
            if(_atk != atk)
            {
                _atk = atk;
            }

            // Checking x alone is enough because the scale set here is always uniform.
            if(_tran.localScale.x != scale)
            {
                _tran.localScale = Vector2.one * scale;
            }


            anim.Play(NAME);
        }

       public override void OnTriggerLogic(float ballValue = 0)
       {
            range.enabled = false;
       }


        public override void Clean()
        {
            base.Clean();
            // The collider is re-enabled after the base cleanup.
            range.enabled = true;
        }


    }
}
