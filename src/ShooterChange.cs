/*
 * Fires a spread row of small bullets per shot. A fractional bullets-per-interval rate is carried
 * between shots, so the row size alternates to match the average. Operation splits the count and
 * maximum rate into a whole count plus a fraction. Fire adds up the fraction and adds one bullet
 * when the total passes 1.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    //渐变加速
    public class ShooterChange : Shooter
    {
        #region Protected Variables

        protected float _curFireOffset;
        protected float _curfireCountFrame;

        #endregion

        #region  Private Variables

        private float _power;

        #endregion

        public override void Fire()
        {
            // Example: 2.5 bullets per interval gives a fraction of 0.5. Running totals of 0.5,
            // 1.0 and 1.5 produce rows of 2, 2, then 3, since only a total above 1 adds a bullet.
            _curFireOffset += _fireOffset;
            if (_curFireOffset > 1)
            {
                _curFireOffset--;
                _curfireCountFrame = _fireCountFrame + 1;
            }
            else
            {
                _curfireCountFrame = _fireCountFrame;
            }
            _moveIndex = _curfireCountFrame - 1;

            for (int i = 0; i < _curfireCountFrame; i++)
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
            buttle.tran.localRotation = Quaternion.identity;
            float length = index * buttle.wide;
            // Row layout: for 3 bullets _moveIndex is 2, so bullet i first jumps to x − 2·wideHalf
            // + i·wide, 1.5 above the shoot point. It then rises to y 11 and is cleaned.
            float startBias = _moveIndex * buttle.wideHalf;
            Vector2 tarPos = new Vector2(originPos.x - startBias + length, originPos.y + 1.5f);
            buttle.tran.DOMove(tarPos, 0.1f).OnComplete(() => 
            {
                buttle.tran.DOMove(new Vector2(buttle.tran.localPosition.x, 11f), _buttleSpeed).OnComplete(buttle.Clean);
            });
        }

        #endregion

        protected override void Operation(ShooterVO vo)
        {
            _atk = vo.FirePower;
            _buttleSpeed = vo.BulletMoveSpeed;
            _distance = 0.8f / vo.FireBulletCount;

            // Example: FireBulletCount 4 and FireSpeedMax 0.5 give 0.2, which is below 0.5, so
            // 0.5/0.2 = 2.5 bullets per 0.5 interval. A count of 1 gives 0.8 and a single bullet
            // every 0.8.
            if (_distance >= vo.FireSpeedMax)
            {
                _fireCountFrame = 1;
            }
            else
            {
                _fireCountFrame = vo.FireSpeedMax / _distance;
                float round = Mathf.Floor(_fireCountFrame);
                _fireOffset = _fireCountFrame - round;
                _fireCountFrame = round;
                _curFireOffset = 0;
                _distance = vo.FireSpeedMax;
            }


        }
    }
}
