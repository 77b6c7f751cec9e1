using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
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

    /// <summary>
    /// The game keeps its state in statics, as a Unity game may, since each run is a new process. A test
    /// that starts the game begins with `if (TestGame.Fresh()) return;`: the test then runs again on fresh
    /// copies of the game's assemblies (and this one), as in a new process, and the first call returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool Fresh()
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(TestGame).Assembly) != AssemblyLoadContext.Default) return false;
        MethodBase test = new StackFrame(1).GetMethod();
        var context = new FreshContext(Path.GetDirectoryName(typeof(TestGame).Assembly.Location));
        Assembly tests = context.LoadFromAssemblyName(typeof(TestGame).Assembly.GetName());
        Type type = tests.GetType(test.DeclaringType.FullName, true);
        try { type.GetMethod(test.Name).Invoke(Activator.CreateInstance(type), null); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }

    sealed class FreshContext : AssemblyLoadContext
    {
        static readonly string[] Own = { "Game", "Game.Tests", "UnityEngine", "DOTween", "Sdks", "GameServer", "Host" };
        readonly string m_Folder;
        public FreshContext(string folder) { m_Folder = folder; }
        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(m_Folder, name.Name + ".dll")) : null;
        }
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

    /// <summary>Runs frames until the part at path (the whole screen for null) shows the text.</summary>
    public static bool Shows(string path, string text)
    {
        return RunUntil(() => EngineHost.Show(path).Contains(text));
    }

    /// <summary>Runs frames until the server has received a T, and gives the latest one.</summary>
    public static T Sent<T>(TestServer server) where T : Game.m_hdr
    {
        Assert.True(RunUntil(() => server.Server.Received.Exists(m => m.Message is T)), typeof(T).Name);
        return (T)server.Server.Received.FindLast(m => m.Message is T).Message;
    }

    /// <summary>Starts the game as the example host does: the first scene's object with GameStarter; with a
    /// language, as the next start after the settings panel switched to it.</summary>
    public static void StartGame(string language = null)
    {
        TestGame.StartEngine();
        if (language != null) PlayerPrefs.SetString("language", language);
        if (TestServer.Site != null)
        {
            ContextManager.authWebSite = TestServer.Site;
            ContextManager.imageReviewUrl = "http://" + TestServer.Site + "/service/upload/check";
        }
        new GameObject("GameStarter").AddComponent<GameStarter>();
    }
}

/// <summary>The server stand-in on free ports, with the client pointed at it; stopped on Dispose.</summary>
public sealed class TestServer : System.IDisposable
{
    public readonly GameServer.Server Server;

    /// <summary>A scenario file of stubs/GameServer/scenarios, or JSON text (its "include" paths are from that folder).</summary>
    public TestServer(string scenario, int httpPort = 0, int tcpPort = 0)
    {
        string folder = System.IO.Path.Combine(TestGame.Repo, "stubs", "GameServer", "scenarios");
        if (!scenario.TrimStart().StartsWith("{")) scenario = System.IO.Path.Combine(folder, scenario);
        else scenario = scenario.Replace("\"include\": [\"", "\"include\": [\"" + folder.Replace("\\", "/") + "/");
        Server = new GameServer.Server(new GameServer.Settings { host = "127.0.0.1", httpPort = httpPort, tcpPort = tcpPort }, scenario, System.IO.TextWriter.Null);
        Server.Start();
        Site = "127.0.0.1:" + Server.HttpPort;
    }

    /// <summary>The sign-in site of the latest server, which the game started next points at.</summary>
    public static string Site;

    public System.Collections.Generic.List<string> Received()
    {
        return Server.Received.ConvertAll(m => m.Name);
    }

    public void Dispose() { Server.Stop(); }
}

public static class TestSignIn
{
    /// <summary>Starts the game and signs in with the name, as a player does on the simulated sign-in screen.</summary>
    public static void SignIn(string name, string language = null)
    {
        TestGameRun.StartGame(language);
        Xunit.Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("sdk_login_simulate_ui(Clone)/Btn_LoginGame") != null));
        EngineHost.Execute("type Input_NickName " + name);
        EngineHost.Execute("click Btn_LoginGame");
    }

    /// <summary>Signs in and waits for the lobby.</summary>
    public static void ToLobby(string name = "tester")
    {
        SignIn(name);
        Xunit.Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/RoleIDInfoText") != null));
    }
}
