// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions and TweenExtensions (DOTween is not served by
// any registry here): the chained settings, sequence building and the control calls the project uses.

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t.sequenceParent == null && !t.startupDone)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        // -1 loops forever
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t.sequenceParent == null && !t.startupDone)
            {
                t.loops = loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.sequenceParent == null && !t.startupDone)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            return t.SetAutoKill(true);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t.sequenceParent == null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        // Only the normal update exists here; isIndependentUpdate ignores Time.timeScale
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.InsertTween(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.InsertTween(s.LastInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            // Play, like Pause, only sets the flag, even on a killed tween, which DOTween leaves
            // alone with a warning.
            t.isPlaying = true;
            return t;
        }

        // Back to the start values (captured when it first played) and plays again
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!t.active)
            {
                return;
            }
            if (changeDelayTo >= 0)
            {
                t.delay = changeDelayTo;
            }
            t.Rewind(includeDelay);
            t.isPlaying = true;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }

        public static bool IsActive(this Tween t)
        {
            return t.active;
        }

        public static bool IsComplete(this Tween t)
        {
            // A killed tween answers false here with no warning, while DOTween logs one.
            return t.active && t.isComplete;
        }
    }
}
