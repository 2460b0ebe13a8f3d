/*
 * Fires a fixed-size row of small bullets each shot, spread sideways around the shoot point. Each
 * bullet is then sent upward and marked dirty when it finishes.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    //传统 等间隔
    public class ShooterConstant : Shooter
    {
        public override void Fire()
        {
            for (int i = 0; i < _fireCountFrame; i++)
            {
                Move(i);
            }
        }

        #region Private Methods

        private void Move(float index)
        {
            SmallBullet buttle = BulletManager.Instance.Spawn<SmallBullet>(GameGlobalData.PlayerBulletType, GameGlobalData.PlayerBulletResPath);
            buttle.SetPropter(_atk);
            Vector2 originPos = _shootPoint.position;
            buttle.tran.localPosition = originPos;
            // Bullet i starts at x − _moveIndex·wideHalf + i·wide, one unit above the shoot point,
            // before the slower climb to y 11.
            float length = index * buttle.wide;
            float startBias = _moveIndex * buttle.wideHalf;
            Vector2 tarPos = new Vector2(originPos.x - startBias + length, originPos.y + 1f);
            buttle.tran.DOMove(tarPos, 0.05f).SetEase(Ease.Linear).OnComplete(() => 
            {
                buttle.tran.DOMove(new Vector2(buttle.tran.localPosition.x, 11f), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    buttle.isDirty = true;
                });
            });
        }

        #endregion
        protected override void Operation(ShooterVO vo)
        {
            _atk = vo.FirePower;
            _distance = 1f / vo.FireBulletCount;
            // Example: FireBulletCount 4 and FireSpeedMax 0.5 give 0.25, so Round(0.5/0.25) = 2
            // bullets every 0.5, with _moveIndex 1. With a count of 1 the interval stays 1 and one
            // bullet fires.
            if (_distance >= vo.FireSpeedMax)
            {
                _fireCountFrame = 1;
            }
            else
            {
                _fireCountFrame = Mathf.Round(vo.FireSpeedMax / _distance);
                _distance = vo.FireSpeedMax;
            }
            _moveIndex = _fireCountFrame - 1;
        }
    }
}
