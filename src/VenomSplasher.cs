/*
 * Venom whose first two sprites spin in opposite directions at their own periods while their
 * children pulse in scale, and which releases one ball moving straight up when it divides.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class VenomSplasher : VenomCommon
    {
        public float RotatePeriod1 = 7;
        public float RotatePeriod2 = 13;

        protected override void SetRotate()
        {
            base.SetRotate();

            // Needs at least two entries in sprRenderers; with the defaults they turn once per 7 s
            // and once per 13 s.
            DOTween.Kill(sprRenderers[0].transform);
            sprRenderers[0].transform.DORotate(sprRenderers[0].transform.rotation.eulerAngles + new Vector3(0, 0, 360), RotatePeriod1, RotateMode.FastBeyond360).SetLoops(-1);

            DOTween.Kill(sprRenderers[1].transform);
            sprRenderers[1].transform.DORotate(sprRenderers[1].transform.rotation.eulerAngles + new Vector3(0, 0, -360), RotatePeriod2, RotateMode.FastBeyond360).SetLoops(-1);

            DOTween.Kill(RotateQiu);
            RotateQiu.transform.DORotate(RotateQiu.transform.rotation.eulerAngles + new Vector3(0, 0, 360), 2 * _ballVO.DivideCount, RotateMode.FastBeyond360).SetLoops(-1);

            foreach (var item in sprRenderers)
            {
                foreach (Transform item2 in item.transform)
                {
                    item2.DOKill();
                    item2.localScale = Vector3.one;
                    // Integer Random.Range excludes the upper bound, so each pulse takes 2 or 3 s;
                    // scale is reset to 1 first so repeated calls start from the same size.
                    item2.DOScale(0.5f, 2 + UnityEngine.Random.Range(0, 2)).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }

        protected override void StartDivide()
        {
            base.StartDivide();
            // The new ball gets half this one's hit count, so 30 gives 15.
            var one = Singleton<BallManger>.Instance.CreateOne(_tran.localPosition, _ballVO.DivideID, _ballVO.HitCount / 2f, 0);   
            var child = one as VenomCommon;
            child.SetMoveSpeed(Quaternion.identity, Vector2.up * child.GetBallVO.MoveSpeed);
        }
    }
}
