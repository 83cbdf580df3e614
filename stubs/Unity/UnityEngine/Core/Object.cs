// Stand-in for the Unity engine: Object (lifetime, == null once destroyed, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : _name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destroyed at the end of the frame in which the delay (scaled time) has run out.
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.pendingDestroy.Add((obj, Time.timeD + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (IsNull(g)) return;
            if (g.tr._parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else g.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) return g;
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            var a = (Object[])Array.CreateInstance(type, r.Count); // typed, so `as AudioSource[]` works as in Unity
            r.CopyTo(a);
            return a;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, position, rotation); }

        // Clones the object's whole GameObject tree; references into the tree are remapped onto the copy.
        // Fields are copied as Unity serializes them: for game scripts public or [SerializeField] fields of
        // serializable types (other fields keep their initial values); stand-in components copy all their data.
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // A shallow MemberwiseClone, so arrays, lists and other reference fields stay
                // shared with the original, whereas Unity copies an object such as a
                // ScriptableObject through serialization and the clone gets its own collections.
                var o = (Object)original.MemberwiseClone();
                o._name = original._name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component c) CopyFields(c, kv.Value, c.GetType(), map, 0);
            copy.name = src.name + "(Clone)";
            Transform t = copy.tr;
            if (worldStays) { t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; t.localScale = src.tr.lossyScale; }
            if (parent != null) t.SetParent(parent, worldStays);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer, isStatic = s.isStatic, self = s.self };
            map[s] = g;
            Engine.objects.Add(g);
            foreach (var c in s.comps)
            {
                var n = g.Attach(c.GetType());
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
            }
            g.tr.localPosition = s.tr.localPosition; g.tr.localRotation = s.tr.localRotation; g.tr.localScale = s.tr.localScale;
            foreach (var k in s.tr.kids)
            {
                var kg = CopyTree(k.go, map);
                kg.tr._parent = g.tr;
                g.tr.kids.Add(kg.tr);
            }
            return g;
        }

        static bool InStandIn(Type t) { return t.Assembly == typeof(Object).Assembly; }
        static bool Marked(Type t) { return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t); }

        static void CopyFields(object s, object d, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool own = InStandIn(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (!own && (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    var v = f.GetValue(s);
                    if (TryCopy(v, map, depth, out var c)) f.SetValue(d, c);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || InStandIn(t) || Marked(t) || typeof(Object).IsAssignableFrom(t);
        }

        // The copy of a field value: Objects remapped into the clone, arrays/lists copied, [Serializable] game
        // classes copied deep; false for values the clone keeps its own (e.g. a stand-in's internal collections).
        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(TryCopy(a.GetValue(i), map, depth, out var e) ? e : a.GetValue(i), i);
                r = n; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(TryCopy(x, map, depth, out var e) ? e : x);
                r = n; return true;
            }
            if (InStandIn(t) || depth > 7 || !Marked(t)) return false;
            // The copy takes the value's runtime type, so a derived instance stays derived;
            // Unity's default serialization of plain [Serializable] classes stores only the
            // declared field type, so its clone holds an instance of that declared type.
            r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, r, t, map, depth + 1);
            return true;
        }
    }
}
