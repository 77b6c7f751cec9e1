// The short example that does Unity's part: it makes the first scene's object, adds GameStarter, runs the
// stand-in engine's frame loop about 30 times a second until it is stopped, and hands the engine what the
// player types on standard input: click PATH, type PATH TEXT, drag PATH DX DY, key NAME [FRAMES], show [PATH],
// frames N (the next lines wait N frames), quit; and what the platform does: pause, resume, screen W H,
// message OBJECT METHOD [ARG] (an SDK callback). With --skill-editor it plays Unity's editor and opens the
// skill editor's scene (SkillEditorDriver) instead.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        bool skillEditor = Array.IndexOf(args, "--skill-editor") >= 0;
        string[] rest = Array.FindAll(args, a => a != "--skill-editor");
        string data = rest.Length > 0 ? rest[0] : Path.Combine("src", "Assets");
        EngineHost.Init(data, ".run", skillEditor);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
        }) { IsBackground = true }.Start();

        if (skillEditor) SkillEditorScene.Make();
        else new GameObject("GameStarter").AddComponent<GameStarter>();

        var clock = Stopwatch.StartNew();
        double last = 0;
        int wait = 0;
        while (!Application.quitRequested)
        {
            while (wait == 0 && lines.TryTake(out string line))
            {
                string[] words = line.Trim().Split(' ');
                if (words[0] == "frames") wait = int.Parse(words[1]);
                else if (words[0] == "quit") return;
                else Console.Write(EngineHost.Execute(line));
            }
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            if (wait > 0) wait--;
            Thread.Sleep(Math.Max(0, (int)(1000.0 / 30 - (clock.Elapsed.TotalSeconds - now) * 1000)));
        }
    }
}
