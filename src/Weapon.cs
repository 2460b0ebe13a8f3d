/*
 * Base weapon that fires its shooter on a timer whose duration is the shooter's distance,
 * optionally after a start delay, and stops by cancelling both timers. The per-slot delay and
 * interval flag come from the player's weapon list, so Init needs a valid index.
 */
using UnityEngine;

namespace jalvoLia
{
    public class Weapon : RoleBase
    {
        #region Protected Variables

        protected Timer _timer;
        protected Timer _delayTimer;
        protected float _delay;
        protected bool _isInterval;

        #endregion

        public virtual void Init(int index, PlayerVO vo, Transform parent)
        {
            _delay =  vo.weapons[index].FireDistanceOffset;
            _isInterval = vo.weapons[index].IsInterval;
            base.Init(vo, parent);
        }
       

        public override void SetShooting(bool isShooting)
        {
            
            if (isShooting)
            {
                
                // The delay applies only when it is nonzero and IsInterval is set. Stopping during
                // the delay cancels it before the firing timer is ever registered.
                if (_delay != 0&&_isInterval)
                {
                    _delayTimer = Timer.Register(_delay, () => 
                    {
                        _timer = Timer.Register(_shooter.distance, OnComplete, null, true);
                    });
                }
                else
                {
                    _timer = Timer.Register(_shooter.distance, OnComplete, null, true);
                }
                
            }
            else
            {
                TimerCancel();
            }

        }

        protected override void SetParent(Transform parent, int orderInLayer = -1)
        {
            // Weapon sprites take their order from the sprite on the parent's parent, so an order
            // of 5 adds 5 to each sprite. Both ancestors and that SpriteRenderer must exist.
            int order = parent.parent.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
            base.SetParent(parent, order);
        }

        protected virtual void OnComplete()
        {
            _shooter.Fire();
        }

        protected virtual void TimerCancel()
        {
            if (_delayTimer != null && !_delayTimer.isCancelled)
            {
                _delayTimer.Cancel();
            }
            if (_timer != null && !_timer.isCancelled)
            {
                _timer.Cancel();
            }
        }
    }
}
