/*
 * Circle sensor that, each LateUpdate, collects the distinct GameObjects whose colliders overlap
 * Radius on LayerMask. It raises EventOnTargetStay for each of them, then EventOnRemoveTarget for
 * those seen last frame but not now, then EventOnProcessTarget once. Listeners can rely on that
 * order: a frame's stay and remove callbacks are complete before processing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace jalvoLia
{
    public class VenomScanner : MonoBehaviour
    {
        public float Radius;
        public LayerMask LayerMask;
        public EventHealerScannerTargetStay EventOnTargetStay = new EventHealerScannerTargetStay();
        public EventHealerScannerRemoveTarget EventOnRemoveTarget = new EventHealerScannerRemoveTarget();
        public EventHealerScannerProcessTarget EventOnProcessTarget = new EventHealerScannerProcessTarget();

        protected List<GameObject> _foundVenoms = new List<GameObject>();
        protected List<GameObject> _cacheVenoms = new List<GameObject>();

        private void LateUpdate()
        {
            _foundVenoms = new List<GameObject>();

            var cols = Physics2D.OverlapCircleAll(transform.position, Radius, LayerMask);
            foreach (Collider2D item in cols)
            {
                // An object with several colliders in range is reported once.
                if (!_foundVenoms.Contains(item.gameObject)){
                    _foundVenoms.Add(item.gameObject);
                }
            }

            foreach (GameObject go in _foundVenoms)
            {
                EventOnTargetStay.Invoke(go);
            }

            foreach (GameObject venom in _cacheVenoms)
            {
                if (!_foundVenoms.Contains(venom)){
                    EventOnRemoveTarget.Invoke(venom);
                }
            }

            // The old list is emptied before being dropped; the new one is a fresh allocation each
            // frame, so clearing does not affect it.
            _cacheVenoms.Clear();
            _cacheVenoms = _foundVenoms;

            EventOnProcessTarget.Invoke();
        }
    }

    public class EventHealerScannerTargetStay : UnityEvent<GameObject>
    {

    }

    public class EventHealerScannerRemoveTarget : UnityEvent<GameObject>
    {
        
    }

    public class EventHealerScannerProcessTarget : UnityEvent
    {
        
    }
}
