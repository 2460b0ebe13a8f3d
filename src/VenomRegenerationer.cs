/*
 * Venom that restores its own health on a timer and spins the children of CrossTran, tinting them
 * along with the base colour.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class VenomRegenerationer : VenomCommon
    {
        public Transform CrossTran;
        public SpriteRenderer[] CrossRenderers;
        public float HealPeriod = 0.5f;
        public float HealRating = 0.01f;

        protected float _healFactor = 1;
        protected float _timer;

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);

            _healFactor = 1;
            _timer = HealPeriod;
        }

        protected override void SetRotate()
        {
            // One full turn takes 2 seconds per DivideCount, so a DivideCount of 3 gives a 6
            // second revolution; killing first keeps tweens from stacking when this is called
            // again.
            var dur = 2 * _ballVO.DivideCount;
            foreach (Transform item in CrossTran)
            {
                item.DOKill();
                item.DORotate(item.transform.rotation.eulerAngles + new Vector3(0, 0, 360), dur, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            }
        }

        protected override void Update()
        {
            base.Update();
            if (!GetIsFullHitCount)
            {
                GetHealParticle.Play();
            }
            else{
                GetHealParticle.Stop();
            }

            // Counts down HealPeriod, then calls AddHPRating(HealRating) and restarts; with the
            // defaults that adds 0.01 about twice a second, and the resetting frame adds no time,
            // so the real period is slightly longer.
            if (_timer > 0)
            {
                _timer -= Time.deltaTime;
            }
            else
            {
                _timer = HealPeriod;
                AddHPRating(HealRating);
            }
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);

            foreach (var item in CrossRenderers)
            {
                item.color = color;
            }
        }
    }
}
