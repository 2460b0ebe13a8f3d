// Stand-in for DOTween's core types (DG.Tweening.Tween, Tweener, Sequence, TweenCallback and the enums the
// project names); DOTween is not served by any registry here. A small tween engine: a tween plays on its
// own time line (delay, then duration times loops), run once a frame by TweenManager (DOTween.cs).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A tween is registered with TweenManager when it is built and plays on its own time line.
    /// Startup reads the start values on the first Goto, and Goto maps an elapsed time to a loop
    /// number and a position within it. A Sequence drives its nested tweens through that same Goto.
    /// Unlike DOTween, the enums carry only the members the project names: Ease has five of
    /// DOTween's many curves, RotateMode lacks LocalAxisAdd, PathMode lacks Ignore and TopDown2D,
    /// and UpdateType has only Normal.
    /// </summary>
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutQuad,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D,
        Sidescroller2D
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd
    }

    public enum UpdateType
    {
        Normal
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal object target;
        internal float delay;
        internal float duration;
        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isPlaying = true;
        internal bool active = true;
        internal bool isComplete;
        internal Sequence sequenceParent;
        internal bool startupDone;

        private float _delayElapsed;
        private bool _delayDone;
        private float _elapsed;
        private bool _playedOnce;

        protected Tween()
        {
            TweenManager.Add(this);
        }

        // Time of all loops, without the delay (infinite with -1 loops)
        internal float FullDuration
        {
            get
            {
                if (duration <= 0)
                {
                    return 0;
                }
                return loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);
            }
        }

        // Reads the start values from the target (once, when the tween first plays)
        protected abstract void Startup();

        // Sets the target for a position inside loop number `loop` (0 based)
        protected abstract void Apply(int loop, float position);

        // Moves a playing tween on by dt seconds, the delay first
        internal void Advance(float dt)
        {
            if (!_delayDone)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay)
                {
                    return;
                }
                dt = _delayElapsed - delay;
                _delayDone = true;
            }
            Goto(_elapsed + dt);
        }

        // Puts the tween at `elapsed` seconds after its delay, calling back OnStart, OnUpdate, OnComplete
        internal void Goto(float elapsed)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            if (!_playedOnce)
            {
                _playedOnce = true;
                TweenManager.Invoke(onStart);
                if (!active)
                {
                    return;
                }
            }
            float full = FullDuration;
            bool end = elapsed >= full;
            _elapsed = end ? full : elapsed;
            if (end)
            {
                Apply(loops < 0 ? 0 : Math.Max(loops, 1) - 1, duration);
            }
            else
            {
                int loop = (int)(elapsed / duration);
                Apply(loop, elapsed - loop * duration);
            }
            if (!active)
            {
                return;
            }
            TweenManager.Invoke(onUpdate);
            if (end && active)
            {
                isComplete = true;
                TweenManager.Invoke(onComplete);
                if (autoKill && sequenceParent == null)
                {
                    DoKill();
                }
            }
        }

        // Kill(complete): jumps to the end first (not with infinite loops), calling OnComplete
        internal void DoKill(bool complete)
        {
            if (complete)
            {
                DoComplete();
            }
            DoKill();
        }

        internal void DoComplete()
        {
            if (!active || isComplete || loops < 0)
            {
                return;
            }
            _delayDone = true;
            GotoEnd();
        }

        protected virtual void GotoEnd()
        {
            Goto(FullDuration);
        }

        // Back to the start values, ready to play again
        internal virtual void Rewind(bool includeDelay)
        {
            _delayElapsed = 0;
            _delayDone = !includeDelay;
            _elapsed = 0;
            _playedOnce = false;
            isComplete = false;
        }

        internal virtual void DoKill()
        {
            active = false;
        }

        // The eased fraction for a position in one loop: 0 at the start, 1 at the end
        internal float EasedFraction(float position)
        {
            float t = duration > 0 ? position / duration : 1;
            return Evaluate(easeType, t);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutQuad:
                    return -t * (t - 2);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((back + 1) * t + back) + 1;
                case Ease.InOutBack:
                    const float s = back * 1.525f;
                    t *= 2;
                    if (t < 1)
                    {
                        return 0.5f * (t * t * ((s + 1) * t - s));
                    }
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default:
                    return t;
            }
        }
    }

    // A tween of one value of a target: the shortcut gives how to read the start and how to set the value
    // for a progress p (0 = start, 1 = end value, 1 + n after n incremental loops)
    public class Tweener : Tween
    {
        private readonly Action _capture;
        private readonly Action<float> _set;

        internal Tweener(object target, float duration, Action capture, Action<float> set)
        {
            this.target = target;
            this.duration = duration;
            _capture = capture;
            _set = set;
        }

        protected override void Startup()
        {
            _capture();
        }

        protected override void Apply(int loop, float position)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = duration - position;
            }
            float p = EasedFraction(position);
            if (loopType == LoopType.Incremental)
            {
                p += loop;
            }
            _set(p);
        }

        internal override void Rewind(bool includeDelay)
        {
            base.Rewind(includeDelay);
            if (startupDone)
            {
                Apply(0, 0);
            }
        }
    }

    // A time line of tweens and callbacks; its nested tweens are driven by it, not by the manager
    public class Sequence : Tween
    {
        private class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastInsertTime;
        private int _appliedLoop;
        private bool _withCallbacks = true;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void InsertTween(float time, Tween tween)
        {
            if (tween == null || !tween.active || tween.sequenceParent != null)
            {
                return;
            }
            time += tween.delay;
            tween.delay = 0;
            tween.sequenceParent = this;
            tween.autoKill = false;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            _lastInsertTime = time;
            AddItem(new Item { time = time, tween = tween }, time + tween.FullDuration);
        }

        internal void InsertCallback(float time, TweenCallback callback)
        {
            _lastInsertTime = time;
            AddItem(new Item { time = time, callback = callback }, time);
        }

        internal void AddInterval(float interval)
        {
            _lastInsertTime = duration;
            duration += interval;
        }

        internal float LastInsertTime
        {
            get { return _lastInsertTime; }
        }

        private void AddItem(Item item, float end)
        {
            int index = _items.Count;
            while (index > 0 && _items[index - 1].time > item.time)
            {
                index--;
            }
            _items.Insert(index, item);
            if (end > duration)
            {
                duration = end;
            }
        }

        protected override void Startup()
        {
        }

        protected override void Apply(int loop, float position)
        {
            while (_appliedLoop < loop)
            {
                DriveTo(duration);
                if (!active)
                {
                    return;
                }
                ResetItems();
                _appliedLoop++;
            }
            DriveTo(duration > 0 ? EasedFraction(position) * duration : 0);
        }

        private void DriveTo(float time)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                Item item = _items[i];
                if (item.done || time < item.time)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.done = true;
                    if (_withCallbacks)
                    {
                        TweenManager.Invoke(item.callback);
                    }
                }
                else
                {
                    Tween tween = item.tween;
                    if (tween.active && TweenManager.TargetDestroyed(tween))
                    {
                        tween.DoKill();
                    }
                    if (tween.active)
                    {
                        tween.Goto(time - item.time);
                    }
                    item.done = !tween.active || tween.isComplete;
                }
                if (!active)
                {
                    return;
                }
            }
        }

        private void ResetItems()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].done = false;
                if (_items[i].tween != null && _items[i].tween.active)
                {
                    _items[i].tween.Rewind(false);
                }
            }
        }

        protected override void GotoEnd()
        {
            _withCallbacks = false;
            base.GotoEnd();
            _withCallbacks = true;
        }

        internal override void Rewind(bool includeDelay)
        {
            ResetItems();
            _appliedLoop = 0;
            base.Rewind(includeDelay);
        }

        internal override void DoKill()
        {
            base.DoKill();
            foreach (Item item in _items)
            {
                if (item.tween != null)
                {
                    item.tween.DoKill();
                }
            }
        }
    }
}
