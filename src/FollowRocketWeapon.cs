/*
 * Rocket weapon that hides its visible rocket each time it fires and shows it again after a delay
 * of 2. At most one reveal timer is pending at a time.
 */
using UnityEngine;

namespace jalvoLia
{
    public class FollowRocketWeapon : Weapon
    {
        #region Public Variables

        public GameObject ObjRocket;

        #endregion

        #region Private Variables

        private const float SHOW_BULLET_DISTANCE = 2f;
        private Timer _showBulletTimer;
        #endregion

        private void Awake()
        {
            InitAwake();
        }

        public override void Init(int index, PlayerVO vo, Transform parent)
        {
            base.Init(index, vo, parent);
            
        }

        protected override void OnComplete()
        {
            base.OnComplete();
            ObjRocket.SetActive(false);
            // Cancelling the earlier reveal timer first means only the newest shot schedules the
            // rocket's return.
            if (_showBulletTimer != null&&!_showBulletTimer.isCancelled)
            {
                _showBulletTimer.Cancel();
            }
            _showBulletTimer = Timer.Register(SHOW_BULLET_DISTANCE, SetBulletActive);
        }

        protected override void TimerCancel()
        {
            base.TimerCancel();
            // When firing stops while a reveal is still pending, the rocket is shown at once so it
            // is not left hidden.
            if (_showBulletTimer != null && !_showBulletTimer.isCancelled)
            {
                _showBulletTimer.Cancel();
                SetBulletActive();
            }
        }

        void SetBulletActive()
        {
            ObjRocket.SetActive(true);
        }
    }
}
