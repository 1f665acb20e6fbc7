// Stand-in for the Unity engine's Resources loading, prefab instantiation and serialized copies (Unity cannot run here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Reads Resources/<path>.json (or .txt) next to the program. A TextAsset is the text; a ScriptableObject is a JSON
    // object of its fields ("$type" names the class); a prefab is {"name", "components": [{"type", "fields"}],
    // "children"}, where "#A/B" wires a field to an object of the prefab and other strings in Object fields are
    // resource paths. Sprites, fonts and textures are blank placeholders.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string kind = KindOf(type);
            string key = kind + "|" + path;
            Object loaded;
            if (!cache.TryGetValue(key, out loaded))
            {
                loaded = LoadNew(path, type, kind, key);
            }
            if ((object)loaded == null || type.IsInstanceOfType(loaded))
            {
                return loaded;
            }
            var go = loaded as GameObject;
            return (object)go != null ? go.GetComponent(type) : null;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        // Any other Object type (Sprite, Font, Texture2D, TMP_FontAsset) is a placeholder: there is no art here.
        private static string KindOf(Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return "text";
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return "prefab";
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return "asset";
            }
            return "placeholder " + type.FullName;
        }

        private static Object LoadNew(string path, Type type, string kind, string key)
        {
            // A sprite, font or texture request never fails here: any path, even one with no file,
            // gives a new blank object named by the path, where Unity returns null for a path with
            // no asset.
            if (kind.StartsWith("placeholder"))
            {
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = path;
                cache[key] = placeholder;
                return placeholder;
            }
            string text = ReadFile(path);
            if (text == null)
            {
                return null;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (kind == "text")
            {
                var asset = new TextAsset(text);
                asset.name = name;
                cache[key] = asset;
                return asset;
            }
            var json = JObject.Parse(text);
            if (kind == "prefab")
            {
                return BuildPrefab(json, path, name, key);
            }
            return CreateAsset(json, type, name, key, path);
        }

        private static string ReadFile(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            foreach (var extension in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + extension))
                {
                    return File.ReadAllText(file + extension);
                }
            }
            return null;
        }

        // A ScriptableObject from a JSON object of its fields ("$type", a full class name, picks the concrete class).
        private static ScriptableObject CreateAsset(JObject json, Type requested, string name, string key, string where)
        {
            var type = json["$type"] != null ? FindType((string)json["$type"]) : requested;
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            cache[key] = asset;
            Populate(asset, type, json, null, where);
            return asset;
        }

        // Every type a resource names is in this assembly (the game and its stand-ins).
        private static Type FindType(string fullName)
        {
            return typeof(Resources).Assembly.GetType(fullName);
        }

        private class Prefab
        {
            public GameObject root;
            public string path;
            public readonly List<KeyValuePair<Component, JObject>> fields = new List<KeyValuePair<Component, JObject>>();
        }

        private static GameObject BuildPrefab(JObject json, string path, string name, string key)
        {
            var prefab = new Prefab();
            prefab.path = path;
            prefab.root = BuildObject(json, name, prefab, null);
            cache[key] = prefab.root;
            foreach (var pair in prefab.fields)
            {
                Populate(pair.Key, pair.Key.GetType(), pair.Value, prefab, path);
            }
            return prefab.root;
        }

        private static GameObject BuildObject(JObject json, string defaultName, Prefab prefab, Transform parent)
        {
            var go = new GameObject((string)json["name"] ?? defaultName, true);
            go.transform.SetParent(parent);
            if (json["active"] != null)
            {
                go.active = (bool)json["active"];
            }
            var position = json["position"] as JArray;
            if (position != null)
            {
                go.transform.position = new Vector3((float)position[0], (float)position[1], (float)position[2]);
            }
            var components = json["components"] as JArray;
            if (components != null)
            {
                foreach (var entry in components.OfType<JObject>())
                {
                    var component = (Component)Activator.CreateInstance(FindType((string)entry["type"]), true);
                    go.Attach(component);
                    var fields = entry["fields"] as JObject;
                    if (fields != null)
                    {
                        prefab.fields.Add(new KeyValuePair<Component, JObject>(component, fields));
                    }
                }
            }
            var children = json["children"] as JArray;
            if (children != null)
            {
                foreach (var child in children.OfType<JObject>())
                {
                    BuildObject(child, "GameObject", prefab, go.transform);
                }
            }
            return go;
        }

        private static void Populate(object target, Type type, JObject json, Prefab prefab, string where)
        {
            foreach (var property in json.Properties())
            {
                if (property.Name == "$type")
                {
                    continue;
                }
                var field = Fields.SerializedFields(type).FirstOrDefault(f => f.Name == property.Name);
                if (field == null)
                {
                    Debug.LogWarning("Resources: " + where + ": " + type.Name + " has no serialized field '" + property.Name + "'");
                    continue;
                }
                field.SetValue(target, ConvertToken(property.Value, field.FieldType, prefab, where));
            }
        }

        private static object ConvertToken(JToken token, Type type, Prefab prefab, string where)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ObjectReference((string)token, type, prefab, where);
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
            }
            if (type.IsArray)
            {
                var items = (JArray)token;
                var elementType = type.GetElementType();
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(ConvertToken(items[i], elementType, prefab, where), i);
                }
                return array;
            }
            var obj = token as JObject;
            if (obj != null)
            {
                object value = Activator.CreateInstance(type, true);
                Populate(value, type, obj, prefab, where);
                return value;
            }
            return token.ToObject(type);
        }

        // "#A/B" is an object of this prefab by its name path from the root; any other text is a resource path.
        private static object ObjectReference(string text, Type type, Prefab prefab, string where)
        {
            if (text.StartsWith("#"))
            {
                var go = FindInPrefab(prefab.root, text.Substring(1));
                if (go == null)
                {
                    Debug.LogWarning("Resources: " + where + ": no object '" + text + "' in the prefab");
                    return null;
                }
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            var loaded = Load(text, type);
            if (loaded == null)
            {
                Debug.LogWarning("Resources: " + where + ": resource '" + text + "' (" + type.Name + ") not found");
            }
            return loaded;
        }

        private static GameObject FindInPrefab(GameObject root, string path)
        {
            var current = root;
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var next = current.transform.children.FirstOrDefault(c => c.owner.name == part);
                if (next == null)
                {
                    return null;
                }
                current = next.owner;
            }
            return current;
        }
    }

    // Which fields Unity would serialize, and which an instantiated copy carries over.
    internal static class Fields
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> serialized = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> copied = new ConcurrentDictionary<Type, FieldInfo[]>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Public or [SerializeField] instance fields (not readonly, not [NonSerialized], not delegates), base class first.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            return serialized.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                {
                    chain.Insert(0, x);
                }
                var fields = new List<FieldInfo>();
                foreach (var x in chain)
                {
                    foreach (var f in x.GetFields(Declared))
                    {
                        // The field's type is not checked here, so a public or [SerializeField]
                        // Dictionary, interface or non-[Serializable] class field counts as
                        // serialized, for JsonUtility and Resources alike, though Unity's
                        // serializer skips such fields.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            fields.RemoveAll(g => g.Name == f.Name);
                            fields.Add(f);
                        }
                    }
                }
                return fields.ToArray();
            });
        }

        // Every instance field except the engine's own bookkeeping.
        internal static FieldInfo[] CopiedFields(Type type)
        {
            return copied.GetOrAdd(type, t =>
            {
                var fields = new List<FieldInfo>();
                for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                {
                    if (x != typeof(Object) && x != typeof(Component) && x != typeof(MonoBehaviour))
                    {
                        fields.AddRange(x.GetFields(Declared));
                    }
                }
                return fields.ToArray();
            });
        }
    }

    // Object.Instantiate: serialized copies of assets, hierarchy copies of GameObjects and components.
    internal static class Cloning
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent)
        {
            var asset = original as ScriptableObject;
            if ((object)asset != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(asset.GetType(), true);
                foreach (var f in Fields.SerializedFields(asset.GetType()))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(asset), null));
                }
                copy.name = asset.name + "(Clone)";
                return copy;
            }
            var component = original as Component;
            var source = (object)component != null ? component.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Every instance field of a component is copied here, private and
                    // [NonSerialized] ones included; Unity's Instantiate carries over only
                    // serialized fields and leaves the rest as a newly constructed component has
                    // them.
                    foreach (var f in Fields.CopiedFields(pair.Key.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
                    }
                }
            }
            root.transform.SetParent(parent);
            root.AwakeTree();
            return (object)component != null ? (Object)map[component] : root;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.active = source.active;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.owner, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        // Arrays, List<T> and [Serializable] class values are copied; objects of the copied hierarchy
        // are replaced by their copies; anything else is shared.
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                object mapped;
                return map != null && map.TryGetValue(value, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A [Serializable] class value gets a memberwise clone whose fields are then copied
            // one by one, so nested arrays, lists and references into the copied hierarchy are
            // handled the same way as at the top level.
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = memberwiseClone.Invoke(value, null);
                foreach (var f in Fields.CopiedFields(type))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map));
                }
                return copy;
            }
            // Any other reference value, such as a Dictionary or HashSet, ends up shared by the
            // original and its copy here; Unity does not serialize such fields, so its clone keeps
            // the fresh value that its own field initializer gives.
            return value;
        }
    }
}
