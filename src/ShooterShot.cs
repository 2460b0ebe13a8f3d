/*
 * Spread shooter. Each shot fires a straight row of small bullets, sized like ShooterChange with a
 * carried fraction, plus two extra bullets angled 30 degrees to each side. A shot with a row of 2
 * therefore spawns 4 bullets.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class ShooterShot : Shooter
    {
        #region Protected Variables

        protected float _curFireOffset;
        protected float _curfireCountFrame;

        #endregion

        #region Private Variables
        private const float ANGLE = 30f;
        #endregion


        public override void Fire()
        {
            // The fraction adds up across shots. Once the total exceeds 1 it drops by 1 and that
            // shot's row gets one extra bullet, so a fraction of 0.5 gives rows of 2, 2, 3.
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
                MoveLine(i);
            }
            MoveBias(1);
            MoveBias(-1);
        }

        #region Private Methods

        private void MoveLine(float index)
        {

            SmallBullet buttle = BulletManager.Instance.Spawn<SmallBullet>(GameGlobalData.PlayerBulletType, GameGlobalData.PlayerBulletResPath);
            buttle.SetPropter(_atk);
            Vector2 originPos = _shootPoint.position;
            buttle.tran.localPosition = originPos;
            buttle.tran.localRotation = Quaternion.identity;
            float length = index * buttle.wide;
            // With a row of 3, _moveIndex is 2, so bullet i moves first to x − 2·wideHalf +
            // i·wide, 1.5 above the shoot point, then climbs to y 11.
            float startBias = _moveIndex * buttle.wideHalf;
            Vector2 tarPos = new Vector2(originPos.x - startBias + length, originPos.y + 1.5f);
            buttle.tran.DOMove(tarPos, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                buttle.tran.DOMove(new Vector2(buttle.tran.localPosition.x, 11f), 1f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    // Tweens on the bullet are killed before it is marked dirty, so no leftover
                    // movement runs on it afterwards.
                    buttle.tran.DOKill(false);
                    buttle.isDirty = true;
                });
            });
        }

        private void MoveBias(float dir)
        {
            SmallBullet buttle = BulletManager.Instance.Spawn<SmallBullet>(GameGlobalData.PlayerBulletType, GameGlobalData.PlayerBulletResPath);
            buttle.SetPropter(_atk);
            Vector2 originPos = _shootPoint.position;
            buttle.tran.localPosition = originPos;
            buttle.tran.localRotation = Quaternion.Euler(0, 0, ANGLE * dir);
            // The rotated up vector times 12 sets the target. Dir 1 rotates 30 degrees
            // counterclockwise, giving an offset of about (-6, 10.39), so the bullet heads left to
            // a y of about 10.39 whatever the shoot point's height. Dir -1 mirrors it to the
            // right.
            Vector2 tarPos = buttle.tran.localRotation * Vector2.up * 12f + new Vector3(originPos.x, 0, 0);
            buttle.tran.DOMove(tarPos, 1f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                buttle.tran.DOKill(false);
                buttle.isDirty = true;
            });
        }

        #endregion

        protected override void Operation(ShooterVO vo)
        {
            _atk = vo.FirePower;
            // Example: FireBulletCount 4 and FireSpeedMax 0.5 give 0.2, so 2.5 bullets per 0.5
            // interval become a row of 2 plus a 0.5 fraction. If the value reaches FireSpeedMax,
            // each row is a single bullet at that longer interval.
            _distance = 0.8f / vo.FireBulletCount;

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
