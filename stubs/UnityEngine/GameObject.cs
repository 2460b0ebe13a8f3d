// Stand-in for Unity's UnityEngine.GameObject (the engine cannot be had here): components, active state,
// tag and layer, GameObject.Find; placeholder prefabs (see Resources.cs) answer with blank parts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum PlaceholderKind
    {
        None,
        Root,
        Blank
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _inScene;
        internal PlaceholderKind _placeholder;
        internal string _tag = "Untagged";
        internal string _prefabPath;
        private int _layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, PlaceholderKind.None)
        {
            PlayerLoop.EnterScene(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // Not yet in the scene: for clones under construction and for placeholder assets.
        internal GameObject(string name, bool rectTransform, PlaceholderKind placeholder)
        {
            _nameField = name;
            _placeholder = placeholder;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            _transform = t;
            Attach(t);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is kept, while Unity throws a UnityException for a tag not defined in the
            // Tag Manager.
            set { _tag = value; }
        }

        public int layer
        {
            get { return _layer; }
            // Any int is kept, while Unity logs an error for a layer outside 0 to 31.
            set { _layer = value; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform._parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!_inScene)
            {
                return;
            }
            bool now = activeInHierarchy;
            if (was && !now)
            {
                PlayerLoop.Deactivate(this);
            }
            else if (!was && now)
            {
                PlayerLoop.Activate(this);
            }
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // A Transform type hands back the object's existing Transform, where Unity refuses a
            // second Transform and returns null.
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    MakeRectTransform();
                }
                return _transform;
            }
            if (NeedsRectTransform(type))
            {
                MakeRectTransform();
            }
            // RequireComponent and DisallowMultipleComponent are not read: Unity adds required
            // components first and refuses a second disallowed one, while here the type is just
            // created and attached.
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (_placeholder != PlaceholderKind.None)
            {
                Placeholders.FillSerializedFields(component);
            }
            if (_inScene && component is MonoBehaviour behaviour)
            {
                PlayerLoop.Register(behaviour);
                if (activeInHierarchy)
                {
                    PlayerLoop.Awaken(behaviour);
                }
            }
            return component;
        }

        private static bool NeedsRectTransform(Type type)
        {
            string ns = type.Namespace ?? "";
            return ns == "UnityEngine.UI" || ns == "TMPro" || type.Name == "Canvas" || type.Name == "CanvasGroup";
        }

        // Unity swaps the Transform for a RectTransform when a UI part is added.
        internal RectTransform MakeRectTransform()
        {
            if (_transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = _transform;
            RectTransform rect = new RectTransform();
            rect._gameObject = this;
            rect._localPosition = old._localPosition;
            rect._localRotation = old._localRotation;
            rect._localScale = old._localScale;
            rect._parent = old._parent;
            if (old._parent != null)
            {
                int index = old._parent._children.IndexOf(old);
                old._parent._children[index] = rect;
            }
            foreach (Transform child in old._children)
            {
                child._parent = rect;
                rect._children.Add(child);
            }
            old._children.Clear();
            _components[_components.IndexOf(old)] = rect;
            _transform = rect;
            old._destroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindOwn(type);
            if (found == null)
            {
                // Where Unity answers null for a missing component, the lookup here falls to
                // Placeholders.OnDemand.
                found = Placeholders.OnDemand(this, type);
            }
            return found;
        }

        internal Component FindOwn(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component found = FindInChildren(typeof(T), includeInactive);
            if (found == null)
            {
                found = Placeholders.OnDemand(this, typeof(T));
            }
            return (T)(object)found;
        }

        private Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && _inScene)
            {
                return null;
            }
            if (!includeInactive && !_activeSelf)
            {
                return null;
            }
            Component own = FindOwn(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in _transform._children)
            {
                Component found = child.gameObject.FindInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list);
            if (Placeholders.EnsureEight(this, typeof(T), list.Count))
            {
                list.Clear();
                CollectInChildren(typeof(T), includeInactive, list);
            }
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !_activeSelf)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        // Active scene objects only: a plain name anywhere, or a path from a root object.
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != first)
                {
                    continue;
                }
                if (name.StartsWith("/") && go._transform._parent != null)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform found = go._transform.FindExisting(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }
}
