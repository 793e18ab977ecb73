// Stands in for Unity's UnityEngine.Object: names, destroyed-is-null, Destroy, Instantiate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineLoop.destroyQueue.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A child marks the root of its tree without any warning; Unity logs a warning when
            // the target is not a root object.
            go.transform.root.gameObject.keep = true;
        }

        // Components on active objects.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.components.Where(c => !c.destroyed && c.go.activeInHierarchy).OfType<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, position, rotation);

        // A copy of the tree under the original's GameObject: the same components with their serialized
        // fields, references into the tree pointing at the copies. Built inactive, activated when complete.
        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here, because for any other Object
            // src is null and the copy fails. Unity also clones other objects, a ScriptableObject
            // for one.
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            root._name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            root.template = false;
            if (parent is null) EngineLoop.roots.Add(root);
            else root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            GameObject.Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, parent, parent is null);
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Unity's serialization rule: public or [SerializeField] fields, not [NonSerialized], static,
        // readonly or delegates. A stand-in component's public auto-properties count as its serialized state.
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsPublic || f.IsDefined(typeof(SerializeField))) return true;
            return f.DeclaringType.Assembly == typeof(Object).Assembly && f.Name.EndsWith(">k__BackingField");
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        internal static bool SerializableType(Type t)
        {
            // Any struct passes this check, even one not marked [Serializable]; Unity serializes
            // only its own built-in structs and [Serializable] ones.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Recursing on the element type lets arrays and Lists of arrays or Lists pass; Unity
            // does not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
        }

        // As Unity's serializer leaves them on a new component: no serialized string, array, List or
        // [Serializable] class is null.
        internal static void FillSerialized(object o, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || !SerializableType(t) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                // A nested [Serializable] class is created only up to depth 7, and deeper fields
                // stay null; Unity's serializer has a depth limit of 10.
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (depth < 7) { object v = Activator.CreateInstance(t, true); FillSerialized(v, depth + 1); f.SetValue(o, v); }
            }
        }

        static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(t))
                if (SerializableType(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, t, map);
            return copy;
        }
    }
}
