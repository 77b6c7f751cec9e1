/*
 * Reads the config tables and the XML configs into row objects.
 * A binary table (a file "f_<name>" of the config bundle, read through ConfigManager.GetBytes) is
 * an unsigned 16-bit row count followed by the rows, each as its row class's write(ByteArray)
 * writes it, the layout ChatDataMgr.ExportGMData saves too; each row is read back with the row
 * class's read(ByteArray). ReadBinaryConfigs<K, V> keys the rows by IConfig.GetKey (a later row
 * with the same key wins), ReadBinaryConfigs<V> keeps them in file order.
 * An XML config (Skill.xml, Buff.xml) is a root element with one element per row. Each field
 * marked XMLProperty is read from the row's child element of that name: a number, bool, string or
 * enum (by name or number) from its text, a Vector3 from "x, y, z", a string[] from a comma list,
 * and an array of objects from the element's children, one object per child, each read the same
 * way. Where the attribute names a creator, the object is made by that factory from the text of
 * the child's element named by the attribute: "createAction" is SkillManager.CreateAction and
 * "createBuffActions" is BuffManager.CreateAction.
 * When a table cannot be read, the caller's error text is logged with the cause, and the rows
 * read up to there are returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Game;
using UnityEngine;

public class XMLReader
{
    static Dictionary<string, Func<string, object>> mCreators = new Dictionary<string, Func<string, object>>
    {
        { "createAction", args => Singleton<SkillManager>.Instance.CreateAction(args) },
        { "createBuffActions", args => Singleton<BuffManager>.Instance.CreateAction(args) },
    };

    public static Dictionary<K, V> ReadBinaryConfigs<K, V>(string name) where V : m_base, IConfig<K>, new()
    {
        return ReadBinaryConfigsByFile<K, V>(ConfigManager.Instance.GetBytes(name), "读取" + name + "出错");
    }

    public static List<V> ReadBinaryConfigs<V>(string name) where V : m_base, new()
    {
        return ReadBinaryConfigs<V>(ConfigManager.Instance.GetBytes(name), "读取" + name + "出错");
    }

    public static List<V> ReadBinaryConfigs<V>(byte[] bytes, string errorText) where V : m_base, new()
    {
        List<V> rows = new List<V>();
        try
        {
            ByteArray data = new ByteArray(bytes);
            int count = data.ReadUShort();
            for (int i = 0; i < count; i++)
            {
                V row = new V();
                row.read(data);
                rows.Add(row);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(errorText + ": " + e.Message);
        }
        return rows;
    }

    public static Dictionary<K, V> ReadBinaryConfigsByFile<K, V>(byte[] bytes, string errorText) where V : m_base, IConfig<K>, new()
    {
        Dictionary<K, V> configs = new Dictionary<K, V>();
        foreach (V row in ReadBinaryConfigs<V>(bytes, errorText))
        {
            configs[row.GetKey()] = row;
        }
        return configs;
    }

    /// <summary>
    /// Reads the XML config file of that name from the config bundle.
    /// </summary>
    public static Dictionary<K, V> ReadConfigs<K, V>(string name, string errorText) where V : IConfig<K>, new()
    {
        return ReadTexts<K, V>(ConfigManager.Instance.GetText(name), errorText);
    }

    public static Dictionary<K, V> ReadTexts<K, V>(string text, string errorText) where V : IConfig<K>, new()
    {
        Dictionary<K, V> configs = new Dictionary<K, V>();
        try
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                V config = new V();
                ReadObject(config, element);
                configs[config.GetKey()] = config;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(errorText + ": " + e.Message);
        }
        return configs;
    }

    static void ReadObject(object target, XmlElement element)
    {
        foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            XMLPropertyAttribute property = (XMLPropertyAttribute)Attribute.GetCustomAttribute(field, typeof(XMLPropertyAttribute));
            if (property == null)
            {
                continue;
            }
            XmlElement child = element[property.name];
            if (child == null)
            {
                continue;
            }
            field.SetValue(target, ReadValue(field.FieldType, child, property));
        }
    }

    static object ReadValue(Type type, XmlElement element, XMLPropertyAttribute property)
    {
        if (!type.IsArray || type == typeof(string[]))
        {
            return ParseValue(type, element.InnerText);
        }

        Type itemType = type.GetElementType();
        List<object> items = new List<object>();
        foreach (XmlNode node in element.ChildNodes)
        {
            XmlElement child = node as XmlElement;
            if (child == null)
            {
                continue;
            }
            object item;
            if (property.creator != null)
            {
                // A factory gives null for a kind it does not know (and logs it); that item is left out.
                XmlElement arg = child[property.creatorArg];
                item = mCreators[property.creator](arg == null ? null : arg.InnerText);
                if (item == null)
                {
                    continue;
                }
            }
            else
            {
                item = Activator.CreateInstance(itemType);
            }
            ReadObject(item, child);
            items.Add(item);
        }

        Array array = Array.CreateInstance(itemType, items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            array.SetValue(items[i], i);
        }
        return array;
    }

    /// <summary>
    /// One value from its text, as the editors write it: numbers in invariant form, a Vector3 as
    /// "x, y, z", a string[] as a comma list.
    /// </summary>
    internal static object ParseValue(Type type, string text)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type == typeof(string[]))
        {
            return text.Split(',');
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(text);
        }
        if (type == typeof(Vector3))
        {
            string[] parts = text.Split(',');
            return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
