using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    // Starts the program as the host does, on a fresh data folder.
    public static void Start(string scene, float seconds)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("game").FullName);
        Scenes.Start(scene, seconds);
    }

    // A first launch with the game server up: the services are made and the user logs in.
    public static void Launch()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + GameServer.Start(0));
        Start("000_Initialization", 1f);
    }

    // What the program writes to the console while the action runs.
    public static string Output(Action action)
    {
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(output); }
        return log.ToString();
    }

    // MapPlay plays the map User holds; the services an earlier scene keeps are made here.
    public static void MapPlay(string map)
    {
        Start("MapPlay", Engine.FrameTime);
        new GameObject("AppInfomation").AddComponent<AppInfomation>();
        new GameObject("User").AddComponent<User>().SetPlayMapInfo(map);
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.bgmAudio = sound.gameObject.AddComponent<AudioSource>();
        sound.fxAudio = sound.gameObject.AddComponent<AudioSource>();
        Engine.Run(0.5f);
    }
}
