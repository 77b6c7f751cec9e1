// Stand-in for the studio's table exporter: each JSON file of the tables folder holds the rows of one
// config table (an array of objects whose keys are the fields of the row class Game.<file name>); each
// becomes <file name>.bytes in the config bundle, as XMLReader reads it: a row count (u16), then the rows
// as the row class's write() writes them.
// Usage (from the repo root): dotnet run --project stubs/ConfigExport [tables folder] [bundle folder]
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using LitJson;

public static class Program
{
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
                ((Game.m_base)Fill(type, rows[i])).write(table);
            }
            File.WriteAllBytes(Path.Combine(bundle, name + ".bytes"), table.Buff);
            Console.WriteLine(name + ": " + rows.Count + " rows");
        }
    }

    static object Fill(Type type, JsonData json)
    {
        object row = Activator.CreateInstance(type);
        foreach (string key in json.Keys)
        {
            FieldInfo field = type.GetField(key);
            if (field == null) throw new Exception(type.Name + " has no field " + key);
            field.SetValue(row, Value(field.FieldType, json[key]));
        }
        return row;
    }

    static object Value(Type type, JsonData json)
    {
        if (type == typeof(string)) return json.ToString();
        if (type == typeof(bool)) return json.IsBoolean ? (bool)json : json.ToString() == "1";
        if (type.IsPrimitive) return Convert.ChangeType(json.ToString(), type, System.Globalization.CultureInfo.InvariantCulture);
        if (typeof(IList).IsAssignableFrom(type))
        {
            var list = (IList)Activator.CreateInstance(type);
            Type item = type.GetGenericArguments()[0];
            for (int i = 0; i < json.Count; i++) list.Add(Value(item, json[i]));
            return list;
        }
        return Fill(type, json);
    }
}
