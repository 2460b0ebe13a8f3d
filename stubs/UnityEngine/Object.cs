// Stand-in for Unity's UnityEngine.Object (the engine cannot be had here): name, Unity's null test for
// destroyed objects, Destroy at the end of the frame, DestroyImmediate, and Instantiate cloning a whole
// hierarchy with every component (serialized fields copied, references inside the clone remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get
            {
                Component component = this as Component;
                if (component != null && component._gameObject != null)
                {
                    return component._gameObject._nameField;
                }
                return _name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && component._gameObject != null)
                {
                    component._gameObject._nameField = value;
                    return;
                }
                _name = value;
            }
        }

        internal string _nameField
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            // Equals here is plain reference identity, so a destroyed object does not equal null.
            // Unity's Equals applies the same null test as ==, so there a destroyed object does
            // equal null.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            PlayerLoop.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true);
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    // Instantiate: clones the hierarchy first, then copies the fields with references remapped, then runs
    // Awake/OnEnable on the new active objects, as Unity does.
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> _fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent, bool hasParent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            if (sourceObject == null && original is Component component)
            {
                sourceObject = component.gameObject;
            }
            if (sourceObject == null)
            {
                // Copies every instance field shallowly, serialized or not, so referenced
                // collections end up shared with the original. Unity's clone of such an object
                // carries over only its serialized data.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(sourceObject, map);
            clone._nameField = sourceObject.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component sourceComponent && !(sourceComponent is Transform))
                {
                    CopyFields(sourceComponent, (Component)pair.Value, map);
                }
            }

            Transform sourceTransform = sourceObject.transform;
            Transform cloneTransform = clone.transform;
            if (hasParent && parent != null)
            {
                cloneTransform._localPosition = sourceTransform._localPosition;
                cloneTransform._localRotation = sourceTransform._localRotation;
                cloneTransform._localScale = sourceTransform._localScale;
                cloneTransform.AttachTo(parent);
            }
            else
            {
                cloneTransform._localPosition = sourceTransform.position;
                cloneTransform._localRotation = sourceTransform.rotation;
                cloneTransform._localScale = sourceTransform._localScale;
            }

            PlayerLoop.EnterScene(clone);
            if (clone.activeInHierarchy)
            {
                PlayerLoop.Activate(clone);
            }
            if (original is Component)
            {
                return map[original];
            }
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform, source._placeholder);
            clone._activeSelf = source._activeSelf;
            clone._tag = source._tag;
            clone.layer = source.layer;
            clone._prefabPath = source._prefabPath;
            map[source] = clone;

            Transform st = source.transform;
            Transform ct = clone.transform;
            ct._localPosition = st._localPosition;
            ct._localRotation = st._localRotation;
            ct._localScale = st._localScale;
            if (st is RectTransform srt)
            {
                RectTransform crt = (RectTransform)ct;
                crt.sizeDelta = srt.sizeDelta;
                crt.pivot = srt.pivot;
            }
            map[st] = ct;

            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                clone.Attach(copy);
                map[c] = copy;
            }

            foreach (Transform child in st._children)
            {
                if (child._destroyed)
                {
                    continue;
                }
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform._parent = ct;
                ct._children.Add(childClone.transform);
            }
            return clone;
        }

        // Fields Unity would copy: every field of the engine's own types; public or [SerializeField]
        // fields of the project's types. The bookkeeping of Object/Component/Behaviour/MonoBehaviour is not copied.
        internal static List<FieldInfo> CopiedFields(Type type)
        {
            lock (_fieldCache)
            {
                if (_fieldCache.TryGetValue(type, out List<FieldInfo> cached))
                {
                    return cached;
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    bool engine = Placeholders.IsEngineType(t);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            continue;
                        }
                        if (engine || IsSerialized(f))
                        {
                            fields.Add(f);
                        }
                    }
                }
                _fieldCache[type] = fields;
                return fields;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                object value = f.GetValue(source);
                object current = f.GetValue(target);
                f.SetValue(target, CopyValue(value, current, f.FieldType, map, 0));
            }
        }

        private static object CopyValue(object value, object current, Type fieldType, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (value is Delegate || depth > 8)
            {
                return current;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), null, type.GetElementType(), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(element))
                {
                    return current;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, null, element, map, depth + 1));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Copies every writable field of the nested object, whether private or
                        // public and whether marked NonSerialized or not. Unity carries over only
                        // the public and SerializeField fields of a nested serializable class.
                        if (!f.IsInitOnly)
                        {
                            f.SetValue(copy, CopyValue(f.GetValue(value), f.GetValue(copy), f.FieldType, map, depth + 1));
                        }
                    }
                }
                return copy;
            }
            return current;
        }
    }
}
