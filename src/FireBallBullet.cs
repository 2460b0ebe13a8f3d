/*
 * Moves a fireball in a straight line at a set angle each frame until it has climbed far enough,
 * leaves the play area or hits something, then returns it through Clean. Callers set attack and
 * speed with SetProperty, then direction with SetMoveSpeed, which reads _speed, and may start a
 * short scale-up with ScaleTween. Reaching the climb limit also spawns a Weapon_2 hit effect at
 * the bullet's position before cleaning.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    /// <summary>
    /// FireBall
    /// </summary>
    public class FireBallBullet : Bullet
    {
        /// <summary>
        /// sprite
        /// </summary>
        public SpriteRenderer sprRenderer;

        private float _wideHalf = 0;

        private float _topPos = 0;



        private Vector2 _scaleFrom = Vector2.zero;
        private Vector2 _scaleTo = Vector2.zero;

        private HitEffect _hitEffect;
        private float _moveDistance = 0;
        private HitEffect.Type _type;



        private void Awake()
        {
            AwakeInit();
            // Texture width in pixels over 100 gives world units; e.g. 64 px gives 0.64 and a half
            // width of 0.32, so the top limit becomes 9.92 and the sprite is fully past 9.6 before
            // removal.
            float wide = sprRenderer.sprite.textureRect.width / 100;
            _wideHalf = wide / 2;
            _topPos = 9.6f + _wideHalf;

            _scaleFrom = Vector2.one * 0.5f;
            _scaleTo = Vector2.one * 1.2f;
            _hitEffect = new HitEffect();
            _type = HitEffect.Type.Weapon_2;
        }



        // Update is called once per frame
        void Update()
        {
            if (isDirty == false)
            {
                Moving();               
            }           
        }



        public override void Clean()
        {
            // Kills the scale tween on _tran so a pooled fireball does not keep tweening after
            // reuse; _moveDistance is reset so the next flight counts from zero.
            _tran.DOKill();
            _moveDistance = 0;
            base.Clean();
        }

        /// <summary>
        /// Any trigger hit removes the fireball without spawning the hit effect.
        /// </summary>
        public override void OnTriggerLogic(float ballValue = 0)
        {
            Clean();
        }



        public void SetProperty(float atk,float speed)
        {
            if (_atk != atk)
            {
                _atk = atk;
            }
            _speed = speed;
        }

        public void ScaleTween()
        {
            _tran.localScale = _scaleFrom;
            _tran.DOScale(_scaleTo, 0.2f).SetAutoKill();
        }

        public void SetMoveSpeed(float angle)
        {
            _tran.localRotation = Quaternion.Euler(0,0,angle);
            // Vector3.up rotated by angle about z and scaled by _speed gives the per-second
            // velocity; e.g. angle 0 and speed 10 moves straight up at 10, and positive angles
            // tilt toward −x. SetProperty must run first or the previous _speed is used.
            _curMoveSpeed = Quaternion.Euler(0, 0, angle) * Vector3.up * _speed;
        }

        private void Moving()
        {
            var pos = _curMoveSpeed * Time.deltaTime;
            _tran.localPosition += pos;


            // Only the y displacement is accumulated, so sideways motion does not count toward the
            // 7-unit limit.
            _moveDistance += pos.y;
            if(_moveDistance>=7)
            {
                _hitEffect.Spawn(_tran.localPosition, _type, true);
                Clean();
                return;
            }

            if (_tran.localPosition.y >= _topPos)
            {
                Clean();
                return;
            }

            // The side bounds test the centre at ±5.4 without the half width.
            if (_tran.localPosition.x < (-5.4f))
            {
                Clean();
                return;
            }

            if (_tran.localPosition.x > 5.4f)
            {
                Clean();
                return;
            }
        }
    }
}
