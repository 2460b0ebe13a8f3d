/*
 * Thunder shooter. Each shot spawns one thunder bullet at the shoot point with z set to zero,
 * passes it power, scale, net scale and the fire distance, and starts it. The same FireDistance
 * also serves as the firing interval.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterThunder : Shooter
    {
        #region Private Variables

        private float _scale;
        private float _netScale;
        private BulletType _type = BulletType.Thunder;
        private string _path = "GameObject/Bullet/ThunderBullet";
        #endregion
        public override void Fire()
        {

            ThunderBullet buttle = BulletManager.Instance.Spawn<ThunderBullet>(_type, _path);
            buttle.SetProperty(_atk, _scale, _netScale,_distance);
            buttle.tran.localPosition = new Vector3(_shootPoint.position.x, _shootPoint.position.y);
            buttle.OnStart();

        }

        protected override void Operation(ShooterVO vo)
        {
            _distance = vo.FireDistance;
            _atk = vo.FirePower;
            _scale = vo.FireScale;
            _netScale = vo.NetScale;
        }
    }
}
