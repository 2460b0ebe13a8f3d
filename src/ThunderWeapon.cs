/*
 * Thunder weapon whose timer does not fire directly. Each tick only plays the rotate animation,
 * and bullets come from the public Fire method, which does nothing for the weapon in slot 1.
 * Unlike the base weapon, starting ignores the configured delay.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ThunderWeapon : Weapon
    {
        #region Public Variables

        public Animator anim;

        #endregion


        #region Private Variables
        private const string ANIM_ROUND = "ThunderRound";
        private const string ANIM_ROTATE = "ThunderRotate";
        private const string ANIM_SCALE = "ThunderScale";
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
        }

        public override void SetShooting(bool isShooting)
        {
            if (isShooting)
            {
                _timer = Timer.Register(_shooter.distance, OnComplete, null, true);
            }
            else
            {
                TimerCancel();
            }
        }
        protected override void OnComplete()
        {
            anim.Play(ANIM_ROTATE);
        }

        /// <summary>
        /// Slot 1 never fires through this method, whatever calls it.
        /// </summary>
        public void Fire()
        {
            if (_index!=1)
            {
                _shooter.Fire();
            }
        }

    }
}
