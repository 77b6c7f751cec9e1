using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the engine stand-in afresh with the game's data folder (src/Assets) and a new run folder.</summary>
public static class TestGame
{
    public static readonly string Repo = FindRepo();

    static string FindRepo()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public static string StartEngine()
    {
        string run = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        EngineHost.Init(Path.Combine(Repo, "src", "Assets"), run);
        return run;
    }

    /// <summary>A blank screen root in the scene, as a panel made from missing art is.</summary>
    public static GameObject BlankScreen(string name)
    {
        var screen = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
        screen.name = name;
        return screen;
    }
}

public static class TestGameRun
{
    /// <summary>Runs frames (in real time, for the loading threads and the network) until the condition holds.</summary>
    public static bool RunUntil(System.Func<bool> done, double seconds = 20)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            EngineHost.Frame();
            if (done()) return true;
            System.Threading.Thread.Sleep(5);
        }
        return false;
    }

    /// <summary>Starts the game as the example host does: the first scene's object with GameStarter.</summary>
    public static void StartGame()
    {
        TestGame.StartEngine();
        new GameObject("GameStarter").AddComponent<GameStarter>();
    }
}
