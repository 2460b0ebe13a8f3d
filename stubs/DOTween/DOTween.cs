// Stand-in for DOTween's static DG.Tweening.DOTween and its update component (DOTween is not served by any
// registry here): on first use a hidden GameObject "[DOTween]" is made whose behaviour runs, once a frame,
// every playing tween that is not nested in a sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills the tweens of a target (the object a shortcut was called on); complete jumps them to the end first
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in TweenManager.Running())
            {
                if (ReferenceEquals(tween.target, targetOrId))
                {
                    tween.DoKill(complete);
                    count++;
                }
            }
            return count;
        }
    }

    // The behaviour on "[DOTween]" that the engine's player loop updates
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update();
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        internal static void Add(Tween tween)
        {
            if ((object)_component == null)
            {
                _component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            _tweens.Add(tween);
        }

        // The live tweens that are not nested in a sequence
        internal static List<Tween> Running()
        {
            return _tweens.FindAll(t => t.active && t.sequenceParent == null);
        }

        // Runs the tweens that existed when this update began; those made meanwhile start on the next one
        internal static void Update()
        {
            foreach (Tween tween in Running())
            {
                if (!tween.active || tween.sequenceParent != null || !tween.isPlaying || tween.isComplete)
                {
                    continue;
                }
                if (TargetDestroyed(tween))
                {
                    tween.DoKill();
                    continue;
                }
                try
                {
                    tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            _tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        internal static bool TargetDestroyed(Tween tween)
        {
            UnityEngine.Object target = tween.target as UnityEngine.Object;
            return (object)target != null && target == null;
        }

        // Calls a callback; an exception in it is logged and the tweens go on
        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
