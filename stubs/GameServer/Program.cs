/*
 * Part of the plain stand-in for the game's server and sign-in site: the console program. It reads
 * settings.json and the scenario file (the first argument, else scenarios/signin.json), each looked
 * for in the current folder, then in stubs/GameServer/ under it (so that
 * `dotnet run --project stubs/GameServer` works from the repository's root), then beside the program;
 * starts the server and runs until Ctrl+C or until standard input closes (standard input that is
 * /dev/null, as for a command started in the background, is not waited on).
 */
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings = Settings.Load(Find("settings.json"));
            string scenario = args.Length > 0 ? args[0] : Find(Path.Combine("scenarios", "signin.json"));
            Server server = new Server(settings, scenario);
            server.Start();

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            FileSystemInfo input = new FileInfo("/proc/self/fd/0").ResolveLinkTarget(false);
            if (input == null || input.FullName != "/dev/null")
            {
                Thread reader = new Thread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    done.Set();
                });
                reader.IsBackground = true;
                reader.Start();
            }
            done.WaitOne();
            server.Stop();
            return 0;
        }

        static string Find(string name)
        {
            string[] places =
            {
                name,
                Path.Combine("stubs", "GameServer", name),
                Path.Combine(AppContext.BaseDirectory, name),
            };
            foreach (string place in places)
            {
                if (File.Exists(place))
                {
                    return place;
                }
            }
            return name;
        }
    }
}
