// Stand-in for the Unity engine: GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, keep;
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity only accepts layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            Engine.objects.Add(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool unused) { this.name = name; }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return !destroyed && self && (tr._parent == null || tr._parent.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            bool was = activeInHierarchy;
            self = value;
            if (activeInHierarchy != was) { if (was) Engine.Deactivate(this); else Engine.Activate(this); }
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is Transform t) tr = t;
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
            return c;
        }

        // Awake and OnEnable run at once when the object is active; Start before its first Update.
        public Component AddComponent(Type componentType)
        {
            var c = Attach(componentType);
            if (c is Behaviour b && activeInHierarchy) Engine.Wake(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// A plain string comparison, so an undefined tag simply gives false, where Unity reports
        /// that the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }
        public Component[] GetComponents(Type type) { return comps.FindAll(type.IsInstanceOfType).ToArray(); }

        void Collect<T>(List<T> r, bool inactive, bool one)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) { r.Add(t); if (one) return; }
            foreach (var k in tr.kids) { k.go.Collect(r, inactive, one); if (one && r.Count > 0) return; }
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(r, includeInactive, true);
            return r.Count > 0 ? r[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(r, includeInactive, false);
            return r.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t._parent)
                if (t.go.activeInHierarchy && t.go.GetComponent<T>() is T c) return c;
            return default;
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || g.name != parts[0] || rooted && g.tr._parent != null || !g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                var t = g.tr.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in Engine.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        // Messages reach every MonoBehaviour of the object, disabled ones included; a coroutine method is started by name.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = tr; t != null; t = t._parent) any |= Engine.Send(t.go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var r = new List<Transform>();
            Collect(r, false, false);
            bool any = false;
            foreach (var t in r) any |= Engine.Send(t.go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
