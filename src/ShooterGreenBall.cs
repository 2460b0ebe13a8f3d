/*
 * Green-ball shooter. Each shot spawns one green-ball bullet at the shoot point with the
 * configured power, scale and speed, and sets its movement from the direction value. FireDistance
 * sets the firing interval.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterGreenBall : Shooter
    {
        #region Private Variables

        private float _scale;

        #endregion

        public override void Fire()
        {

            GreenBallBullet buttle = BulletManager.Instance.Spawn<GreenBallBullet>(BulletType.GreenBall, "GameObject/Bullet/GreenBallBullet");
            buttle.SetProperty(_atk, _scale, _buttleSpeed);
            buttle.tran.localPosition = _shootPoint.position;
            buttle.SetMoveSpeed(_dir);
        }

        protected override void Operation(ShooterVO vo)
        {
            _distance = vo.FireDistance;
            _atk = vo.FirePower;
            _scale = vo.FireScale;
            _buttleSpeed = vo.BulletMoveSpeed;
            _dir = vo.Dir;
        }
    }
}
