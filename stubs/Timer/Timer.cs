// Stand-in for akbiggs/UnityTimer's Timer (global namespace): timers ticked once a frame by a hidden manager
// behaviour, in scaled game time (or unscaled with useRealTime); onUpdate gets the seconds elapsed in the current run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    private static TimerManager _manager;

    private readonly Action _onComplete;

    private readonly Action<float> _onUpdate;

    private readonly MonoBehaviour _autoDestroyOwner;

    private readonly bool _hasAutoDestroyOwner;

    private readonly int _startFrame;

    private float _elapsed;

    public float duration { get; private set; }

    public bool isLooped { get; set; }

    public bool usesRealTime { get; private set; }

    public bool isCompleted { get; private set; }

    public bool isPaused { get; private set; }

    public bool isCancelled { get; private set; }

    public bool isDone
    {
        get { return isCompleted || isCancelled || IsOwnerDestroyed(); }
    }

    private Timer(float duration, Action onComplete, Action<float> onUpdate, bool isLooped, bool usesRealTime, MonoBehaviour autoDestroyOwner)
    {
        this.duration = duration;
        _onComplete = onComplete;
        _onUpdate = onUpdate;
        this.isLooped = isLooped;
        this.usesRealTime = usesRealTime;
        _autoDestroyOwner = autoDestroyOwner;
        _hasAutoDestroyOwner = autoDestroyOwner != null;
        _startFrame = Time.frameCount;
    }

    public static Timer Register(float duration, Action onComplete, Action<float> onUpdate = null, bool isLooped = false, bool useRealTime = false, MonoBehaviour autoDestroyOwner = null)
    {
        // Only the static is checked, so a TimerManager already in the scene is not reused as
        // UnityTimer's Register does, and a new one is made whenever the static is null.
        if (_manager == null)
            _manager = new GameObject("TimerManager").AddComponent<TimerManager>();

        Timer timer = new Timer(duration, onComplete, onUpdate, isLooped, useRealTime, autoDestroyOwner);
        _manager.Add(timer);
        return timer;
    }

    public void Cancel()
    {
        if (isDone)
            return;
        isCancelled = true;
    }

    public void Pause()
    {
        if (isPaused || isDone)
            return;
        isPaused = true;
    }

    public void Resume()
    {
        if (!isPaused || isDone)
            return;
        isPaused = false;
    }

    private bool IsOwnerDestroyed()
    {
        return _hasAutoDestroyOwner && _autoDestroyOwner == null;
    }

    private void Tick()
    {
        if (isDone || isPaused)
            return;

        // As UnityTimer's start time: a timer made this frame has no time elapsed yet.
        if (Time.frameCount != _startFrame)
            _elapsed += usesRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        bool reached = _elapsed >= duration;

        if (_onUpdate != null)
            Call(() => _onUpdate(reached ? duration : _elapsed));

        if (!reached || isDone)
            return;

        if (isLooped)
            _elapsed = 0f;
        else
            isCompleted = true;

        if (_onComplete != null)
            Call(_onComplete);
    }

    private static void Call(Action callback)
    {
        // Each callback is guarded here: an exception is logged and the remaining timers still
        // tick this frame, while UnityTimer calls its callbacks unguarded.
        try
        {
            callback();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    // The hidden behaviour whose Update ticks every timer; a timer registered in a timer's callback starts next frame.
    private class TimerManager : MonoBehaviour
    {
        private readonly List<Timer> _timers = new List<Timer>();

        private readonly List<Timer> _timersToAdd = new List<Timer>();

        public void Add(Timer timer)
        {
            _timersToAdd.Add(timer);
        }

        private void Update()
        {
            _timers.AddRange(_timersToAdd);
            _timersToAdd.Clear();

            foreach (Timer timer in _timers)
                timer.Tick();

            _timers.RemoveAll(t => t.isDone);
        }
    }
}
