/*
 * Rocket shooter. Each shot spawns one rocket bullet at the shoot point, passes it power, scale
 * and move speed, and starts it following with the direction value. FireDistance sets the interval
 * between shots.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterFollow : Shooter
    {
        #region Private Variables

        private float _scale;
        private const string PATH = "GameObject/Bullet/RocketBullet";
        private BulletType _type = BulletType.Rocket;

        #endregion

        public override void Fire()
        {
            RockBullet buttle = BulletManager.Instance.Spawn<RockBullet>(_type, PATH);
            buttle.SetProperty(_atk, _scale, _buttleSpeed);
            buttle.tran.localPosition = _shootPoint.position;
            buttle.StartFollow(_dir);

        }

        protected override void Operation(ShooterVO vo)
        {
            _atk = vo.FirePower;
            _scale = vo.FireScale;
            _buttleSpeed = vo.BulletMoveSpeed;
            _distance = vo.FireDistance;
            _dir = vo.Dir;
        }
    }
}
