// Stand-in for the studio's table exporter: each JSON file of the tables folder holds the rows of one
// config table (an array of objects whose keys are the fields of the row class Game.<file name>); each
// becomes <file name>.bytes in the config bundle, as XMLReader reads it: a row count (u16), then the rows
// as the row class's write() writes them. The fields are filled as the server stand-in fills its messages.
// Usage (from the repo root): dotnet run --project stubs/ConfigExport [tables folder] [bundle folder]
using System;
using System.IO;
using System.Reflection;
using LitJson;

public static class Program
{
    static bool NoRequest(string field, out object value)
    {
        value = null;
        return false;
    }

    public static void Main(string[] args)
    {
        string tables = args.Length > 0 ? args[0] : "src/Assets/_Assetbundles/Configs/Tables";
        string bundle = args.Length > 1 ? args[1] : "src/Assets/StreamingAssets/configs";
        Assembly game = typeof(Game.m_base).Assembly;
        foreach (string file in Directory.GetFiles(tables, "*.json"))
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Type type = game.GetType("Game." + name, true);
            JsonData rows = JsonMapper.ToObject(File.ReadAllText(file));
            var table = new ByteArray();
            table.WriteShort(rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                var row = (Game.m_base)Activator.CreateInstance(type);
                GameServer.Scenario.Fill(row, rows[i], NoRequest);
                row.write(table);
            }
            File.WriteAllBytes(Path.Combine(bundle, name + ".bytes"), table.Buff);
            Console.WriteLine(name + ": " + rows.Count + " rows");
        }
    }
}
