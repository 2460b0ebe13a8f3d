/*
 * Fire-ball shooter that launches one bullet per shot at a random angle within the configured
 * range, scaled by the direction value.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterAngle : Shooter
    {
        #region Private Variables

        private float _angleMin;

        private float _angleMax;
        private float _moveDistance;

        #endregion

        public override void Fire()
        {

            FireBallBullet buttle = BulletManager.Instance.Spawn<FireBallBullet>(BulletType.FireBall, "GameObject/Bullet/FireBullet");
            buttle.SetProperty(_atk, _buttleSpeed);
            buttle.tran.localPosition = _shootPoint.position;
            // Random.Range with floats includes both ends. With the 5–10 range that FireBallWeapon
            // sets and a Dir of -1, the move value falls between -10 and -5.
            float angle = Random.Range(_angleMin, _angleMax);
            buttle.SetMoveSpeed(angle*_dir);
            buttle.ScaleTween();
            AudioManager.Instance.PlaySpeciSound("fu2");
        }

        protected override void Operation(ShooterVO vo)
        {
            _distance = vo.FireDistance;
            _atk = vo.FirePower;
            _buttleSpeed = vo.BulletMoveSpeed;
            _dir = vo.Dir;
            _angleMin = vo.AngleMin;
            _angleMax = vo.AngleMax;
        }
    }
}
