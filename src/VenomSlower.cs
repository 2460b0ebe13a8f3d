/*
 * Venom that slows one Player inside its scanner radius and draws a line from itself to that
 * player's head. The scanner's stay events pick the player, and its process event reapplies the
 * slow under the key VenomSlower every frame. The removal event or death restores speed and hides
 * the line.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    public class VenomSlower : VenomCommon
    {
        public LineSprite Line;
        public VenomScanner Scanner;

        protected Player _slowPlayer;

        protected float _scanSmallestRadius = 2;

        protected override void Awake()
        {
            base.Awake();
            Scanner.EventOnTargetStay.AddListener(OnTargetStay);
            Scanner.EventOnRemoveTarget.AddListener(OnRemoveTarget);
            Scanner.EventOnProcessTarget.AddListener(OnProcessTarget);
        }

        protected virtual void OnTargetStay(GameObject go)
        {
            var player = go.GetComponent<Player>();
            if (player != null){
                _slowPlayer = player;
            }
        }

        /// <summary>
        /// Only the player currently slowed is restored; other objects leaving range are ignored.
        /// </summary>
        protected virtual void OnRemoveTarget(GameObject go)
        {
            var player = go.GetComponent<Player>();
            if (player != null && _slowPlayer == player){
                RecoverPlayerSpeed();
            }
        }

        protected virtual void OnProcessTarget()
        {
            if (_slowPlayer != null)
            {
                _slowPlayer.SlowDown("VenomSlower", 0.07f);
                Line.Renderer.enabled = true;
                Line.SetPosition(0, (Vector2)transform.position);
                Line.SetPosition(1, (Vector2)_slowPlayer.TranHead.position);
            }
        }

        protected virtual void RecoverPlayerSpeed()
        {
            if (_slowPlayer != null)
            {
                _slowPlayer.RecoverSpeed("VenomSlower");
                Line.Renderer.enabled = false;
                _slowPlayer = null;
            }
        }

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            // The line object stays active but its renderer stays hidden until OnProcessTarget has
            // a player to draw to.
            Line.Renderer.enabled = false;
            Line.gameObject.SetActive(true);
        }

        protected override void OnDie()
        {
            base.OnDie();
            RecoverPlayerSpeed();
        }

        protected override void Update()
        {
            base.Update();

            // Scan radius by DivideCount: 1 gives 3.5, 2 gives 5, and larger counts give 2 per
            // count, so 3 gives 6. Update runs before the scanner's LateUpdate, so the new radius
            // applies in the same frame.
            if (_ballVO.DivideCount == 1){
                Scanner.Radius = 3.5f;
            }
            else if (_ballVO.DivideCount == 2){
                Scanner.Radius = 5;
            }
            else{
                Scanner.Radius = _scanSmallestRadius * _ballVO.DivideCount;
            }
        }

        public override void Pause()
        {
            base.Pause();
            Line.gameObject.SetActive(false);
        }

        public override void Continue()
        {
            base.Continue();
            Line.gameObject.SetActive(true);
        }
    }
}
