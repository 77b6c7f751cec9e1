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
