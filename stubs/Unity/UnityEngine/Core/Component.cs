// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string t) { return go.CompareTag(t); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
    }

    public class Behaviour : Component
    {
        internal bool on = true, live;   // live: OnEnable has run and OnDisable not yet

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (value) { if (go != null && go.activeInHierarchy && !destroyed) Engine.Wake(this); }
                else if (live) { live = false; Engine.Message(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled { get { return live && !destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Select(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, c => c == routine); }
        // Stops only the coroutines that were started by this name.
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, c => c.method == methodName); }
        public void StopAllCoroutines() { Engine.StopRoutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, due = Time.timeD + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.ForEach(c => { if (c.owner == this) c.dead = true; }); }
        public void CancelInvoke(string methodName) { Engine.invokes.ForEach(c => { if (c.owner == this && c.method == methodName) c.dead = true; }); }
        public bool IsInvoking() { return Engine.invokes.Exists(c => c.owner == this && !c.dead); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(c => c.owner == this && !c.dead && c.method == methodName); }
    }
}
