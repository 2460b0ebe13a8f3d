/*
 * Drives a bouncing green ball bullet that climbs at a 20-degree tilt, flips the tilt at each side
 * wall and is removed at the top edge. SetProperty gives it hit points equal to its attack, and
 * each trigger hit subtracts the ball's value until the bullet can no longer absorb one. Init
 * starts an endless spin on the child sprite, and Clean kills that spin and any tweens on the
 * bullet itself.
 */
using UnityEngine;
using DG.Tweening;


namespace jalvoLia
{
    /// <summary>
    /// green ball
    /// </summary>
    public class GreenBallBullet : Bullet
    {

        /// <summary>
        /// angle
        /// </summary>
        private float _angle = 20;

        /// <summary>
        /// spriteRenderer
        /// </summary>
        private SpriteRenderer _renderer;

        /// <summary>
        /// 生命值
        /// </summary>
        private float _hp = 0;        

        /// <summary>
        /// 宽度的一半
        /// </summary>
        private float _wideHalf = 0;

        private const string TAG_BARR = "Player";


        private void Awake()
        {
            AwakeInit();            
            var sprRenderers = this.GetComponentsInChildren<SpriteRenderer>();
            // The first SpriteRenderer found in the children is taken as the spinning sprite; its
            // pixel width over 100 gives world units, e.g. 80 px gives 0.8 and a half width of
            // 0.4.
            _renderer = sprRenderers[0];
            float wide = _renderer.sprite.textureRect.width/100;
            _wideHalf = wide / 2f;
        }

        // Update is called once per frame
        void Update()
        {
            if (isDirty == false)
            {
                Moving();               
            }          
        }

        /// <summary>
        /// init
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Spins the sprite, not the bullet, by 30 degrees per second with incremental loops,
            // so it turns forever without changing the movement direction; Clean must kill it.
            _renderer.transform.DOBlendableRotateBy(new Vector3(0,0,30),1,RotateMode.Fast).SetLoops(-1,LoopType.Incremental);
        }

        public override void OnTriggerLogic(float ballValue)
        {
            // Hit points act as a pool: with _hp 10, a ball of 4 leaves 6, another 4 leaves 2, and
            // a ball of 3 exceeds 2 and removes the bullet. A hit exactly equal to _hp leaves 0,
            // and the next positive hit removes it.
            if(_hp >= ballValue)
            {
                _hp -= ballValue;
            }
            else
            {
                Clean();
            }
        }
        

        public override void Clean()
        {
            _tran.DOKill();
            _renderer.transform.DOKill();
            base.Clean();
        }


        private void Moving()
        {
            var pos = _curMoveSpeed * Time.deltaTime;
            _tran.localPosition += pos;

            //view table
            if (_tran.localPosition.y >=  9.6f + _wideHalf)
            {
                Clean();
                return;
            }

            // The walls sit at ±5.4 less the half width, so the sprite's edge rather than its
            // centre meets them; e.g. a half width of 0.4 turns at x −5.0 and 5.0.
            if (_tran.localPosition.x < -5.4f + _wideHalf)
            {
                // At the left wall dir −1 gives −20 degrees, which tilts the velocity toward +x;
                // the right wall uses +20 to tilt toward −x. The position is not clamped, so the
                // same velocity is set again on each frame while the bullet stays past the wall.
                SetMoveSpeed(-1);
                return;
            }

            if (_tran.localPosition.x > 5.4f - _wideHalf)
            {
                SetMoveSpeed(1);
                return;
            }
        }

        public void SetMoveSpeed(float dir)
        {
            // Velocity is Vector3.up rotated by _angle times dir and scaled by _speed, so
            // SetProperty must run first; e.g. dir 1 and speed 5 gives about (−1.71, 4.70).
            Vector2 vel = Quaternion.Euler(0, 0, _angle * dir) * Vector3.up * _speed;
            _curMoveSpeed = vel;
        }

        public void SetProperty(float atk,float scale,float speed)
        {
            if (_atk != atk)
            {
                _atk = atk;
            }
            _speed = speed;
            if(_tran.localScale.x != scale)
            {                
                _tran.localScale =  Vector2.one * scale;
            }

            // Hit points reset to the attack value on every SetProperty, refilling a reused
            // bullet.
            _hp = atk;
        }

        /// <summary>
        /// play sound
        /// </summary>
        public override void PlaySound()
        {
            Singleton<AudioManager>.Instance.PlaySpeciSound("fu1");
        }
    }
}
