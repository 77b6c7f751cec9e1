// The short example that does Unity's part: it makes the first scene's object, adds GameStarter, runs the
// stand-in engine's frame loop about 30 times a second until it is stopped, and hands the engine what the
// player types on standard input: click PATH, type PATH TEXT, drag PATH DX DY, key NAME [FRAMES], show [PATH],
// frames N (the next lines wait N frames), quit; and what the platform does: pause, resume, screen W H,
// message OBJECT METHOD [ARG] (an SDK callback). With --skill-editor it plays Unity's editor and opens the
// skill editor's scene (SkillEditorDriver) instead, and takes the lines of the editor's window (SkillEditorWindow).
// With --tool NAME it also does what Unity's editor does for a tool component: puts the component of that name on
// an object of its own beside GameStarter; gizmos then prints the scene view's gizmos.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        bool skillEditor = Array.IndexOf(args, "--skill-editor") >= 0;
        int toolAt = Array.IndexOf(args, "--tool");
        string tool = toolAt >= 0 && toolAt + 1 < args.Length ? args[toolAt + 1] : null;
        string[] rest = Array.FindAll(args, a => a != "--skill-editor" && a != "--tool" && a != tool);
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
        if (tool != null)
        {
            // The tool's object is blank art, as the editor's scene object it is put on would be; like GameStarter's,
            // it stays when the game loads a map.
            var placed = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(tool));
            placed.name = tool;
            UnityEngine.Object.DontDestroyOnLoad(placed);
            placed.AddComponent(typeof(GameStarter).Assembly.GetType(tool));
        }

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
                else if (words[0] == "gizmos") Console.Write(string.Concat(EngineHost.DrawGizmos().Select(g => g + "\n")));
                else Console.Write((skillEditor ? SkillEditorWindow.Execute(line) : null) ?? EngineHost.Execute(line));
            }
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            if (wait > 0) wait--;
            Thread.Sleep(Math.Max(0, (int)(1000.0 / 30 - (clock.Elapsed.TotalSeconds - now) * 1000)));
        }
    }
}
