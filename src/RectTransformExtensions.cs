using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 面板滑入滑出
    /// </summary>
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Slides in from (x, y) to where the panel is now
        /// </summary>
        public static Tween SetDOAnchorPosIn(this RectTransform rt, float x, float y, float duration, float delay)
        {
            // The current position becomes the target. The panel then jumps to (x, y) and stays
            // there during the delay. Example: at (0,0) with x=-800 it slides from (-800,0) back
            // to (0,0).
            Vector3 place = rt.localPosition;
            rt.localPosition = new Vector3(x, y, place.z);
            return rt.DOLocalMove(place, duration).SetDelay(delay);
        }

        /// <summary>
        /// Slides out from where the panel is now to (x, y)
        /// </summary>
        public static Tween SetDOAnchorPosOut(this RectTransform rt, float x, float y, float duration, float delay)
        {
            // The panel stays in place during the delay, then moves to (x, y), keeping its z.
            Vector3 place = rt.localPosition;
            return rt.DOLocalMove(new Vector3(x, y, place.z), duration).SetDelay(delay);
        }
    }
}
