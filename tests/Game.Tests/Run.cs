using System;
using System.IO;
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
}
