/*
 * Venom that, unless its DivideCount is 1, periodically releases VenomSpawner children from its
 * Head, each sent off in a randomised direction and briefly stopped before moving on. Movement is
 * scaled by _spawningSpeed and _preMoveSpeed, so the DOTween sequences drive motion by setting
 * those factors. Pause and Continue control both sequences alongside the base behaviour, and OnDie
 * kills them. The body turns to face opposite its motion.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    public class VenomSpawner : VenomCommon
    {
        public Transform Body;
        public Transform Head;

        protected bool _isSpawningPaused;
        protected Sequence m_preMoveSeq;
        protected Sequence m_spawningSeq;
        protected float _spawnPeriod = 5;
        protected int _divideID = 16;
        protected float _spawningTimeInterval = 0.5f;
        protected int _spawnCount = 6;
        protected int _spawnPeriodCount = 2;
        protected float _spawningSpeed = 1;
        protected float _preMoveTime = 0.17f;
        protected float _pausePreMoveTime = 0.8f;
        protected float _preMoveSpeed = 1;
        protected float _spawnRandomAngle = 45;
        protected float _parallelAngleLimit = 5;

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            _spawningSpeed = 1;
            if (_ballVO.DivideCount != 1){
                SpawnChildren();               
            }
            _preMoveSpeed = 1;
        }

        /// <summary>
        /// Child motion pattern: full speed for 0.17 s, stopped for 0.8 s through a zero
        /// _preMoveSpeed, then full speed again.
        /// </summary>
        public virtual void StartPauseMoveAnim()
        {
            _preMoveSpeed = 1;
            var seq = DOTween.Sequence();
            seq.AppendInterval(_preMoveTime);
            seq.AppendCallback(()=>{
                _preMoveSpeed = 0;
            });
            seq.AppendInterval(_pausePreMoveTime);
            seq.AppendCallback(()=>{
                _preMoveSpeed = 1;
            });
            m_preMoveSeq = seq;
        }

        protected virtual void SpawnChildren()
        {
            // With the defaults each loop waits 5 s and then spawns 6 children 0.5 s apart, 8 s
            // per loop; two loops give 12 children over 16 s.
            var seq = DOTween.Sequence();
            seq.AppendInterval(_spawnPeriod);
            for (int i = 0; i < _spawnCount; i++)
            {
                seq.AppendCallback(SpawnChild);
                seq.AppendInterval(_spawningTimeInterval);
            }
            seq.SetLoops(_spawnPeriodCount).SetEase(Ease.Linear);
            m_spawningSeq = seq;
        }

        protected virtual void SpawnChild()
        {
            // The child's hit count is 5% of this one's, rounded up, so 100 becomes 5 and 10
            // becomes 1; the result is used as a VenomSpawner.
            var one = Singleton<BallManger>.Instance.CreateOne(Head.position, _divideID, Mathf.Ceil(_ballVO.HitCount * 0.05f), 1);
            var child = one as VenomSpawner;

            var quat = Quaternion.Euler(0, 0, Random.Range(-_spawnRandomAngle, _spawnRandomAngle));
            // Keeps the parent's heading but uses the child's own initial speed magnitude, then
            // turns it by up to 45 degrees either way.
            var spd = (Vector2)_curMoveSpeed.normalized * child.GetInitMoveSpeed.magnitude;
            var dir = quat * (Vector3)spd;
            var angle = Vector2.SignedAngle(Vector2.right, dir);

            // 平行
            if (angle < _parallelAngleLimit && angle >= 0){
                dir = Quaternion.Euler(0, 0, _parallelAngleLimit) * dir;
            }
            else if (angle > -_parallelAngleLimit && angle < 0){
                dir = Quaternion.Euler(0, 0, -_parallelAngleLimit) * dir;
            }
            else if (angle > 180 - _parallelAngleLimit && angle <= 180){
                dir = Quaternion.Euler(0, 0, -_parallelAngleLimit) * dir;
            }
            else if (angle < -180 + _parallelAngleLimit && angle >= -180){
                dir = Quaternion.Euler(0, 0, _parallelAngleLimit) * dir;
            }

            child.SetMoveSpeed(Quaternion.identity, dir);
            child.StartPauseMoveAnim();
        }

        protected override void SetRotate()
        {
            var dur = 2 * _ballVO.DivideCount;
            DOTween.Kill(RotateQiu);
            RotateQiu.transform.DORotate(RotateQiu.transform.rotation.eulerAngles + new Vector3(0, 0, 360), dur, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        }

        protected override void Update()
        {
            base.Update();
            // Slerps the body's up toward the reverse of the move vector at a rate of deltaTime
            // times 20.
            Body.transform.up =  Vector3.Slerp(Body.transform.up, -_curMoveSpeed, Time.deltaTime * 20);
        }

        protected override void SetMovingPos(Vector3 pos)
        {
            // A _preMoveSpeed of 0 zeroes the movement step, which is how the stop phase halts the
            // child.
            base.SetMovingPos(pos * _spawningSpeed * _preMoveSpeed);
        }

        public override void Pause()
        {
            base.Pause();
            if (m_preMoveSeq != null && m_preMoveSeq.IsActive()){
                m_preMoveSeq.Pause();
            }
            if (m_spawningSeq != null && m_spawningSeq.IsActive()){
                m_spawningSeq.Pause();
            }
            _isSpawningPaused = true;
        }

        public override void Continue()
        {
            base.Continue();
            if (m_preMoveSeq != null && m_preMoveSeq.IsActive()){
                m_preMoveSeq.Play();
            }
            if (m_spawningSeq != null && m_spawningSeq.IsActive()){
                m_spawningSeq.Play();
            }
            _isSpawningPaused = false;
        }

        protected override void OnDie()
        {
            base.OnDie();

            // Killing and nulling both sequences stops further spawns and speed changes after
            // death, and the null checks in Pause and Continue then skip them.
            if (m_preMoveSeq != null){
                m_preMoveSeq.Kill();
            }
            m_preMoveSeq = null;

            if (m_spawningSeq != null){
                m_spawningSeq.Kill();
            }
            m_spawningSeq = null;
        }
    }
}
