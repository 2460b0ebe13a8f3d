/*
 * Variant of ShooterChange that, before the usual setup, sets the bullet count to twice its value
 * but never below 50, so 10 becomes 50 and 30 becomes 60.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ShooterSuper : ShooterChange
    {

        private const float ADDFIRESPEED = 50;
        private const int BULLETTIMES = 2;//分叉数量

        protected override void Operation(ShooterVO vo)
        {
            vo.FireBulletCount = Mathf.Max(vo.FireBulletCount * 2, ADDFIRESPEED);
            base.Operation(vo);
        }
    }
}
