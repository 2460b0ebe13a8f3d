// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (the engine cannot be had here):
// component lookups through the GameObject, `enabled`, and coroutines run by the player loop (PlayerLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        /// <summary>
        /// Unlike Unity, which logs a warning when a MonoBehaviour is created with new rather than
        /// AddComponent, this stub accepts it silently. The gameObject property stays null until
        /// _gameObject is assigned.
        /// </summary>
        public Component()
        {
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject == null ? null : _gameObject._transform; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public Behaviour()
        {
        }

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    PlayerLoop.EnabledChanged(behaviour);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _registered;
        internal bool _awakened;
        internal bool _started;
        internal bool _onEnableCalled;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public MonoBehaviour()
        {
        }

        // Runs at once to the first yield, as Unity does; the loop resumes it (PlayerLoop.Step).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            _coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                coroutine._done = true;
            }
            _coroutines.Clear();
        }
    }
}
