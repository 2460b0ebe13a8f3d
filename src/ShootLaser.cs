/*
 * Laser shooter. Each shot spawns one laser bullet at the shoot point with z set to zero, gives it
 * the fire power and a width taken from FireScale, and plays a sound. FireDistance becomes the
 * firing interval.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShootLaser : Shooter
    {
        #region Private Variables

        private float _laseWide;

        #endregion

        public override void Fire()
        {

            LaserBullet buttle = BulletManager.Instance.Spawn<LaserBullet>(BulletType.Lase, "GameObject/Bullet/LaserBullet");
            buttle.SetProperty(_atk);
            buttle.tran.localPosition = new Vector3(_shootPoint.position.x, _shootPoint.position.y);
            buttle.SetSize(_laseWide);
            AudioManager.Instance.PlaySpeciSound("fu3");
        }

        protected override void Operation(ShooterVO vo)
        {
            _distance = vo.FireDistance;
            _atk = vo.FirePower;
            _laseWide = vo.FireScale;
        }
    }
}
