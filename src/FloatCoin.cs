/*
 * Moves a pooled coin from a spawn point to a target with tweens. When the tween ends, Clean
 * optionally credits the coin's amount to the collected total and parks the object for reuse. A
 * SetInit overload must run before Moving on each reuse, since it marks the coin as in use and
 * decides whether Clean credits coins.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    public class FloatCoin : GameItem
    {
        private bool _isAddCoin;
        private int _count;
        public Animator anim;

        private void Awake()
        {
            AwakeInit();
        }

        public void SetInit(int count)
        {
            // Clearing _isDirty takes the coin out of the free set, so GameItemManager.Spawn stops
            // handing it out.
            _isDirty = false;
            _count = count;
            _isAddCoin = true;
        }
        public void SetInit()
        {
            _isDirty = false;
            // _count keeps any value from an earlier use, but it is not credited because
            // _isAddCoin is false.
            _isAddCoin = false;
        }

        public void Moving(Vector2 pos, float angle, float flyDuration)
        {
            Moving(pos, angle, flyDuration, GameGlobalData.CoinRecoverPos, 2.0f, 0.7f);
        }

        public void Moving(Vector2 pos, float duration, Vector3[] path)
        {
            _tran.localPosition = pos;
            // Clean is chained to the path's completion, so the coin returns to the pool as soon
            // as it arrives.
            _tran.DOPath(path, duration, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetAutoKill().OnComplete(Clean).SetEase(Ease.OutQuad);
            anim.enabled = true;
        }

        public void Moving(Vector2 pos, float angle, float flyDuration, Vector2 target, float preMoveCircleRadius = 2f, float preMoveDuration = 0.7f)
        {
            _tran.localPosition = pos;
            // First stage: move preMoveCircleRadius units from pos along up rotated by angle
            // degrees counter-clockwise (90 points to -x). The nested tween then flies to target
            // and cleans on arrival.
            _tran.DOMove(Quaternion.Euler(0, 0, angle) * Vector2.up * preMoveCircleRadius + _tran.localPosition, preMoveDuration).SetAutoKill().OnComplete(() =>
            {
                _tran.DOMove(target, flyDuration).SetAutoKill().OnComplete(Clean);
            }).SetEase(Ease.OutQuad);
            anim.enabled = true;
        }

        public override void Clean()
        {
            // Clean also runs when the pool clears the coin early, and the amount is still
            // credited then.
            if (_isAddCoin)
            {
                GameGlobalData.AddCurGetCoin(_count);
                Singleton<AudioManager>.Instance.PlaySpeciSound("coin");
            }
            // Killing the tweens stops a pending flight, so an early Clean cannot be followed by a
            // second Clean from a tween completion.
            _tran.DOKill();
            this.anim.enabled = false;
            base.Clean();
        }
    }
}
