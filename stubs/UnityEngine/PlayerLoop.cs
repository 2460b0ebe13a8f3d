// Stand-in for Unity's player loop (the engine cannot be had here): the start calls PlayerLoop.Step once a
// frame. It keeps the scene's objects and behaviours, sends the Unity messages found by reflection
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...), steps the 2D physics before Update
// (and runs the Start calls pending after it), resumes coroutines and destroys at the end of the frame. An
// exception in a callback is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> _sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(float unscaledDeltaTime)
        {
            Time.unscaledDeltaTime = unscaledDeltaTime;
            // The delta is not clamped, unlike Unity, which caps deltaTime at
            // Time.maximumDeltaTime after a long frame.
            Time.deltaTime = unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += unscaledDeltaTime;
            Time.frameCount++;

            RunStarts();
            // as in Unity, the physics step and its trigger and collision messages come before Update, and the
            // Start calls still pending after it run before Update too
            Physics2D.Simulate(Time.deltaTime);
            RunStarts();
            // FixedUpdate is never sent by this loop, unlike Unity, which calls it before each
            // fixed physics step.
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour._started && IsRunning(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour._destroyed || behaviour._coroutines.Count == 0)
                {
                    continue;
                }
                foreach (Coroutine coroutine in behaviour._coroutines.ToArray())
                {
                    coroutine.Step();
                }
            }
            Animator.SendEndedEvents();
            foreach (MonoBehaviour behaviour in _behaviours.ToArray())
            {
                if (behaviour._started && IsRunning(behaviour))
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            DestroyPending();
            _behaviours.RemoveAll(b => b._destroyed);
            _sceneObjects.RemoveAll(g => g._destroyed);
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (!behaviour._started && behaviour._awakened && IsRunning(behaviour))
                    {
                        behaviour._started = true;
                        any = true;
                        // If Start returns an IEnumerator, the result is discarded here. Unity
                        // runs such a Start as a coroutine.
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour._destroyed && behaviour._enabled && behaviour._gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return _sceneObjects.ToArray();
        }

        // A new object, or a new clone's whole hierarchy, becomes part of the scene.
        internal static void EnterScene(GameObject go)
        {
            if (go._inScene)
            {
                return;
            }
            go._inScene = true;
            _sceneObjects.Add(go);
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour behaviour)
                {
                    Register(behaviour);
                }
            }
            foreach (Transform child in go._transform._children)
            {
                EnterScene(child.gameObject);
            }
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            if (!behaviour._registered)
            {
                behaviour._registered = true;
                _behaviours.Add(behaviour);
            }
        }

        // Awake (once) then OnEnable, for a behaviour on an active scene object.
        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (behaviour._destroyed)
            {
                return;
            }
            if (!behaviour._awakened)
            {
                behaviour._awakened = true;
                Send(behaviour, "Awake");
            }
            if (behaviour._enabled && !behaviour._onEnableCalled && !behaviour._destroyed && behaviour._gameObject.activeInHierarchy)
            {
                behaviour._onEnableCalled = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour behaviour && go.activeInHierarchy)
                {
                    Awaken(behaviour);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour._onEnableCalled)
                    {
                        behaviour._onEnableCalled = false;
                        Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            GameObject go = behaviour._gameObject;
            if (go == null || !go._inScene || !go.activeInHierarchy || behaviour._destroyed)
            {
                return;
            }
            if (behaviour._enabled)
            {
                Awaken(behaviour);
            }
            else if (behaviour._onEnableCalled)
            {
                behaviour._onEnableCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_pendingDestroy.Contains(obj))
            {
                _pendingDestroy.Add(obj);
            }
        }

        private static void DestroyPending()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object[] pending = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    if (!obj._destroyed)
                    {
                        DestroyNow(obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go._inScene && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                SendOnDestroy(go);
                go._transform.AttachTo(null);
                MarkDestroyed(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform destroys its whole GameObject here. Unity refuses to
                // destroy a Transform component and logs an error instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour._onEnableCalled)
                    {
                        behaviour._onEnableCalled = false;
                        Send(behaviour, "OnDisable");
                    }
                    if (behaviour._awakened)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                }
                if (c._gameObject != null)
                {
                    c._gameObject._components.Remove(c);
                }
                c._destroyed = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour behaviour && behaviour._awakened && go._inScene)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                SendOnDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
                if (c is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in go._transform._children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // Sends a Unity message to one behaviour, if its class (or a base) declares it.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            lock (_methods)
            {
                if (_methods.TryGetValue((type, name), out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // The parameter count must match exactly, so a message declared without
                        // its argument, such as a parameterless OnCollisionEnter2D, is never
                        // found. Unity also calls such a message without its argument.
                        if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethod)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                _methods[(type, name)] = found;
                return found;
            }
        }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run to their end first) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private float _resumeTime;
        private int _lastFrame = -1;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal void Step()
        {
            if (_done || _lastFrame == Time.frameCount)
            {
                return;
            }
            if (!Ready())
            {
                return;
            }
            _lastFrame = Time.frameCount;
            _wait = null;
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds seconds)
                {
                    _wait = seconds;
                    _resumeTime = Time.time + seconds._seconds;
                    return;
                }
                if (current is CustomYieldInstruction || current is Coroutine)
                {
                    _wait = current;
                    return;
                }
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = null;
                return;
            }
        }

        private bool Ready()
        {
            if (_wait is WaitForSeconds)
            {
                return Time.time >= _resumeTime;
            }
            if (_wait is CustomYieldInstruction custom)
            {
                try
                {
                    return !custom.keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return true;
                }
            }
            if (_wait is Coroutine other)
            {
                return other._done;
            }
            return true;
        }

        private void Finish()
        {
            _done = true;
            _owner._coroutines.Remove(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    // Waits while keepWaiting is true (WWW derives from it).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
