/*
 * Part of the plain stand-in for the game's server and sign-in site: a message as one line of text,
 * its name and then its public fields in a compact JSON-like form (nested p_* objects, lists and
 * dictionaries shown inside), without the frame's len, seq and checksum, so that a run can be read.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using Game;

namespace GameServer
{
    public static class MessageText
    {
        public static string Of(m_hdr message)
        {
            StringBuilder text = new StringBuilder(message.GetType().Name);
            text.Append(' ');
            Append(text, message);
            return text.ToString();
        }

        static void Append(StringBuilder text, object value)
        {
            if (value == null)
            {
                text.Append("null");
            }
            else if (value is string)
            {
                text.Append('"').Append(((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
            }
            else if (value is bool)
            {
                text.Append((bool)value ? "true" : "false");
            }
            else if (value is IFormattable)
            {
                text.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary)
            {
                text.Append('{');
                string comma = "";
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    text.Append(comma).Append(entry.Key).Append(": ");
                    Append(text, entry.Value);
                    comma = ", ";
                }
                text.Append('}');
            }
            else if (value is IList)
            {
                text.Append('[');
                string comma = "";
                foreach (object item in (IList)value)
                {
                    text.Append(comma);
                    Append(text, item);
                    comma = ", ";
                }
                text.Append(']');
            }
            else
            {
                text.Append('{');
                string comma = "";
                foreach (FieldInfo field in Protocol.Fields(value.GetType()))
                {
                    if (Protocol.IsFrameField(field))
                    {
                        continue;
                    }
                    text.Append(comma).Append(field.Name).Append(": ");
                    Append(text, field.GetValue(value));
                    comma = ", ";
                }
                text.Append('}');
            }
        }
    }
}
