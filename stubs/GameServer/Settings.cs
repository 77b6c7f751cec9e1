/*
 * Part of the plain stand-in for the game's server and sign-in site: its settings, the host both
 * servers listen on and their ports, read from settings.json ({"host": "127.0.0.1", "httpPort": 8080,
 * "tcpPort": 8081}). A port of 0 takes a free port; the server then tells the real one.
 */
using System.IO;
using LitJson;

namespace GameServer
{
    public class Settings
    {
        public string host = "127.0.0.1";
        public int httpPort = 8080;
        public int tcpPort = 8081;

        public static Settings Load(string path)
        {
            return JsonMapper.ToObject<Settings>(File.ReadAllText(path));
        }
    }
}
