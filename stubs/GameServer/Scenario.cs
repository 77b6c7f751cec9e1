/*
 * Part of the plain stand-in for the game's server and sign-in site: the scenario file that says what
 * it answers. A JSON object whose keys are request names (m_*_tos) or page names (auth.php ...):
 *   "m_system_login_tos": {
 *       "reply": { "role": { "id": 1, "name": "$role_name", "coin": { "gold": 100 } } },
 *       "push": [ { "m_role_coin_toc": { "coin": { "gold": 100 } } } ],
 *       "close": true
 *   }
 * "reply" gives the reply's fields by name (numbers, strings, booleans, arrays for lists, objects for
 * nested p_* objects and dictionaries); "replies": [ ... ] instead gives one reply to each request of
 * that name in turn, the last one repeating; "push" lists messages sent
 * right after the reply, in order ("pushes": [ [ ... ], ... ] instead gives one such list to each
 * request in turn, the last one repeating); "close" closes the connection after them. A reply of false
 * sends none (to a request that the server only takes note of). A string "$x" stands for the
 * value of the request's field x (or, if the request has none, of the latest earlier request that had
 * one; "$app_host" for the sign-in site's own address, also as the start of a path on it).
 * For a page, the entry's fields replace those of the built answer. "include": [ "signin.json" ]
 * takes the entries of other scenario files first. An entry may answer by a field of the request:
 * "by": "role_id" with "cases": { "20002": { "reply": ... } } takes the case named by the request's
 * value of that field (a whole entry of its own), else the entry itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;

namespace GameServer
{
    public delegate bool Lookup(string field, out object value);

    public class Scenario
    {
        JsonData root;
        Dictionary<string, int> counts = new Dictionary<string, int>();

        // A path to a scenario file, or the JSON text itself.
        public Scenario(string pathOrJson)
        {
            string text = pathOrJson == null ? "{}" : pathOrJson.Trim();
            string folder = Directory.GetCurrentDirectory();
            if (!text.StartsWith("{"))
            {
                folder = Path.GetDirectoryName(Path.GetFullPath(text));
                text = File.ReadAllText(text);
            }
            root = Read(text, folder);
        }

        // "include": other scenario files (beside this one) whose entries come first; this one's
        // entries replace theirs.
        static JsonData Read(string text, string folder)
        {
            JsonData own = JsonMapper.ToObject(text);
            if (!own.ContainsKey("include"))
            {
                return own;
            }
            JsonData merged = new JsonData();
            merged.SetJsonType(JsonType.Object);
            JsonData include = own["include"];
            for (int i = 0; i < include.Count; i++)
            {
                string path = Path.Combine(folder, (string)include[i]);
                JsonData part = Read(File.ReadAllText(path), Path.GetDirectoryName(path));
                foreach (string key in part.Keys)
                {
                    merged[key] = part[key];
                }
            }
            foreach (string key in own.Keys)
            {
                if (key != "include")
                {
                    merged[key] = own[key];
                }
            }
            return merged;
        }

        public JsonData Entry(string name)
        {
            int hash = name.IndexOf('#');
            if (hash > 0)
            {
                return Entry(name.Substring(0, hash))["cases"][name.Substring(hash + 1)];
            }
            return root.ContainsKey(name) ? root[name] : null;
        }

        // The name of the entry that answers this request: "name#value" for a case picked by the
        // request's field named in "by", else the request's own name.
        public string Case(string name, Lookup lookup)
        {
            JsonData entry = Entry(name);
            object value;
            if (entry == null || !entry.IsObject || !entry.ContainsKey("by") || !entry.ContainsKey("cases")
                || !lookup((string)entry["by"], out value) || value == null)
            {
                return name;
            }
            string key = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            return entry["cases"].ContainsKey(key) ? name + "#" + key : name;
        }

        public bool Has(string name, string key)
        {
            JsonData entry = Entry(name);
            return entry != null && entry.IsObject && entry.ContainsKey(key);
        }

        // The fields of the reply to this request of that name (an entry's name or case), or null.
        public JsonData NextReply(string name)
        {
            if (Has(name, "replies"))
            {
                return InTurn(name, Entry(name)["replies"]);
            }
            if (Has(name, "reply"))
            {
                return Entry(name)["reply"];
            }
            return null;
        }

        // The messages to push after this request of that name, or null.
        public JsonData NextPush(string name)
        {
            if (Has(name, "pushes"))
            {
                return InTurn(name + " pushes", Entry(name)["pushes"]);
            }
            if (Has(name, "push"))
            {
                return Entry(name)["push"];
            }
            return null;
        }

        // The list's next element for the counter's name, the last one repeating.
        JsonData InTurn(string counter, JsonData list)
        {
            if (list.Count == 0)
            {
                return null;
            }
            int index;
            lock (counts)
            {
                counts.TryGetValue(counter, out index);
                counts[counter] = index + 1;
            }
            return list[Math.Min(index, list.Count - 1)];
        }

        // Sets the target's fields named in the JSON object.
        public static void Fill(object target, JsonData fields, Lookup lookup)
        {
            foreach (string key in fields.Keys)
            {
                FieldInfo field = target.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                {
                    throw new Exception(target.GetType().Name + " has no field " + key);
                }
                field.SetValue(target, Value(fields[key], field.FieldType, field.GetValue(target), lookup));
            }
        }

        static object Value(JsonData json, Type type, object current, Lookup lookup)
        {
            if (json == null)
            {
                return null;
            }
            if (json.IsString)
            {
                string text = (string)json;
                object found;
                if (text.StartsWith("$app_host/") && lookup("app_host", out found))
                {
                    return Convert(found + text.Substring("$app_host".Length), type);
                }
                if (text.StartsWith("$") && lookup(text.Substring(1), out found))
                {
                    return Convert(found, type);
                }
                return Convert(text, type);
            }
            if (json.IsArray)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                for (int i = 0; i < json.Count; i++)
                {
                    list.Add(Value(json[i], element, null, lookup));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            if (json.IsObject)
            {
                if (typeof(IDictionary).IsAssignableFrom(type))
                {
                    IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                    Type[] args = type.GetGenericArguments();
                    foreach (string key in json.Keys)
                    {
                        dictionary[Convert(key, args[0])] = Value(json[key], args[1], null, lookup);
                    }
                    return dictionary;
                }
                object target = current != null ? current : Activator.CreateInstance(type);
                Fill(target, json, lookup);
                return target;
            }
            if (json.IsBoolean)
            {
                return Convert((bool)json, type);
            }
            if (json.IsInt)
            {
                return Convert((int)json, type);
            }
            if (json.IsLong)
            {
                return Convert((long)json, type);
            }
            return Convert((double)json, type);
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
