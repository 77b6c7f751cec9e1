/*
 * Part of the plain stand-in for the game's server and sign-in site: the game protocol's types and
 * frames, as src/NetSocket.cs reads and writes them. pt_conf maps only the replies (m_*_toc), so the
 * requests are found by reflection over the Game assembly: every message class named m_*_tos is made
 * once to read the module and method its constructors set. The name, not the base class, tells a
 * request: m_buff_list_tos derives from m_hdr, not m_tos. A frame is the message as its own write
 * wrote it, with the frame length (u16, little-endian) in bytes 0-1; the server's frames keep seq at
 * 0, since the client reads bytes 2-3 as its compression flag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game;

namespace GameServer
{
    public static class Protocol
    {
        static Dictionary<int, Type> requests = new Dictionary<int, Type>();
        static Dictionary<string, Type> replies = new Dictionary<string, Type>();

        static Protocol()
        {
            foreach (Type type in typeof(m_hdr).Assembly.GetTypes())
            {
                if (type.IsAbstract || !type.IsSubclassOf(typeof(m_hdr)) || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                m_hdr message = (m_hdr)Activator.CreateInstance(type);
                if (type.Name.EndsWith("_tos"))
                {
                    requests[(message.module << 8) + message.method] = type;
                }
                else if (ReplyType(message.module, message.method) == type)
                {
                    replies[type.Name] = type;
                }
            }
        }

        // The request type of a module and method, or null.
        public static Type RequestType(int module, int method)
        {
            Type type;
            requests.TryGetValue((module << 8) + method, out type);
            return type;
        }

        // The reply type that the client's pt_conf gives a module and method, or null.
        public static Type ReplyType(int module, int method)
        {
            try
            {
                return pt_conf.GetProtocal(module, method);
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        // A reply type (one that pt_conf maps) by its name, or null.
        public static Type ReplyType(string name)
        {
            Type type;
            replies.TryGetValue(name, out type);
            return type;
        }

        public static m_hdr Read(Type type, byte[] frame)
        {
            m_hdr message = (m_hdr)Activator.CreateInstance(type);
            message.read(new ByteArray(frame));
            return message;
        }

        public static byte[] Write(m_hdr message)
        {
            ByteArray bytes = new ByteArray();
            message.seq = 0;
            message.write(bytes);
            byte[] frame = bytes.Buff;
            Array.Copy(BitConverter.GetBytes((ushort)frame.Length), frame, 2);
            return frame;
        }

        // The public instance fields of a type, the base class's first.
        public static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.InsertRange(0, t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            }
            return fields;
        }

        // The fields that the header carries for the frame, not for the message.
        public static bool IsFrameField(FieldInfo field)
        {
            return field.DeclaringType == typeof(m_hdr) && field.Name != "module" && field.Name != "method";
        }

        // Copies the request's fields to the reply's fields of the same name and type (not the header's).
        public static void CopyFields(m_hdr from, m_hdr to)
        {
            foreach (FieldInfo field in Fields(to.GetType()))
            {
                if (field.DeclaringType == typeof(m_hdr))
                {
                    continue;
                }
                FieldInfo source = from.GetType().GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
                if (source != null && source.FieldType == field.FieldType)
                {
                    field.SetValue(to, source.GetValue(from));
                }
            }
        }
    }
}
