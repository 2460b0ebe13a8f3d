/*
 * Handles the basic player bullet. Awake caches its first renderer and world width, and SetPropter
 * picks one of four sprites from two global flags, enhanced and coin. On any trigger hit it runs
 * the base hit logic and then cleans itself. wide and wideHalf expose the sprite's world width,
 * and Clean kills tweens on the bullet before the base cleanup.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    /// <summary>
    /// 属于外观的子弹----》它的伤害值，相对于小球本身的数值来说是按照百分比加成
    /// </summary>
    public class SmallBullet : Bullet
    {
        /// <summary>
        /// normal
        /// </summary>
        public Sprite NormalStateSp;

        /// <summary>
        /// enhanced
        /// </summary>
        public Sprite EnhancedStateSp;

        /// <summary>
        /// coin normal
        /// </summary>
        public Sprite CoinBulletStateSp;

        /// <summary>
        /// coin enhanced
        /// </summary>
        public Sprite EnhancedCoinBulletStateSp;

        /// <summary>
        /// sprite
        /// </summary>
        private SpriteRenderer _renderer;

        #region share
        /// <summary>
        /// 宽度
        /// </summary>
        private float _wide = 0;

        /// <summary>
        /// 宽度的一半
        /// </summary>
        private float _wideHalf = 0;


        public float wideHalf { get { return _wideHalf; } }

        public float wide { get { return _wide; } }
        #endregion


        private const string TAG_BARR = "Player";
        #region funciton

        private void Awake()
        {
            AwakeInit();
            this.type = BulletType.SmallBullet;
            _renderer = _renderers[0];
            // _renderers is filled by AwakeInit, so that call must come first; pixel width over
            // 100 gives world units, e.g. 32 px gives 0.32 and a half width of 0.16.
            _wide = _renderer.sprite.textureRect.width / 100;
            _wideHalf = _wide / 2f;
            isDirty = false;
        }

        private void Start()
        {
        }


        /// <summary>
        /// set bullet sprite
        /// </summary>
        public void SetPropter(float atk)
        {
            if (_atk != atk)
            {
                _atk = atk;
            }

            // The two flags select enhanced coin, enhanced, coin or normal, and are read on each
            // call, so the sprite follows the settings at the time of the call.
            if(GameGlobalData.IsPlayerBulletEnhanced)
            {
                if(GameGlobalData.IsPlayerCoinBullet)
                {
                    _renderer.sprite = EnhancedCoinBulletStateSp;
                }
                else
                {
                    _renderer.sprite = EnhancedStateSp;
                }
            }
            else
            {
                if(GameGlobalData.IsPlayerCoinBullet)
                {
                    _renderer.sprite = CoinBulletStateSp;
                }
                else
                {
                    _renderer.sprite = NormalStateSp;
                }
            }
        }

        public override void OnTriggerLogic(float ballValue = 0)
        {
            // Base logic runs before Clean, while the bullet still has its position and attack.
            base.OnTriggerLogic(ballValue);
            Clean();
        }


        public override void PlaySound()
        {
            Singleton<AudioManager>.Instance.PlaySpeciSound("hit");
        }

        public override void Clean()
        {
            _tran.DOKill();
            base.Clean();
        }

        #endregion



    }
}
