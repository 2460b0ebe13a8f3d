// Stand-in for Unity's UnityEngine.Resources and TextAsset (the engine cannot be had here). Text assets are
// read from Resources/PATH.json or .txt; every other asset is a blank placeholder. A prefab is a placeholder
// GameObject (an asset, out of the scene until instantiated) that answers structural questions with blank
// parts (Placeholders below), set up from Resources/Prefabs.txt (class=, tag=, layer=, trigger=, kinematic=,
// own= for serialized fields that are the root's own parts, event= for the Animator, inactive= for the
// children the prefab holds hidden).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            TextAsset text = LoadText(path);
            if (text != null)
            {
                return text;
            }
            // Unity returns null when no asset is at the path. Here, any path without a text file
            // gives a placeholder prefab, so this never returns null.
            return Placeholders.Prefab(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)LoadOf(path, typeof(T));
        }

        private static Object LoadOf(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                return LoadText(path);
            }
            if (type == typeof(Object))
            {
                return Load(path);
            }
            if (type == typeof(GameObject))
            {
                return Placeholders.Prefab(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Placeholders.PrefabComponent(path, type);
            }
            string key = type.FullName + ":" + path;
            if (!_assets.TryGetValue(key, out Object asset))
            {
                // Any other asset type gives a blank instance, made once for each type and path
                // and named after the path's last part. Unity returns null where no such asset
                // exists.
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                _assets[key] = asset;
            }
            return asset;
        }

        private static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            if (_assets.TryGetValue(key, out Object cached))
            {
                return (TextAsset)cached;
            }
            // Only .json and .txt files are searched, .json first, under the two roots in
            // FindFile. Unity's text assets also come from .bytes, .xml, .csv and other
            // extensions.
            string file = FindFile(path + ".json") ?? FindFile(path + ".txt");
            if (file == null)
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            _assets[key] = asset;
            return asset;
        }

        internal static string FindFile(string relativePath)
        {
            string[] roots =
            {
                Path.Combine(AppContext.BaseDirectory, "Resources"),
                Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets", "Resources")
            };
            foreach (string root in roots)
            {
                string file = Path.Combine(root, relativePath);
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }
    }

    // The blank parts a placeholder prefab answers with, and the setup Resources/Prefabs.txt gives them.
    internal static class Placeholders
    {
        private const int MaxBlankDepth = 3;
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<Type, Type> _concrete = new Dictionary<Type, Type>();
        private static Dictionary<string, Dictionary<string, string>> _table;

        internal static GameObject Prefab(string path)
        {
            if (_prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            Dictionary<string, string> entry = Entry(path);
            prefab = new GameObject(Path.GetFileName(path), true, PlaceholderKind.Root);
            prefab._prefabPath = path;
            _prefabs[path] = prefab;
            if (entry.TryGetValue("tag", out string tag))
            {
                prefab.tag = tag;
            }
            if (entry.TryGetValue("layer", out string layer))
            {
                prefab.layer = int.Parse(layer);
            }
            CircleCollider2D collider = prefab.AddComponent<CircleCollider2D>();
            collider.radius = 0.5f;
            if (entry.TryGetValue("trigger", out string trigger))
            {
                collider.isTrigger = trigger == "true";
            }
            if (entry.TryGetValue("kinematic", out string kinematic))
            {
                prefab.AddComponent<Rigidbody2D>().isKinematic = kinematic == "true";
            }
            if (entry.TryGetValue("class", out string className))
            {
                Type type = FindProjectType(className);
                if (type == null)
                {
                    Debug.LogError("Prefabs.txt: no class " + className + " for " + path);
                }
                else
                {
                    prefab.AddComponent(type);
                }
            }
            return prefab;
        }

        internal static Component PrefabComponent(string path, Type type)
        {
            GameObject prefab = Prefab(path);
            Component found = prefab.FindOwn(type);
            // Unity gives the prefab root's component of that type, or null if the root has none.
            // Here, a project component missing from the placeholder root is added to it instead.
            if (found == null && !IsEngineType(type) && !type.IsAbstract)
            {
                found = prefab.AddComponent(type);
            }
            return found ?? prefab.GetComponent(type);
        }

        private static Dictionary<string, string> Entry(string path)
        {
            if (_table == null)
            {
                _table = new Dictionary<string, Dictionary<string, string>>();
                string file = Resources.FindFile("Prefabs.txt");
                if (file != null)
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 0 || parts[0].StartsWith("#"))
                        {
                            continue;
                        }
                        Dictionary<string, string> values = new Dictionary<string, string>();
                        for (int i = 1; i < parts.Length; i++)
                        {
                            int eq = parts[i].IndexOf('=');
                            if (eq > 0)
                            {
                                values[parts[i].Substring(0, eq)] = parts[i].Substring(eq + 1);
                            }
                        }
                        _table[parts[0]] = values;
                    }
                }
            }
            return _table.TryGetValue(path, out Dictionary<string, string> entry) ? entry : new Dictionary<string, string>();
        }

        // The nearest object, itself or a parent, made from a prefab (its line in the table applies there), and the
        // path from that root down to the object; null out of any prefab.
        private static GameObject PrefabRoot(Transform t, out string path)
        {
            path = "";
            while (t != null && t.gameObject._prefabPath == null)
            {
                path = path.Length == 0 ? t.gameObject.name : t.gameObject.name + "/" + path;
                t = t._parent;
            }
            return t == null ? null : t.gameObject;
        }

        // The animation event a prefab's line names for a state (event=STATE:METHOD) and the prefab's root it goes to.
        internal static GameObject EventTarget(GameObject go, string state, out string method)
        {
            method = null;
            GameObject root = PrefabRoot(go.transform, out _);
            if (root != null && Entry(root._prefabPath).TryGetValue("event", out string value) && value.StartsWith(state + ":"))
            {
                method = value.Substring(state.Length + 1);
                return root;
            }
            return null;
        }

        private static Type FindProjectType(string name)
        {
            foreach (Type t in typeof(Placeholders).Assembly.GetTypes())
            {
                if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !IsEngineType(t))
                {
                    return t;
                }
            }
            return null;
        }

        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro");
        }

        // A concrete type to stand for an abstract engine type (a Collider2D is a circle).
        private static Type Concrete(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface)
            {
                return type;
            }
            if (type == typeof(Collider2D))
            {
                return typeof(CircleCollider2D);
            }
            if (_concrete.TryGetValue(type, out Type cached))
            {
                return cached;
            }
            Type found = null;
            foreach (Type t in typeof(Placeholders).Assembly.GetTypes())
            {
                if (!t.IsAbstract && type.IsAssignableFrom(t) && typeof(Component).IsAssignableFrom(t) && IsEngineType(t) == IsEngineType(type))
                {
                    found = t;
                    break;
                }
            }
            _concrete[type] = found;
            return found;
        }

        // GetComponent on a placeholder: an engine or UI part is added blank; on a blank child, any part.
        internal static Component OnDemand(GameObject go, Type type)
        {
            if (go._placeholder == PlaceholderKind.None || go._destroyed || !typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
            {
                return null;
            }
            if (type == typeof(RectTransform))
            {
                return go.MakeRectTransform();
            }
            if (type.IsInterface || !IsEngineType(type) && go._placeholder != PlaceholderKind.Blank)
            {
                return null;
            }
            Type concrete = Concrete(type);
            if (concrete == null || !typeof(Component).IsAssignableFrom(concrete))
            {
                return null;
            }
            // Unity's GetComponent returns null for a part the object lacks. Here, the type from
            // Concrete is added and returned, so a request for the abstract Collider2D yields a
            // new CircleCollider2D.
            return go.AddComponent(concrete);
        }

        // Transform.Find on a placeholder: a blank child with that name, made on demand and remembered.
        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject owner = parent.gameObject;
            if (owner._placeholder == PlaceholderKind.None || owner._destroyed)
            {
                return null;
            }
            // Unity's Transform.Find returns null for a missing child. A live placeholder instead
            // gets a new blank child here, inactive only if its prefab's line lists that path as
            // hidden, and it enters the scene when its owner is in it.
            GameObject blank = new GameObject(name, true, PlaceholderKind.Blank);
            blank.layer = owner.layer;
            blank._activeSelf = !HeldHidden(parent, name);
            blank.transform.AttachTo(parent);
            if (owner._inScene)
            {
                PlayerLoop.EnterScene(blank);
            }
            return blank.transform;
        }

        // A child the prefab's line names as held hidden (inactive=PATH,PATH, paths from the prefab's root).
        private static bool HeldHidden(Transform parent, string name)
        {
            GameObject root = PrefabRoot(parent, out string path);
            return root != null && Entry(root._prefabPath).TryGetValue("inactive", out string hidden)
                && Array.IndexOf(hidden.Split(','), path.Length == 0 ? name : path + "/" + name) >= 0;
        }

        // GetComponentsInChildren on a placeholder gives at least eight blanks of an engine or UI type.
        internal static bool EnsureEight(GameObject go, Type type, int count)
        {
            if (go._placeholder == PlaceholderKind.None || count >= 8 || !IsEngineType(type))
            {
                return false;
            }
            Type concrete = Concrete(type);
            if (concrete == null)
            {
                return false;
            }
            // Unity returns only the parts that exist. Here, the count is topped up to eight with
            // blank children named by type and index: with three SpriteRenderers found,
            // SpriteRenderer3 to SpriteRenderer7 are made.
            for (int i = count; i < 8; i++)
            {
                Transform child = BlankChild(go.transform, type.Name + i);
                child.gameObject.AddComponent(concrete);
            }
            return true;
        }

        // A project behaviour put on a placeholder: its null serialized references get blank children
        // (and a null string is empty, as Unity's serializer leaves it).
        internal static void FillSerializedFields(Component component)
        {
            Type type = component.GetType();
            if (IsEngineType(type) || BlankDepth(component.gameObject) >= MaxBlankDepth)
            {
                return;
            }
            string[] own = new string[0];
            GameObject go = component.gameObject;
            if (go._prefabPath != null && Entry(go._prefabPath).TryGetValue("own", out string ownFields))
            {
                own = ownFields.Split(',');
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(component) != null)
                    {
                        continue;
                    }
                    Type fieldType = f.FieldType;
                    if (Array.IndexOf(own, f.Name) >= 0)
                    {
                        f.SetValue(component, OwnPart(go, fieldType));
                    }
                    else if (fieldType == typeof(string))
                    {
                        f.SetValue(component, "");
                    }
                    else if (fieldType.IsArray && IsPart(fieldType.GetElementType()))
                    {
                        // Unity keeps a serialized array at the length it was saved with. Here, a
                        // null array of parts gets eight blanks, children named after the field
                        // and index, such as points0 to points7.
                        Type element = fieldType.GetElementType();
                        Array array = Array.CreateInstance(element, 8);
                        for (int i = 0; i < 8; i++)
                        {
                            array.SetValue(Blank(component.transform, f.Name + i, element), i);
                        }
                        f.SetValue(component, array);
                    }
                    else if (IsPart(fieldType))
                    {
                        // Unity leaves an unassigned serialized reference null. Here, it becomes a
                        // child named after the field, with the part added if that child lacks it.
                        f.SetValue(component, Blank(component.transform, f.Name, fieldType));
                    }
                }
            }
        }

        // A serialized field the prefab's line names as a part of the root itself (own=FIELD,FIELD); a collider
        // takes the place of the placeholder circle, a trigger if the circle was one.
        private static Component OwnPart(GameObject root, Type type)
        {
            Component part = root.FindOwn(type);
            if (part == null)
            {
                part = root.AddComponent(Concrete(type));
                if (part is Collider2D collider && root.FindOwn(typeof(CircleCollider2D)) is CircleCollider2D circle)
                {
                    collider.isTrigger = circle.isTrigger;
                    PlayerLoop.DestroyNow(circle);
                }
            }
            return part;
        }

        private static bool IsPart(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && Concrete(type) != null;
        }

        private static object Blank(Transform parent, string name, Type type)
        {
            Transform child = parent.Find(name);
            if (type == typeof(GameObject))
            {
                return child.gameObject;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                Transform tran = type == typeof(RectTransform) ? child.gameObject.MakeRectTransform() : child;
                // a serialized transform holds its points as children: eight blanks, as a serialized array holds eight
                for (int i = 0; i < 8; i++)
                {
                    tran.Find("Child" + i);
                }
                return tran;
            }
            Component existing = child.gameObject.FindOwn(type);
            return existing ?? child.gameObject.AddComponent(Concrete(type));
        }

        private static int BlankDepth(GameObject go)
        {
            int depth = 0;
            for (Transform t = go.transform; t != null && t.gameObject._placeholder == PlaceholderKind.Blank; t = t._parent)
            {
                depth++;
            }
            return depth;
        }
    }
}
