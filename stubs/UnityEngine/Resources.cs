// Stands in for Unity's Resources and TextAsset: data files, view files (.prefab, JSON) and blank art placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }

        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
        public byte[] bytes => data;
    }

    // Reads Resources/ beside the program: .json/.txt → TextAsset, .prefab → an inactive template
    // GameObject (Instantiate makes the live copy), missing art → a blank object named after the file,
    // the same one for the same path.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// An untyped Load finds only .json, .txt, .bytes and .prefab files here and gives null for
        /// any other path, whereas Unity's untyped Load returns whatever asset lies at the path.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(folder, path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                    if (File.Exists(file + ext))
                        return Cached(path + ext, () => new TextAsset(File.ReadAllBytes(file + ext)) { _name = Path.GetFileName(path) });
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                return Cached(path + ".prefab", () => View.Load(File.ReadAllText(file + ".prefab"), Path.GetFileName(path)));
            if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            // Any concrete non-component type with no file gets a cached blank here; Unity's
            // Resources.Load returns null when no asset exists at the path.
            return Cached(path + "|" + type.FullName, () =>
            {
                string n = Path.GetFileName(path);
                if (type == typeof(GameObject)) return new GameObject(n, null, true);
                var blank = (Object)Activator.CreateInstance(type);
                blank._name = n;
                return blank;
            });
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o) || !o) cache[key] = o = make();
            return o;
        }
    }

    // A view file: {"name", "active", "components": [{"type", "fields": {...}}], "children": [...]}.
    // "#a/b" in a field is the object at that path from the view's root ("#" the root itself; a path may
    // also start with the root's own name). A UnityEvent field such as a Button's onClick takes
    // {"target": "#a/b", "method": "Name"}, a call to the component there that has that method.
    static class View
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string json, string fileName)
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var fills = new List<(object, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, fills, fileName);
            foreach ((object target, JsonElement fields) in fills) Fill(target, fields, root);
            return root;
        }

        static GameObject Build(JsonElement node, Transform parent, List<(object, JsonElement)> fills, string defaultName)
        {
            string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            var go = new GameObject(name, parent, parent is null);
            if (node.TryGetProperty("active", out JsonElement a)) go.activeSelfValue = a.GetBoolean();
            if (node.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    object component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponentRaw(type);
                    if (c.TryGetProperty("fields", out JsonElement f)) fills.Add((component, f));
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform, fills, "GameObject");
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            Assembly game = null;
            try { game = Assembly.Load("Assembly-CSharp"); } catch (IOException) { }
            foreach (Assembly asm in new[] { game, typeof(Object).Assembly })
            {
                t = asm?.GetTypes().FirstOrDefault(x => x.FullName == name) ?? asm?.GetTypes().FirstOrDefault(x => x.Name == name);
                if (t != null) return types[name] = t;
            }
            throw new InvalidDataException("view file: no component type " + name);
        }

        // Fields first (public or [SerializeField], bases included), then public settable properties.
        static void Fill(object target, JsonElement fields, GameObject root)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = Object.SerializedFields(type).FirstOrDefault(x => x.Name == p.Name);
                if (f != null) { f.SetValue(target, Value(p.Value, f.FieldType, root)); continue; }
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop == null || !prop.CanWrite) throw new InvalidDataException("view file: " + type.Name + " has no field " + p.Name);
                prop.SetValue(target, Value(p.Value, prop.PropertyType, root));
            }
        }

        static object Value(JsonElement v, Type t, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True:
                case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
                    return Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    string s = v.GetString();
                    if (t == typeof(string) || t == typeof(object)) return s;
                    if (t.IsEnum) return Enum.Parse(t, s, true);
                    if (typeof(Object).IsAssignableFrom(t)) return s.StartsWith("#") ? Ref(s.Substring(1), t, root) : Resources.Load(s, t);
                    return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    JsonElement[] items = v.EnumerateArray().ToArray();
                    if (t.IsArray)
                    {
                        Array arr = Array.CreateInstance(t.GetElementType(), items.Length);
                        for (int i = 0; i < items.Length; i++) arr.SetValue(Value(items[i], t.GetElementType(), root), i);
                        return arr;
                    }
                    if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
                    {
                        var list = (IList)Activator.CreateInstance(t);
                        foreach (JsonElement item in items) list.Add(Value(item, t.GetGenericArguments()[0], root));
                        return list;
                    }
                    // A struct such as Vector3 or Color: its fields in order.
                    object value = Activator.CreateInstance(t);
                    FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < items.Length; i++) fs[i].SetValue(value, Value(items[i], fs[i].FieldType, root));
                    return value;
                default:
                    object obj = Activator.CreateInstance(t, true);
                    if (obj is UnityEvent e)
                    {
                        string method = v.GetProperty("method").GetString();
                        var go = (GameObject)Ref(v.GetProperty("target").GetString().Substring(1), typeof(GameObject), root);
                        e.AddPersistentCall(go.GetComponents<Component>().First(c => c.GetType().GetMethod(method) != null), method);
                        return e;
                    }
                    Fill(obj, v, root);
                    return obj;
            }
        }

        static object Ref(string path, Type t, GameObject root)
        {
            Transform tr = path.Length == 0 || path == root.name ? root.transform : root.transform.Find(path);
            if (tr is null && path.StartsWith(root.name + "/")) tr = root.transform.Find(path.Substring(root.name.Length + 1));
            if (tr is null) throw new InvalidDataException("view file: no object at #" + path + " under " + root.name);
            if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
            if (t.IsInstanceOfType(tr)) return tr;
            return tr.gameObject.GetComponent(t) ?? throw new InvalidDataException("view file: no " + t.Name + " at #" + path);
        }
    }
}
