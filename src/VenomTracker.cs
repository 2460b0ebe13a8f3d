/*
 * Venom that grows a ring of tentacle sprites and, after a one second grace period on each
 * InitState, locks onto the first Player its scanner reports and steers toward it. Scanner stay
 * events set the target and extend the tentacles toward it; the removal of a Player clears the
 * target and pulls them back. Update widens the scan with DivideCount and, only while the game
 * state is Gaming, bends both the current and the origin move vectors toward the target.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class VenomTracker : VenomCommon
    {
        public VenomScanner Scanner;
        public Sprite TentacleSp;
        public Transform TentacleTran;

        protected bool _isTentaclesInited;
        protected Player _target;
        protected Vector2 _speedCache;
        protected bool _isPauseTracking;
        protected Sequence _pauseTrackingTimer;

        public int TentacleCount = 16;
        public float NormalStateRadius = 0.4f;
        public float TrackedStateRadius = 0.65f;
        public float AnimDuration = 0.3f;
        public float AnimInterval = 0.1f;
        public float ScanSmallestRadius = 3;

        protected List<SpriteRenderer> _tentacleRenderers = new List<SpriteRenderer>();

        public bool GetIsTracked{
            get => _target != null;
        }

        protected override void Awake()
        {
            base.Awake();
            Scanner.EventOnTargetStay.AddListener(OnPlayerStay);
            Scanner.EventOnRemoveTarget.AddListener(OnPlayerRemove);
        }

        protected override void InitState(BallVO ballVO)
        {
            // Tentacles are laid out before base initialisation so they exist at their resting
            // radius from the start.
            InitTentacles();
            base.InitState(ballVO);

            _target = null;

            // Tracking is ignored for one second; this timer is paused and resumed with the venom.
            _isPauseTracking = true;
            _pauseTrackingTimer = DOTween.Sequence();
            _pauseTrackingTimer.AppendInterval(1);
            _pauseTrackingTimer.AppendCallback(()=>{
                _isPauseTracking = false;
            });
        }

        public override void Pause()
        {
            base.Pause();
            if (_pauseTrackingTimer != null && _pauseTrackingTimer.IsActive()){
                _pauseTrackingTimer.Pause();
            }
        }

        public override void Continue()
        {
            base.Continue();
            if (_pauseTrackingTimer != null && _pauseTrackingTimer.IsActive()){
                _pauseTrackingTimer.Play();
            }
        }


        protected virtual void ClearTentacles()
        {
            foreach (Transform item in TentacleTran)
            {
                item.gameObject.SetActive(false);
            }
        }

        protected virtual void InitTentacles()
        {
            // With 16 tentacles each sits 2π/16 radians, or 22.5 degrees, from the next; tentacle
            // 4 sits at (0, 0.4) at the default radius.
            var radDelta = 2 * Mathf.PI / TentacleCount;

            for (int i = 0; i < TentacleCount; i++)
            {
                var x = Mathf.Cos(i * radDelta) * NormalStateRadius;
                var y = Mathf.Sin(i * radDelta) * NormalStateRadius;

                if (!_isTentaclesInited)
                {
                    // The first call creates the tentacles, named by index; later calls reactivate
                    // and reposition children by index, which assumes TentacleTran's children are
                    // exactly these, in creation order.
                    var newEmpty = new GameObject(i.ToString(), typeof(SpriteRenderer));
                    var newRender = newEmpty.GetComponent<SpriteRenderer>();
                    newRender.sprite = TentacleSp;
                    newRender.transform.SetParent(TentacleTran);
                    newRender.transform.localScale = Vector3.one * 0.6f;
                    newRender.transform.localPosition = new Vector3(x, y, 0);
                    // Radians are converted to degrees and 90 is subtracted so each tentacle's up
                    // points outward; tentacle 0 gets -90 degrees and faces +x.
                    newRender.transform.localRotation = Quaternion.Euler(0, 0, 57.2957795f * radDelta * i  - 90);
                    _tentacleRenderers.Add(newRender);
                }
                else
                {
                    var child = TentacleTran.GetChild(i);
                    child.gameObject.SetActive(true);
                    child.localPosition = new Vector3(x, y, 0);
                    child.localRotation = Quaternion.Euler(0, 0, 57.2957795f * radDelta * i  - 90);
                }
            }

            _isTentaclesInited = true;
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            foreach (var item in _tentacleRenderers)
            {
                item.color = color;
            }
        }

        protected override void Update()
        {
            base.Update();

            Scanner.Radius = ScanSmallestRadius * _ballVO.DivideCount;
            
            if (GetIsTracked && GameGlobalData.GameState == GameState.Gaming){
                // Both vectors keep their length and only turn toward the target, at a rate of
                // deltaTime times 5.
                _curMoveSpeed = Vector3.Slerp(_curMoveSpeed, _curMoveSpeed.magnitude * ((Vector2)_target.tran.position - (Vector2)transform.position).normalized, Time.deltaTime * 5);
                _originMoveSpeed = Vector3.Slerp(_originMoveSpeed, _originMoveSpeed.magnitude * ((Vector2)_target.tran.position - (Vector2)transform.position).normalized, Time.deltaTime * 5);
            }
        }

        protected void OnPlayerStay(GameObject go)
        {
            // Only the first Player reported is taken; later stay events leave the current target
            // in place.
            if (!_isPauseTracking){
                if (!GetIsTracked)
                {
                    _target = go.GetComponent<Player>();

                    if (_target != null)
                    {
                        PlayFindTargetAnim();
                    }
                }
            }

        }

        protected virtual void PlayFindTargetAnim()
        {
            var dir1 = (Vector2)(_target.tran.position - transform.position);
            var dir2 = (Vector2)transform.right;
            var angle = Vector2.SignedAngle(dir2, dir1);
            // Buckets the angle to the target, measured from this transform's right, into a
            // tentacle index: 50 degrees gives 2, and -50 gives (int)-2.2 = -2, wrapped to 14.
            var index = ((int)(angle / (360f / TentacleCount)) + TentacleCount) % TentacleCount;

            // Tentacles spread out from that index in both directions, each step 0.1 s later by
            // default, so with 16 tentacles the ripple reaches the far side (i = 8) after 0.8 s.
            for (int i = 0; i <= TentacleCount / 2; i++)
            {
                var tentacle = TentacleTran.GetChild((index + i) % TentacleCount);
                tentacle.DOLocalMove(tentacle.up * TrackedStateRadius, AnimDuration).SetDelay(i * AnimInterval);

                tentacle = TentacleTran.GetChild(((index - i) + TentacleCount) % TentacleCount);
                tentacle.DOLocalMove(tentacle.up * TrackedStateRadius, AnimDuration).SetDelay(i * AnimInterval);
            }

        }

        protected virtual void PlayMissTargetAnim()
        {
            foreach (Transform tentacle in TentacleTran)
            {
                // Killing first stops any extend tween still running, so the retract is not
                // overridden.
                tentacle.DOKill();
                tentacle.DOLocalMove(tentacle.up * NormalStateRadius, AnimDuration);
            }
        }

        private void LateUpdate()
        {
        }

        protected void OnPlayerRemove(GameObject go)
        {
            var target = go.GetComponent<Player>();
            // Any Player leaving range clears the target, but not during the initial grace period.
            if (!_isPauseTracking)
            if (target != null)
            {
                _target = null;
                PlayMissTargetAnim();
            }
        }
    }
}
