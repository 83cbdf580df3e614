// The start: does the engine's part. Registers a builder per scene, loads SCENE and runs the frame loop.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class SceneAttribute : Attribute
{
    public readonly string Name;
    public SceneAttribute(string name) { Name = name; }
}

public static partial class Scenes
{
    // Registers every method marked [Scene("NAME")] as the builder of that scene.
    public static void RegisterAll()
    {
        foreach (var m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            foreach (var a in m.GetCustomAttributes<SceneAttribute>())
                SceneManager.Register(a.Name, () => m.Invoke(null, null));
    }

    // A UI object under parent, as a scene's canvas holds it.
    internal static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    internal static T UiWith<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Ui(name, parent, active).AddComponent<T>();
    }

    // Loads the scene and runs the frame loop for that much simulated time.
    public static void Start(string scene, float seconds)
    {
        Engine.Reset();
        RegisterAll();
        SceneManager.LoadScene(scene);
        Engine.Run(seconds);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Splash";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
        // The game's server stand-in listens where the address setting points the game.
        string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8765";
        GameServer.Start(int.Parse(server.Substring(server.LastIndexOf(':') + 1)));
        Scenes.Start(scene, seconds);
    }
}
