// Stand-in for the Unity engine's Resources loading, prefab instantiation and serialized copies (Unity cannot run here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;

namespace UnityEngine
{
    // Reads Resources/<path>.json (or .txt) next to the program; see the team contract §2 for the formats.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path) || type == null)
            {
                return null;
            }
            string kind = KindOf(type);
            if (kind == null)
            {
                Debug.LogError("Resources.Load: cannot load '" + path + "' as " + type.FullName);
                return null;
            }
            string key = kind + "|" + path;
            Object loaded;
            if (!cache.TryGetValue(key, out loaded) || loaded == null)
            {
                loaded = LoadNew(path, type, kind, key);
            }
            if ((object)loaded == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(loaded))
            {
                return loaded;
            }
            var go = loaded as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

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
            if (type == typeof(Sprite) || type == typeof(Font) || type == typeof(Texture2D) || type == typeof(TMPro.TMP_FontAsset))
            {
                return "placeholder " + type.FullName;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return "asset";
            }
            return null;
        }

        private static Object LoadNew(string path, Type type, string kind, string key)
        {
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
            JObject json;
            try
            {
                json = JObject.Parse(text);
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: " + path + " is not a JSON object: " + e.Message);
                return null;
            }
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

        // A ScriptableObject from a JSON object of its fields ("$type" picks the concrete class).
        private static ScriptableObject CreateAsset(JObject json, Type requested, string name, string key, string where)
        {
            var type = requested;
            var typeName = json["$type"];
            if (typeName != null)
            {
                type = Types.Find((string)typeName, requested);
                if (type == null)
                {
                    Debug.LogError("Resources: " + where + ": no " + requested.Name + " type named '" + typeName + "'");
                    return null;
                }
            }
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Resources: " + where + ": " + type.FullName + " is abstract or not a ScriptableObject; give \"$type\"");
                return null;
            }
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            if (key != null)
            {
                cache[key] = asset;
            }
            Populate(asset, type, json, null, where);
            return asset;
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
            if ((object)parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            if (json["active"] != null)
            {
                go.active = (bool)json["active"];
            }
            if (json["position"] != null)
            {
                go.transform.position = (Vector3)ConvertToken(json["position"], typeof(Vector3), prefab, prefab.path);
            }
            var components = json["components"] as JArray;
            if (components != null)
            {
                foreach (var entry in components.OfType<JObject>())
                {
                    var type = Types.Find((string)entry["type"], typeof(Component));
                    if (type == null || type.IsAbstract || type == typeof(Transform))
                    {
                        Debug.LogError("Resources: " + prefab.path + ": no component type named '" + entry["type"] + "'");
                        continue;
                    }
                    var component = (Component)Activator.CreateInstance(type, true);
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
                var field = Fields.FindField(type, property.Name);
                if (field == null)
                {
                    Debug.LogWarning("Resources: " + where + ": " + type.Name + " has no serialized field '" + property.Name + "'");
                    continue;
                }
                try
                {
                    field.SetValue(target, ConvertToken(property.Value, field.FieldType, prefab, where));
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources: " + where + ": field '" + property.Name + "' of " + type.Name + ": " + e.Message);
                }
            }
        }

        private static object ConvertToken(JToken token, Type type, Prefab prefab, string where)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ObjectReference(token, type, prefab, where);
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
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (JArray)token)
                {
                    list.Add(ConvertToken(item, elementType, prefab, where));
                }
                return list;
            }
            if (type == typeof(Vector3) && token is JArray)
            {
                var xyz = (JArray)token;
                return new Vector3((float)xyz[0], (float)xyz[1], xyz.Count > 2 ? (float)xyz[2] : 0f);
            }
            var obj = token as JObject;
            if (obj != null && !type.IsPrimitive && type != typeof(string) && type != typeof(object))
            {
                object value = type.IsValueType ? Activator.CreateInstance(type) : Cloning.New(type);
                Populate(value, type, obj, prefab, where);
                return value;
            }
            return token.ToObject(type);
        }

        private static object ObjectReference(JToken token, Type type, Prefab prefab, string where)
        {
            if (token.Type == JTokenType.String)
            {
                string text = (string)token;
                if (text.StartsWith("#") && prefab != null)
                {
                    var go = FindInPrefab(prefab.root, text.Substring(1));
                    if (go == null)
                    {
                        Debug.LogWarning("Resources: " + where + ": no object '" + text + "' in the prefab");
                        return null;
                    }
                    if (type.IsAssignableFrom(typeof(GameObject)))
                    {
                        return go;
                    }
                    var component = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                    if (component == null)
                    {
                        Debug.LogWarning("Resources: " + where + ": object '" + text + "' has no " + type.Name);
                    }
                    return component;
                }
                var loaded = Load(text, type);
                if (loaded == null)
                {
                    Debug.LogWarning("Resources: " + where + ": resource '" + text + "' (" + type.Name + ") not found");
                }
                return loaded;
            }
            var json = token as JObject;
            if (json != null && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return CreateAsset(json, type, string.Empty, null, where);
            }
            throw new FormatException("a " + type.Name + " reference must be a resource path, a \"#path\" or an inline asset object");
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

    // Finds a type by full name or unique short name across the loaded assemblies ('+' or '.' for nested types).
    internal static class Types
    {
        private static readonly ConcurrentDictionary<string, Type> found = new ConcurrentDictionary<string, Type>();

        internal static Type Find(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string key = baseType.FullName + "|" + name;
            Type type;
            if (found.TryGetValue(key, out type))
            {
                return type;
            }
            string dotted = name.Replace('+', '.');
            var exact = new List<Type>();
            var partial = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (var t in types)
                {
                    if (t == null || t.FullName == null || !baseType.IsAssignableFrom(t))
                    {
                        continue;
                    }
                    string full = t.FullName.Replace('+', '.');
                    if (full == dotted)
                    {
                        exact.Add(t);
                    }
                    else if (full.EndsWith("." + dotted))
                    {
                        partial.Add(t);
                    }
                }
            }
            if (exact.Count > 0)
            {
                type = exact[0];
            }
            else if (partial.Count == 1)
            {
                type = partial[0];
            }
            else if (partial.Count > 1)
            {
                Debug.LogError("Type name '" + name + "' is ambiguous: " + string.Join(", ", partial.Select(t => t.FullName)));
            }
            if (type != null)
            {
                found[key] = type;
            }
            return type;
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

        internal static FieldInfo FindField(Type type, string name)
        {
            var fields = SerializedFields(type);
            foreach (var f in fields)
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            foreach (var f in fields)
            {
                foreach (FormerlySerializedAsAttribute old in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                {
                    if (old.oldName == name)
                    {
                        return f;
                    }
                }
            }
            return null;
        }
    }

    // Object.Instantiate: serialized copies of assets, hierarchy copies of GameObjects and components.
    internal static class Cloning
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static object New(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if ((object)original == null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var go = original as GameObject;
            var component = original as Component;
            if ((object)go != null || (object)component != null)
            {
                var source = go ?? component.gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        foreach (var f in Fields.CopiedFields(pair.Key.GetType()))
                        {
                            f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, 0));
                        }
                    }
                }
                if ((object)parent != null)
                {
                    copy.transform.parentTransform = parent;
                    parent.children.Add(copy.transform);
                }
                copy.AwakeTree();
                return (object)go != null ? copy : (Object)map[component];
            }
            var asset = original as ScriptableObject;
            if (asset != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(asset.GetType(), true);
                foreach (var f in Fields.SerializedFields(asset.GetType()))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(asset), null, 0));
                }
                copy.name = asset.name + "(Clone)";
                return copy;
            }
            var clone = (Object)memberwiseClone.Invoke(original, null);
            clone.name = original.name + "(Clone)";
            return clone;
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
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.owner, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Arrays, List<T> and [Serializable] class values are copied; objects of the copied hierarchy
        // are replaced by their copies; anything else is shared.
        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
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
            if (type.IsValueType || value is string || depth > 16)
            {
                return value;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = memberwiseClone.Invoke(value, null);
                foreach (var f in Fields.CopiedFields(type))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }
}
