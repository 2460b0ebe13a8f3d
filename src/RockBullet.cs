/*
 * Drives a homing rocket through three per-frame states held in _logicAction. StateStart waits
 * DELAYTIME, StateClimb eases speed up to a fraction of full speed, and Moving steers toward a
 * barrier from BallManger and accelerates until the rocket leaves the vertical bounds. Nothing
 * moves until StartFollow sets the first state, because Update only runs a non-null action. A
 * trigger hit spawns a RockBombBullet with the stored bomb attack and scale, plays a sound and
 * cleans the rocket. _curTime is each state's timer and is reset at every transition.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace jalvoLia
{
    /// <summary>
    /// 点赞的子弹
    /// </summary>
    public class RockBullet : Bullet
    {
 
        private const string VENOM = "Venom";

        /// <summary>
        /// 一直叠加的时间，计算使用
        /// </summary>
        private float _curTime = 0;

        /// <summary>
        /// 一直变化的速度值(开始的偏移量)
        /// </summary>
        private   float _speedOffset = 0;

        /// <summary>
        /// 事件
        /// </summary>
        private Action _logicAction = null;

        /// <summary>
        /// 目标跟随
        /// </summary>
        private Transform _follow = null;

        /// <summary>
        /// 自动开始延时
        /// </summary>
        private const float DELAYTIME = 0.5f;


        /// <summary>
        /// 当前速度
        /// </summary>
        private float _curSpeed;

        #region bomb
        /// <summary>
        /// 炸弹的攻击力
        /// </summary>
        private float _bombAtk = 0;

        /// <summary>
        /// 炸弹的爆炸大小
        /// </summary>
        private float _bombScale = 0;

        #endregion

        private void Awake()
        {
            AwakeInit();
        }

        // Update is called once per frame
        void Update()
        {
            if (isDirty == false && _logicAction != null)
            {
                _logicAction();
            }
        }



        /// <summary>
        /// set property
        /// </summary>
        /// <param name="atk">攻击力</param>
        /// <param name="scale">小球的缩放</param>
        /// <param name="speed"></param>
        public void SetProperty(float atk, float scale,  float speed)
        {
            // The attack is kept as the bomb's attack for the spawned blast, not as the rocket's
            // own _atk, which Clean sets to 0.
            if(_bombAtk != atk)
            {
                _bombAtk = atk;
            }
            _bombScale = scale;
            _speed = speed;
            // The climb target is speed times DELAYTIME/5, one tenth of full speed; e.g. speed 8
            // gives 0.8.
            _speedOffset = _speed * (DELAYTIME / 5);
        }


        public void StartFollow(float dir)
        {
            // Rotation is reset so the climb goes straight up.
            _tran.localRotation = Quaternion.identity;
            _logicAction = StateStart;
        }

        public override void OnTriggerLogic(float ballValue = 0)
        {
            Bombing();
            Singleton<AudioManager>.Instance.PlaySpeciSound("fu4");
            Clean();
        }

        /// <summary>
        /// Resets timing, speed and target but leaves _logicAction as it was, so StartFollow must
        /// be called to restart from StateStart.
        /// </summary>
        public override void Clean()
        {
            _curTime = 0;
            _atk = 0;
            _curSpeed = 0;

            _follow = null;
            base.Clean();
        }


        /// <summary>
        /// bomb effect
        /// </summary>
        private void Bombing()
        {
            // The blast comes from BulletManager's pool by type, takes the bomb values from
            // SetProperty and is placed at the rocket's position.
            var bullet = Singleton<BulletManager>.Instance.Spawn<RockBombBullet>(BulletType.RocketBomb, "GameObject/Bullet/RocketBombBullet");
            bullet.SetProperty(_bombAtk, _bombScale);
            bullet.OnStart(_tran.localPosition);
        }


        /// <summary>
        /// moving
        /// </summary>
        private void Moving()
        {
            // Bounds are checked before moving, so the rocket is removed on the frame after it
            // passes ±9.6.
            if (_tran.localPosition.y >= 9.6f || _tran.localPosition.y <= -9.6f )
            {
                Clean();
                return;
            }

            _curTime += Time.deltaTime;
            //if there is follow target
            if (_follow != null && _follow.gameObject.activeSelf)
            {
                // The heading is measured from straight up. Vector2.Angle is unsigned, so it is
                // negated when the target is to the right, since a positive z rotation turns up
                // toward −x; e.g. a target up and right at 45 degrees gives −45.
                var dir = (_follow.localPosition - tran.localPosition).normalized;
                var angle = Vector2.Angle(Vector2.up, dir);
                if (tran.localPosition.x < _follow.localPosition.x)
                {
                    angle = -angle;
                }

                // The Lerp factor grows by 0.1 per second of _curTime, so the turn starts gentle
                // and tightens, snapping fully after 10 seconds on the same target.
                _tran.localRotation = Quaternion.Lerp(_tran.localRotation, Quaternion.Euler(0,0,angle), _curTime * 0.1f);
            }
            else//if not
            {
                // With no live target a new one is requested every frame. Finding one resets
                // _curTime to 0, restarting steering and acceleration gently; finding none sets it
                // to 1, so speed goes straight to full.
                _follow = Singleton<BallManger>.Instance.GetBarrierTran();
                if (_follow != null)
                {
                    _curTime = 0;
                }
                else
                {
                    _curTime = 1;
                }
            }

            // Mathf.Lerp clamps its factor to 0..1, so once _curTime reaches 1 the speed equals
            // _speed.
            _curSpeed = Mathf.Lerp(_curSpeed, _speed, _curTime);
            // Here _curMoveSpeed holds this frame's displacement, already multiplied by deltaTime,
            // unlike the per-second velocity other bullets store in it.
            _curMoveSpeed = _tran.localRotation * Vector3.up * _curSpeed * Time.deltaTime;
            _tran.localPosition += _curMoveSpeed;
        }

        /// <summary>
        /// state start
        /// </summary>
        private void StateStart()
        {
            _curTime += Time.deltaTime;
            if (_curTime >= DELAYTIME)
            {
                _curTime = 0;
                _logicAction = StateClimb;
            }
        }


        /// <summary>
        /// state climb
        /// </summary>
        private void StateClimb()
        {
            _curTime += Time.deltaTime;
            _curSpeed = Mathf.Lerp(_curSpeed, _speedOffset, _curTime);
            // Lerp toward _speedOffset reaches it exactly when _curTime hits 1, so the climb lasts
            // at most about one second.
            if (_curSpeed >= _speedOffset)
            {
                _curTime = 0;
                // The target is fetched once here; Moving fetches again whenever it is missing or
                // inactive.
                _follow = Singleton<BallManger>.Instance.GetBarrierTran();
                _logicAction = Moving;
            }

            _curMoveSpeed = _tran.localRotation * Vector3.up * _curSpeed * Time.deltaTime;
            _tran.localPosition += _curMoveSpeed;
        }
    }
}
