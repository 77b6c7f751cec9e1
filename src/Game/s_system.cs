/*
 * Defines the system message classes. m_system_tos and m_system_toc set module to 1, and each
 * derived class sets a method number from 1 to 8. Methods 1 to 7 each have a tos and a toc class,
 * while method 8 has only m_system_quit_tos. Every read and write handles the base part first and
 * then the class's own fields in one fixed order, so both sides must keep that order. Reset
 * restores field defaults, clears lists and resets nested objects in place, and each Creator
 * returns a new instance.
 */
using System;
using System.Collections.Generic;

// 系统
namespace Game
{
    /// <summary>
    /// Its only work is setting module to 1, which happens before a subclass constructor assigns
    /// method.
    /// </summary>
    public class m_system_tos : m_tos
    {
        public m_system_tos()
        {
            module = 1;
        }

        public override string get_name()
        {
            return "m_system_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_tos Creator()
        {
            return new m_system_tos();
        }
    }

    /// <summary>
    /// The toc base sets the same module value, 1, and adds no fields.
    /// </summary>
    public class m_system_toc : m_toc
    {
        public m_system_toc()
        {
            module = 1;
        }

        public override string get_name()
        {
            return "m_system_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_toc Creator()
        {
            return new m_system_toc();
        }
    }

    /// <summary>
    /// The auth class carries the most fields in this file: five strings, two uint values and a
    /// nested p_device_info.
    /// </summary>
    public class m_system_auth_tos : m_system_tos
    {
        /// <summary>
        /// Every string field starts as the empty string and Reset returns it there, so a new or
        /// reset instance writes empty strings rather than null.
        /// </summary>
        public string ticket = "";
        /// <summary>
        /// timestamp is a uint moved through ReadInt and WriteInt. In an unchecked context the
        /// casts keep the bit pattern, so values above 2147483647 round-trip unchanged.
        /// </summary>
        public uint timestamp;
        public string uid = "";
        //平台名字
        public string account_name = "";
        //平台昵称
        public string user_name = "";
        public uint channel;
        public string device = "";
        /// <summary>
        /// Allocated with the message and decoded in place as the last field, so anything
        /// device_info reads comes after device in the stream.
        /// </summary>
        public p_device_info device_info = new p_device_info();
        public m_system_auth_tos()
        {
            // Method 1 of module 1; m_system_auth_toc uses the same number.
            method = 1;
        }

        public override string get_name()
        {
            return "m_system_auth_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // After the base part the order is ticket, timestamp, uid, account_name, user_name,
            // channel, device, then device_info. write follows the same sequence, and moving any
            // one read shifts every field after it.
            ticket = _k_ss.ReadString();
            timestamp = (uint)_k_ss.ReadInt();
            uid = _k_ss.ReadString();
            account_name = _k_ss.ReadString();
            user_name = _k_ss.ReadString();
            channel = (uint)_k_ss.ReadInt();
            device = _k_ss.ReadString();
            device_info.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteString(ticket);
            _k_ss.WriteInt((int)timestamp);
            _k_ss.WriteString(uid);
            _k_ss.WriteString(account_name);
            _k_ss.WriteString(user_name);
            _k_ss.WriteInt((int)channel);
            _k_ss.WriteString(device);
            device_info.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            ticket = "";
            timestamp = 0;
            uid = "";
            account_name = "";
            user_name = "";
            channel = 0;
            device = "";
            // Resets the nested device_info instead of replacing it, so the object allocated with
            // the message is kept.
            device_info.Reset();
        }

        public static m_system_auth_tos Creator()
        {
            return new m_system_auth_tos();
        }
    }

    public class m_system_auth_toc : m_system_toc
    {
        /// <summary>
        /// Carried with ReadShort and WriteShort. read casts the result to ushort, which in an
        /// unchecked context wraps a negative value into 0 to 65535, so -1 becomes 65535.
        /// </summary>
        public ushort timezone;
        /// <summary>
        /// time follows timezone and goes through ReadDouble and WriteDouble, so it keeps its
        /// fractional part.
        /// </summary>
        public double time;
        public m_system_auth_toc()
        {
            method = 1;
        }

        public override string get_name()
        {
            return "m_system_auth_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            timezone = (ushort)_k_ss.ReadShort();
            time = _k_ss.ReadDouble();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(timezone);
            _k_ss.WriteDouble(time);
        }

        public override void Reset()
        {
            base.Reset();

            timezone = 0;
            time = 0;
        }

        public static m_system_auth_toc Creator()
        {
            return new m_system_auth_toc();
        }
    }

    public class m_system_role_list_tos : m_system_tos
    {
        /// <summary>
        /// Has no fields; only the base part is encoded.
        /// </summary>
        public m_system_role_list_tos()
        {
            method = 2;
        }

        public override string get_name()
        {
            return "m_system_role_list_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_role_list_tos Creator()
        {
            return new m_system_role_list_tos();
        }
    }

    public class m_system_role_list_toc : m_system_toc
    {
        /// <summary>
        /// read appends to roles without clearing it, so a reused instance must be Reset before
        /// decoding again, or old entries stay at the front.
        /// </summary>
        public List<p_role_panel> roles = new List<p_role_panel>();
        public m_system_role_list_toc()
        {
            method = 2;
        }

        public override string get_name()
        {
            return "m_system_role_list_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // The length prefix comes before the entries; zero skips the loop and adds nothing.
            int roles_len = _k_ss.ReadShort();
            for (int i = 0; i < roles_len; i++)
            {
                // Each entry is a new p_role_panel decoded in turn from the shared stream, so each
                // entry's read must consume only its own bytes.
                p_role_panel roles_item = new p_role_panel();
                roles_item.read(_k_ss);
                roles.Add(roles_item);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            // Writes roles.Count as the prefix, then each entry in list order, mirroring read.
            _k_ss.WriteShort(roles.Count);
            for (int i = 0; i < roles.Count; i++)
            {
                p_role_panel roles_item = roles[i];
                roles_item.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            // Clear keeps the same list object, so references to roles stay valid but see an empty
            // list.
            roles.Clear();
        }

        public static m_system_role_list_toc Creator()
        {
            return new m_system_role_list_toc();
        }
    }

    public class m_system_role_add_tos : m_system_tos
    {
        /// <summary>
        /// create_id is a ushort carried through ReadShort and WriteShort and sent before
        /// role_name.
        /// </summary>
        public ushort create_id;
        public string role_name = "";
        public m_system_role_add_tos()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_system_role_add_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // As with timezone, the cast to ushort maps a negative value from ReadShort into 0 to
            // 65535 in an unchecked context.
            create_id = (ushort)_k_ss.ReadShort();
            role_name = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(create_id);
            // role_name follows create_id; Reset returns it to the empty string.
            _k_ss.WriteString(role_name);
        }

        public override void Reset()
        {
            base.Reset();

            create_id = 0;
            role_name = "";
        }

        public static m_system_role_add_tos Creator()
        {
            return new m_system_role_add_tos();
        }
    }

    public class m_system_role_add_toc : m_system_toc
    {
        /// <summary>
        /// A single p_role_panel, the same type as the entries of m_system_role_list_toc, decoded
        /// into the instance created with the message.
        /// </summary>
        public p_role_panel role = new p_role_panel();
        public m_system_role_add_toc()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_system_role_add_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // role.read consumes the whole body after the base part, so its layout decides
            // everything this class decodes.
            role.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            role.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            // Resets the nested role in place, keeping the instance created with the message.
            role.Reset();
        }

        public static m_system_role_add_toc Creator()
        {
            return new m_system_role_add_toc();
        }
    }

    public class m_system_role_del_tos : m_system_tos
    {
        /// <summary>
        /// role_id is the only field. The role_del, role_recovery and login tos classes and the del
        /// and recovery toc classes all share this one-field layout.
        /// </summary>
        public uint role_id;
        public m_system_role_del_tos()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_system_role_del_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // A uint carried through ReadInt; the cast keeps the bit pattern, so -1 on the wire
            // becomes 4294967295.
            role_id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)role_id);
        }

        public override void Reset()
        {
            base.Reset();

            role_id = 0;
        }

        public static m_system_role_del_tos Creator()
        {
            return new m_system_role_del_tos();
        }
    }

    public class m_system_role_del_toc : m_system_toc
    {
        /// <summary>
        /// Mirrors m_system_role_del_tos field for field, so both classes of method 4 encode
        /// role_id the same way after their base parts.
        /// </summary>
        public uint role_id;
        public m_system_role_del_toc()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_system_role_del_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            role_id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)role_id);
        }

        public override void Reset()
        {
            base.Reset();

            role_id = 0;
        }

        public static m_system_role_del_toc Creator()
        {
            return new m_system_role_del_toc();
        }
    }

    public class m_system_role_recovery_tos : m_system_tos
    {
        public uint role_id;
        public m_system_role_recovery_tos()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_system_role_recovery_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            role_id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)role_id);
        }

        public override void Reset()
        {
            base.Reset();

            role_id = 0;
        }

        public static m_system_role_recovery_tos Creator()
        {
            return new m_system_role_recovery_tos();
        }
    }

    public class m_system_role_recovery_toc : m_system_toc
    {
        /// <summary>
        /// Same layout as m_system_role_recovery_tos: one role_id after the base part.
        /// </summary>
        public uint role_id;
        public m_system_role_recovery_toc()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_system_role_recovery_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            role_id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)role_id);
        }

        public override void Reset()
        {
            base.Reset();

            role_id = 0;
        }

        public static m_system_role_recovery_toc Creator()
        {
            return new m_system_role_recovery_toc();
        }
    }

    public class m_system_login_tos : m_system_tos
    {
        public uint role_id;
        public m_system_login_tos()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_system_login_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // role_id is the whole body after the base part, carried through the int calls like
            // the other role_id fields.
            role_id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)role_id);
        }

        public override void Reset()
        {
            base.Reset();

            role_id = 0;
        }

        public static m_system_login_tos Creator()
        {
            return new m_system_login_tos();
        }
    }

    public class m_system_login_toc : m_system_toc
    {
        /// <summary>
        /// A p_role, which is a different type from the p_role_panel used by the role list and
        /// role_add classes; it is decoded in place as the whole body.
        /// </summary>
        public p_role role = new p_role();
        public m_system_login_toc()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_system_login_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            role.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            role.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            // Resets the existing role object rather than allocating a new one.
            role.Reset();
        }

        public static m_system_login_toc Creator()
        {
            return new m_system_login_toc();
        }
    }

    /// <summary>
    /// Neither logout class has fields, so both encode only their base parts.
    /// </summary>
    public class m_system_logout_tos : m_system_tos
    {
        public m_system_logout_tos()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_system_logout_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_logout_tos Creator()
        {
            return new m_system_logout_tos();
        }
    }

    public class m_system_logout_toc : m_system_toc
    {
        public m_system_logout_toc()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_system_logout_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_logout_toc Creator()
        {
            return new m_system_logout_toc();
        }
    }

    /// <summary>
    /// Method 8 has only this class. It has no fields, so it encodes only the base part.
    /// </summary>
    public class m_system_quit_tos : m_system_tos
    {
        public m_system_quit_tos()
        {
            method = 8;
        }

        public override string get_name()
        {
            return "m_system_quit_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
        }

        public static m_system_quit_tos Creator()
        {
            return new m_system_quit_tos();
        }
    }
}
