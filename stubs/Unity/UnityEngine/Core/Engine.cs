// Stand-in for the Unity engine: the frame loop with simulated time, messages, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances the clock by exactly this fixed 1/60 s (scaled by timeScale for game
        /// time), whereas Unity measures how long each real frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        const double Dt = 1.0 / 60;

        public static event Action AfterUpdate;        // after every Update and the coroutines, before LateUpdate
        public static event Action AfterFixedUpdate;   // after the FixedUpdate messages of each fixed step
        public static event Action Resetting;          // raised by Reset(): stand-ins clear their static state

        public static int frameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static double fixedTime;
        static bool endOfFrame;

        internal sealed class Call { public MonoBehaviour owner; public string method; public double due; public float rate; public bool dead; }

        // One frame: Start, FixedUpdate, Update, Invoke and coroutines, LateUpdate, end of frame, Destroy, scene load.
        public static void Step()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = (float)(Dt * Time.timeScale);
            Time.timeD += Dt * Time.timeScale;
            Time.realD += Dt;
            RunStarts();
            // Catch-up is not limited here, so a large timeScale runs as many fixed steps as fit
            // in the frame; Unity caps the catch-up with Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                Dispatch("FixedUpdate");
                Raise(AfterFixedUpdate);
                Time.inFixed = false;
            }
            Dispatch("Update");
            RunInvokes();
            RunRoutines();
            Raise(AfterUpdate);
            Dispatch("LateUpdate");
            endOfFrame = true;
            RunRoutines();
            endOfFrame = false;
            var due = pendingDestroy.FindAll(d => d.due <= Time.timeD + 1e-6);
            pendingDestroy.RemoveAll(d => d.due <= Time.timeD + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            SceneManager.Update();
            Compact();
        }

        // Steps until that much unscaled simulated time has passed.
        public static void Run(float seconds)
        {
            double end = Time.realD + seconds;
            while (Time.realD + 1e-6 < end) Step();
        }

        // Forgets every object and all pending work; time 0; prefs and settings reread; builders stay registered.
        public static void Reset()
        {
            // As when Unity quits: OnDisable and OnDestroy, so static events lose their listeners.
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr._parent == null) DestroyNow(g);
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            frameCount = 0; fixedTime = 0;
            Time.Reset();
            SceneManager.Reset();
            Application.Reset();
            Screen.Reset();
            PlayerPrefs.data = null;
            SystemInfo.id = null;
            Resetting?.Invoke();
        }

        static void Raise(Action a)
        {
            try { a?.Invoke(); } catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void RunStarts()
        {
            foreach (var m in pendingStart.ToArray())
            {
                if (m.destroyed) pendingStart.Remove(m);
                else if (m.isActiveAndEnabled) { pendingStart.Remove(m); m.started = true; Message(m, "Start"); }
            }
        }

        static void Dispatch(string message)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var m = behaviours[i];
                if (m.started && m.live && !m.destroyed) Message(m, message);
            }
        }

        // ---- lifecycle ----

        internal static void Wake(Behaviour b)
        {
            var m = b as MonoBehaviour;
            if (m != null && !m.awoken)
            {
                m.awoken = true;
                pendingStart.Add(m);
                Message(m, "Awake");
            }
            if (b.on && !b.live && !b.destroyed && b.go.activeInHierarchy)
            {
                b.live = true;
                Message(b, "OnEnable");
            }
        }

        // The object has become active in the hierarchy: Awake/OnEnable on it, then on its active children.
        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b && !b.destroyed && g.activeInHierarchy) Wake(b);
            foreach (var k in g.tr.kids.ToArray())
                if (k.go.self && g.activeInHierarchy) Activate(k.go);
        }

        // The object has become inactive: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour m) StopRoutines(m, r => true);
                if (c is Behaviour b && b.live) { b.live = false; Message(b, "OnDisable"); }
            }
            foreach (var k in g.tr.kids.ToArray()) if (k.go.self) Deactivate(k.go);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Tear(g);
                g.tr._parent?.kids.Remove(g.tr);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b && b.live) { b.live = false; Message(b, "OnDisable"); }
                Gone(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Tear(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Gone(c);
            foreach (var k in g.tr.kids.ToArray()) Tear(k.go);
            g.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is MonoBehaviour m)
            {
                StopRoutines(m, r => true);
                invokes.ForEach(v => { if (v.owner == m) v.dead = true; });
                if (m.awoken) Message(m, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- messages ----

        sealed class Method { public MethodInfo info; public Type param; }   // param: null for none
        static readonly Dictionary<(Type, string), Method[]> methods = new Dictionary<(Type, string), Method[]>();

        // The methods of that name with at most one parameter, private ones and base classes' included, most derived first.
        static Method[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var r))
            {
                var l = new List<Method>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
                            l.Add(new Method { info = mi, param = mi.GetParameters().Length == 1 ? mi.GetParameters()[0].ParameterType : null });
                methods[(type, name)] = r = l.ToArray();
            }
            return r;
        }

        // A method taking the value, or one without parameters; with no value a parameterless one first.
        static Method Pick(Type type, string name, object value)
        {
            Method other = null;
            foreach (var m in Methods(type, name))
            {
                if (m.param == null) { if (value == null) return m; other ??= m; }
                else if (value != null ? m.param.IsInstanceOfType(value) : !m.param.IsValueType) { if (value != null) return m; other ??= m; }
            }
            return other;
        }

        internal static MethodInfo Select(Type type, string name, object value) { return Pick(type, name, value)?.info; }

        static bool Invoke(MonoBehaviour b, string name, object value)
        {
            var m = Pick(b.GetType(), name, value);
            if (m == null) return false;
            try
            {
                var r = m.info.Invoke(b, m.param != null ? new[] { value } : null);
                if (r is IEnumerator e) StartRoutine(b, e, name);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        internal static void Message(Behaviour b, string name)
        {
            if (b is MonoBehaviour m) Invoke(m, name, null);
        }

        // Sends a message to every MonoBehaviour on the object (disabled ones too); true if one had the method.
        internal static bool Send(GameObject g, string name, object value)
        {
            bool any = false;
            if (Object.IsNull(g)) return false;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) any |= Invoke(m, name, value);
            return any;
        }

        // ---- Invoke ----

        static void RunInvokes()
        {
            for (int i = 0, n = invokes.Count; i < n; i++)
            {
                var v = invokes[i];
                if (v.dead || Time.timeD + 1e-6 < v.due) continue;
                if (v.rate > 0) v.due += v.rate; else v.dead = true;
                if (!Invoke(v.owner, v.method, null)) Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.method + " couldn't be called.");
            }
            invokes.RemoveAll(v => v.dead);
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, root = e, method = method };
            c.stack.Push(e);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour m, Predicate<Coroutine> which)
        {
            foreach (var c in routines) if (!c.done && ReferenceEquals(c.owner, m) && which(c)) c.done = true;
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested, and the outer one goes on when it ends.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Report(x); c.done = true; break; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                if (y is Coroutine k && k.done || y is AsyncOperation a && a.isDone) continue;
                c.wait = y;
                c.frame = frameCount + (endOfFrame && y is WaitForEndOfFrame ? 1 : 0);
                if (y is WaitForSeconds w) c.due = Time.timeD + w.seconds;
                return;
            }
            // Routines waiting on this one go on at once.
            for (int i = 0; i < routines.Count; i++)
                if (!routines[i].done && routines[i].wait == c) { routines[i].wait = null; Advance(routines[i]); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame && c.frame <= frameCount;
                case WaitForSeconds _: return !endOfFrame && Time.timeD + 1e-6 >= c.due;
                case Coroutine k: return k.done;
                case AsyncOperation a: return a.isDone;
                default: return !endOfFrame && frameCount > c.frame;
            }
        }

        static void RunRoutines()
        {
            for (int i = 0, n = routines.Count; i < n; i++)
            {
                var c = routines[i];
                if (!c.done && Ready(c)) Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        internal static double timeD, realD, levelD;
        internal static bool inFixed;
        static float dt = Engine.FrameTime;

        /// <summary>
        /// Always the frame clock, even inside FixedUpdate, where Unity returns Time.fixedTime
        /// instead.
        /// </summary>
        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } internal set { dt = value; } }
        /// <summary>
        /// No smoothing in this stub: the same value as deltaTime, while Unity returns a smoothed
        /// deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledTime { get { return (float)realD; } }
        /// <summary>
        /// Counts simulated unscaled time, 1/60 s per Step, rather than the wall-clock time Unity
        /// reports, so waiting outside Step does not advance it.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelD); } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static int frameCount { get { return Engine.frameCount; } }

        internal static void Reset()
        {
            timeD = realD = levelD = 0;
            timeScale = 1f;
            fixedDeltaTime = unscaledDeltaTime = dt = Engine.FrameTime;
        }
    }
}
