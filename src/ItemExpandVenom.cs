/*
 * Sets ExpandVenomScaleFactor to 2 on pickup and back to 1 on timeout, raising the static event
 * both times so listeners can re-read the factor.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace jalvoLia
{
    public class ItemExpandVenom : ItemBase
    {
        /// <summary>
        /// The event is static, so it is shared by every instance and is not cleared in Clean,
        /// unlike the per-instance events.
        /// </summary>
        public static EventOnGetExpandVenomItem EventOnGetExpandVenomItem = new EventOnGetExpandVenomItem();

        protected override void OnClean()
        {
        }

        protected override void OnContinue()
        {
        }

        protected override void OnInit()
        {
        }

        protected override void OnPause()
        {
        }

        protected override void OnTimeOut()
        {
            GameGlobalData.ExpandVenomScaleFactor = 1f;
            EventOnGetExpandVenomItem.Invoke();
        }

        protected override void OnTouchPlayer(Player player)
        {
            GameGlobalData.ExpandVenomScaleFactor = 2f;
            EventOnGetExpandVenomItem.Invoke();
        }
    }
    public class EventOnGetExpandVenomItem : UnityEvent { }
}
