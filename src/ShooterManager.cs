/*
 * Factory that turns shooter settings into a concrete shooter by type. Each of the nine known
 * types maps to one class, which is constructed and initialized with the settings and the shoot
 * point. Any other type yields null, which RoleBase.SetShooter would then store as its shooter.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterManager : Singleton<ShooterManager>
    {
        #region Public Methods

        /// <summary>
        /// 生成射击器
        /// </summary>
        public Shooter Spawn(ShooterVO vo, Transform parent)
        {
            switch (vo.Type)
            {
                case ShooterType.Constant:
                    return Spawn<ShooterConstant>(vo, parent);
                case ShooterType.Change:
                    return Spawn<ShooterChange>(vo, parent);
                case ShooterType.Shot:
                    return Spawn<ShooterShot>(vo, parent);
                case ShooterType.Super:
                    return Spawn<ShooterSuper>(vo, parent);
                case ShooterType.GreenBall:
                    return Spawn<ShooterGreenBall>(vo, parent);
                case ShooterType.Angle:
                    return Spawn<ShooterAngle>(vo, parent);
                case ShooterType.Laser:
                    return Spawn<ShootLaser>(vo, parent);
                case ShooterType.Follow:
                    return Spawn<ShooterFollow>(vo, parent);
                case ShooterType.Thunder:
                    return Spawn<ShooterThunder>(vo, parent);
                default:
                    return null;
            }
        }

        #endregion
        /// <summary>
        /// The new() constraint lets the shooter be built without arguments. Init then applies the
        /// settings through the subclass's Operation and records the parent as the shoot point.
        /// </summary>
        private T Spawn<T>(ShooterVO vo, Transform parent) where T : Shooter, new()
        {
            T ret = new T();
            ret.Init(vo, parent);
            return ret;
        }
    }
}
