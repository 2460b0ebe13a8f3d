/*
 * Venom that alternates between normal speed and sprints on an endless DOTween loop: 2 s at factor
 * 1, then 2 s at factor 1.5, repeating every 4 s. The factor scales every movement step and the
 * spin duration of its two crosses, which are re-tweened at each switch.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class VenomSprinter : VenomCommon
    {
        public SpriteRenderer Cross1;
        public SpriteRenderer Cross2;

        protected Sequence _sprintProcess;
        protected float _cd = 2;
        protected float _sprintDuration = 2;
        protected float _speedFactor = 1;
        protected float _sprintFactor = 1.5f;

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            // Stopping first discards any sequence left from earlier use, so only one loop drives
            // the factor.
            StopSprint();
            StartSprint();
        }

        protected override void OnDie()
        {
            base.OnDie();
            StopSprint();
        }

        protected override void SetMovingPos(Vector3 pos)
        {
            base.SetMovingPos(pos * _speedFactor);
        }

        public override void Pause()
        {
            base.Pause();
            if (_sprintProcess != null && _sprintProcess.IsActive()){
                _sprintProcess.Pause();
            }
        }

        public override void Continue()
        {
            base.Continue();
            if (_sprintProcess != null && _sprintProcess.IsActive()){
                _sprintProcess.Play();
            }
        }

        public void StartSprint()
        {
            StopSprint();
            var seq = DOTween.Sequence();
            seq.AppendInterval(_cd);
            seq.AppendCallback(()=>{
                _speedFactor = _sprintFactor;
            });
            // Cross spin is recomputed right after each factor change so it uses the new value.
            seq.AppendCallback(SetCrossRotate);
            seq.AppendInterval(_sprintDuration);
            seq.AppendCallback(()=>{
                _speedFactor = 1;
            });
            seq.AppendCallback(SetCrossRotate);
            seq.SetLoops(-1).SetEase(Ease.Linear);
            _sprintProcess = seq;
        }

        public void StopSprint()
        {
            if (_sprintProcess != null){
                _sprintProcess.Kill();
            }
            _sprintProcess = null;
            // Resetting here keeps a sprint that is cut short from leaving the ball at 1.5 times
            // speed.
            _speedFactor = 1;
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);

            Cross1.color = color;
            Cross2.color = color;
        }


        protected override void SetRotate()
        {
            base.SetRotate();
            SetCrossRotate();
        }

        protected void SetCrossRotate()
        {
            // Seconds per turn grow with the factor: a DivideCount of 2 gives 4 s normally and 6 s
            // while sprinting. WorldAxisAdd with incremental loops adds another full turn each
            // loop.
            var dur = 2 * _ballVO.DivideCount * _speedFactor;
            DOTween.Kill(Cross1.transform);
            Cross1.transform.DORotate(new Vector3(0, 0, 360), dur, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);

            DOTween.Kill(Cross2.transform);
            Cross2.transform.DORotate(new Vector3(0, 0, -360), dur, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);
        }
    }
}
