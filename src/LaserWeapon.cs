/*
 * Laser weapon that runs the shared timed firing and also plays a point animation when the firing
 * timer starts. When firing stops, it resets that animation and the point's scale. The weapon in
 * slot 1 hides its thunder object and never starts a timer, so it does not fire.
 */
using UnityEngine;

namespace jalvoLia
{
    public class LaserWeapon : Weapon
    {
        #region Public Variables

        public AnimatorWidget anim;
        public GameObject shooterThunder;
        public Transform point; 

        #endregion

        #region Private Variables

        private const string ANIM_NAME = "Weapon3_PointAnim";
        private const string IDEL = "Idel";
        private int _index;

        #endregion

        private void Awake()
        {
            InitAwake();
        }

 
        public override void Init(int index, PlayerVO vo, Transform parent)
        {
            base.Init(index, vo, parent);
            _index = index;
            // Slot index 1 is treated as a non-firing instance, here and in SetShooting.
            if (index==1)
            {
                shooterThunder.gameObject.SetActive(false);
            }
        }

        public override void SetShooting(bool isShooting)
        {
            if (isShooting)
            {
 
                if (_index != 1)
                {
                    // Same rule as Weapon.SetShooting: a nonzero delay applies only when
                    // IsInterval is set, and then both the timer and the animation wait for it.
                    if (_delay != 0&&_isInterval)
                    {
                        _delayTimer = Timer.Register(_delay, () =>
                        {
                            _timer = Timer.Register(_shooter.distance, OnComplete, null, true);
                            anim.Play(ANIM_NAME);
                        });
                    }
                    else
                    {
                        _timer = Timer.Register(_shooter.distance, OnComplete, null, true);
                        anim.Play(ANIM_NAME);
                    }
                }
                
            }
            else
            {
                // Stopping applies to every slot, index 1 included, and leaves the point at scale
                // 0.2 in its idle animation.
                TimerCancel();
                Clean();
            }
        }

        private void Clean()
        {
            anim.Play(IDEL);
            point.localScale = Vector3.one * 0.2f;
        }
    }
}
