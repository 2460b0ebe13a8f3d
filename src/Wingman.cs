/*
 * Escort that trails the leader and fires on a coroutine loop instead of a timer. Its Init only
 * reparents and fetches the leader, skipping the base naming and local reset. SetShooter must run
 * before shooting starts, because the loop uses the shooter and the wait built from its distance.
 */
using System.Collections;
using UnityEngine;

namespace jalvoLia
{
    public class Wingman : RoleBase
    {
        #region Private Variables

        private Transform _leader;
        private WaitForSeconds _waitForSeconds;

        #endregion

        private void Awake()
        {
            InitAwake();
        }

        void Update()
        {
            if (_leader != null)
            {
                // Moving 10% of the remaining gap each frame gives a smooth, lagging follow.
                _tran.localPosition = Vector2.Lerp(_tran.localPosition, _leader.localPosition, 0.1f);
            }
        }

        public override void Init(PlayerVO vo, Transform parent)
        {
            SetParent(parent);
            _leader = PlayerManager.Instance.GetLeader();
        }
        public override void SetShooter(ShooterVO vo, bool isChange = false)
        {
            if (_shooter == null)
            {
                _shooter = ShooterManager.Instance.Spawn(vo, _shooterTran);
            }
            else
            {
                _shooter.Reset(vo);
            }
            _waitForSeconds = new WaitForSeconds(_shooter.distance);
        }

        public void Stop()
        {
            SetShooting(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// This method hides rather than overrides the base one, so a call through a RoleBase
        /// reference runs the empty base version. Each true call starts its own loop, and no loop
        /// starts after a pass or a fail; false stops them all.
        /// </summary>
        public void SetShooting(bool isPlay)
        {
            if (isPlay)
            {
                if (GameGlobalData.GameState != GameState.Pass && GameGlobalData.GameState != GameState.Fail)
                {
                    StartCoroutine(ShootCoroutines());
                }
            }
            else
            {
                StopAllCoroutines();
            }
        }

        IEnumerator ShootCoroutines()
        {
            while (true)
            {
                // Fires immediately, then waits the shooter's distance before each following shot.
                _shooter.Fire();
                yield return _waitForSeconds;
            }
        }
    }
}
