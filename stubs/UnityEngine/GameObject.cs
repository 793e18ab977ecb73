// Stands in for Unity's UnityEngine.GameObject: active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, live, template, keep, dying;
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false) { }

        // A template (a loaded view, or a copy being built) is outside the scene: never active in the hierarchy.
        internal GameObject(string name, Transform parent, bool template)
        {
            _name = name;
            this.template = template;
            _transform = new RectTransform();
            _transform.go = this;
            components.Add(_transform);
            if (!(parent is null)) { _transform._parent = parent; parent.children.Add(_transform); }
            else if (!template) EngineLoop.roots.Add(this);
            live = activeInHierarchy;
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !dying && !destroyed
            && (_transform._parent is null ? !template : _transform._parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Refresh(this);
        }

        // Sends Awake/OnEnable/OnDisable wherever the active-in-hierarchy state changed under go.
        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.live)
            {
                go.live = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (go.live != now) break;
                    if (c is Transform || c.destroyed) continue;
                    if (now) Activate(c); else Deactivate(c);
                }
            }
            foreach (Transform child in go._transform.children.ToArray()) Refresh(child.go);
        }

        static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; EngineLoop.Send(c, "Awake"); }
            if (c.go.live && !c.on && !c.destroyed && (!(c is Behaviour b) || b._enabled))
            {
                c.on = true;
                EngineLoop.Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (!c.on) return;
            c.on = false;
            EngineLoop.Send(c, "OnDisable");
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added here, whereas Unity adds
            // every type the attribute names, up to three.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = AddComponentRaw(type);
            if (live) Activate(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            FillSerialized(c);
            components.Add(c);
            EngineLoop.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.ActiveChain()) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go._transform.children) Collect(child.go, includeInactive, found);
        }

        bool ActiveChain() => activeSelfValue && (_transform._parent is null || _transform._parent.go.ActiveChain());

        // Calls the method of that name on every component that has one; an error if none has.
        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            if (!Message(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // The same call without the error, as the physics messages are sent; false if no component has it.
        internal bool Message(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (!(c is Transform) && !c.destroyed) received |= EngineLoop.Send(c, methodName, value, true);
            return received;
        }

        // Active objects only; "a/b" matches an object b whose parent is a, "/a/b" only from a root a.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = parts[0].Length == 0;
            if (rooted) parts = parts.Skip(1).ToArray();
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                GameObject found = FindIn(root, parts, rooted);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] parts, bool rooted)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == parts[parts.Length - 1] && Matches(go._transform, parts, rooted)) return go;
            foreach (Transform child in go._transform.children.ToArray())
            {
                GameObject found = FindIn(child.go, parts, rooted);
                if (found != null) return found;
            }
            return null;
        }

        static bool Matches(Transform t, string[] parts, bool rooted)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t._parent)
                if (t is null || t.go.name != parts[i]) return false;
            return !rooted || t is null;
        }
    }
}
