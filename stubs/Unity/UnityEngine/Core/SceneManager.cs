// Stand-in for the Unity engine: scenes, loaded at the end of the frame by the builder the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "" };
        static string pending;
        static AsyncOperation pendingOp;

        // For the host: the builder that creates the root objects of that scene when it loads.
        public static void Register(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return active; }

        // Takes effect at the end of the current frame.
        public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }

        // Progress goes up by 0.1 a frame to 0.9; the scene is activated in the frame after (if allowed).
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return pendingOp = new AsyncOperation();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        internal static void Update()
        {
            if (pending == null) return;
            var op = pendingOp;
            if (op != null && (op.steps < 9 || !op.allowSceneActivation))
            {
                op.steps = Math.Min(9, op.steps + 1);
                op.progress = op.steps / 10f;
                return;
            }
            string name = pending;
            pending = null; pendingOp = null;
            Load(name);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        static void Load(string name)
        {
            Console.WriteLine("[Scene] " + name);
            foreach (var g in Engine.objects.ToArray())
                if (!g.destroyed && g.tr._parent == null && !g.keep) Engine.DestroyNow(g);
            active = new Scene { name = name };
            Time.levelD = Time.timeD;
            if (builders.TryGetValue(name, out var build)) build();
            else Console.WriteLine("Scene " + name + " is an engine scene that is not written: loaded empty");
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            pending = null; pendingOp = null;
        }
    }
}
