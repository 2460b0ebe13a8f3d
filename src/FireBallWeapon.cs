/*
 * Fire-ball weapon that writes its fixed 5–10 launch angle range into the shooter settings before
 * the shared weapon setup uses them.
 */
using UnityEngine;

namespace jalvoLia
{
    public class FireBallWeapon : Weapon
    {
        private const float ANGLE_MIN = 5;
        private const float ANGLE_MAX = 10;

        private void Awake()
        {
            InitAwake();
        }

        public override void SetShooter(ShooterVO vo, bool isChange = false)
        {
            vo.AngleMin = ANGLE_MIN;
            vo.AngleMax = ANGLE_MAX;
            base.SetShooter(vo, isChange);
        }
    }
}
