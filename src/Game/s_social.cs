/*
 * Defines the social message classes. m_social_tos and m_social_toc set module to 14, and each
 * class derived from them then sets its own method number, so a constructed instance carries both
 * values. Each method number from 1 to 7 has one tos and one toc class, and each read and write
 * handles the base part first and then the class's own fields in the same fixed order. Lists and
 * nested objects are created with the message; read appends to lists, and Reset clears lists and
 * resets nested objects in place.
 */
using System;
using System.Collections.Generic;

// 社交
namespace Game
{
    /// <summary>
    /// Adds no fields. Its constructor runs before any subclass constructor, so module is already
    /// 14 when the subclass assigns method.
    /// </summary>
    public class m_social_tos : m_tos
    {
        public m_social_tos()
        {
            module = 14;
        }

        public override string get_name()
        {
            return "m_social_tos";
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

        public static m_social_tos Creator()
        {
            return new m_social_tos();
        }
    }

    /// <summary>
    /// Counterpart base for the toc classes; it sets the same module value of 14 and likewise adds
    /// no fields.
    /// </summary>
    public class m_social_toc : m_toc
    {
        public m_social_toc()
        {
            module = 14;
        }

        public override string get_name()
        {
            return "m_social_toc";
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

        public static m_social_toc Creator()
        {
            return new m_social_toc();
        }
    }

    public class m_social_list_tos : m_social_tos
    {
        /// <summary>
        /// After the base part the layout is the group byte, page through the int calls, the
        /// sort_id byte, then the flag as one byte.
        /// </summary>
        public byte group;
        public uint page;
        public byte sort_id;
        public bool both_attention;
        public m_social_list_tos()
        {
            // Method 1 within module 14; m_social_list_toc uses the same number.
            method = 1;
        }

        public override string get_name()
        {
            return "m_social_list_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            page = (uint)_k_ss.ReadInt();
            sort_id = _k_ss.ReadByte();
            // Only a byte equal to 1 decodes as true. Any other value, such as 2, gives false,
            // while write only ever emits 0 or 1.
            both_attention = (_k_ss.ReadByte() == 1 ? true : false);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)page);
            _k_ss.WriteByte(sort_id);
            _k_ss.WriteByte((byte)(both_attention ? 1 : 0));
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            page = 0;
            sort_id = 0;
            // Reset leaves both_attention false, which write then encodes as 0.
            both_attention = false;
        }

        public static m_social_list_tos Creator()
        {
            return new m_social_list_tos();
        }
    }

    public class m_social_list_toc : m_social_toc
    {
        /// <summary>
        /// This class echoes group, page and both_attention but not sort_id. Its layout is
        /// therefore group, page, flag, total, then the list, which differs from m_social_list_tos.
        /// </summary>
        public byte group;
        public uint page;
        public bool both_attention;
        /// <summary>
        /// total is a separate wire value from socials.Count; read takes both from the stream and
        /// never checks one against the other.
        /// </summary>
        public uint total;
        public List<p_social> socials = new List<p_social>();
        public m_social_list_toc()
        {
            method = 1;
        }

        public override string get_name()
        {
            return "m_social_list_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            page = (uint)_k_ss.ReadInt();
            both_attention = (_k_ss.ReadByte() == 1 ? true : false);
            total = (uint)_k_ss.ReadInt();

            // The socials length follows total. read appends to socials, so a reused instance
            // needs Reset before decoding again.
            int socials_len = _k_ss.ReadShort();
            for (int i = 0; i < socials_len; i++)
            {
                // Each entry is a new p_social decoded in turn from the shared stream, so each
                // entry's read must consume only its own bytes.
                p_social socials_item = new p_social();
                socials_item.read(_k_ss);
                socials.Add(socials_item);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)page);
            _k_ss.WriteByte((byte)(both_attention ? 1 : 0));
            // total goes out before the list length, so the prefix that read takes with ReadShort
            // sits right after total.
            _k_ss.WriteInt((int)total);

            // Writes the list length just before the entries, mirroring the ReadShort and loop in
            // read.
            _k_ss.WriteShort(socials.Count);
            for (int i = 0; i < socials.Count; i++)
            {
                p_social socials_item = socials[i];
                socials_item.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            page = 0;
            both_attention = false;
            total = 0;
            // Clears the same list object instead of replacing it, so outside references to
            // socials stay attached.
            socials.Clear();
        }

        public static m_social_list_toc Creator()
        {
            return new m_social_list_toc();
        }
    }

    public class m_social_set_tos : m_social_tos
    {
        /// <summary>
        /// The layout is group as one byte, then id through the int calls. m_social_set_toc and
        /// both del classes use exactly this layout.
        /// </summary>
        public byte group;
        public uint id;
        public m_social_set_tos()
        {
            method = 2;
        }

        public override string get_name()
        {
            return "m_social_set_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            // id is a uint moved through ReadInt. In an unchecked context the cast keeps the bits,
            // so -1 on the wire becomes 4294967295.
            id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            id = 0;
        }

        public static m_social_set_tos Creator()
        {
            return new m_social_set_tos();
        }
    }

    public class m_social_set_toc : m_social_toc
    {
        /// <summary>
        /// Mirrors m_social_set_tos field for field, so one layout serves both classes of method 2.
        /// </summary>
        public byte group;
        public uint id;
        public m_social_set_toc()
        {
            method = 2;
        }

        public override string get_name()
        {
            return "m_social_set_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            id = 0;
        }

        public static m_social_set_toc Creator()
        {
            return new m_social_set_toc();
        }
    }

    //st_blacklist不能删除,st_attention_both不能删除
    public class m_social_del_tos : m_social_tos
    {
        /// <summary>
        /// Same two fields and order as the set messages, group then id. The del messages differ
        /// from them only in method number, 3, and name.
        /// </summary>
        public byte group;
        public uint id;
        public m_social_del_tos()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_social_del_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            id = 0;
        }

        public static m_social_del_tos Creator()
        {
            return new m_social_del_tos();
        }
    }

    public class m_social_del_toc : m_social_toc
    {
        public byte group;
        public uint id;
        public m_social_del_toc()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_social_del_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            group = _k_ss.ReadByte();
            id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(group);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            group = 0;
            id = 0;
        }

        public static m_social_del_toc Creator()
        {
            return new m_social_del_toc();
        }
    }

    // 申请热门角色
    public class m_social_hot_tos : m_social_tos
    {
        /// <summary>
        /// One byte sent alone after the base part; m_social_hot_toc carries the same single byte.
        /// </summary>
        public byte social;
        public m_social_hot_tos()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_social_hot_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // social is read as one raw byte; its value is not checked here.
            social = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(social);
        }

        public override void Reset()
        {
            base.Reset();

            social = 0;
        }

        public static m_social_hot_tos Creator()
        {
            return new m_social_hot_tos();
        }
    }

    // 应答热门角色
    public class m_social_hot_toc : m_social_toc
    {
        public byte social;
        public m_social_hot_toc()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_social_hot_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            social = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(social);
        }

        public override void Reset()
        {
            base.Reset();

            social = 0;
        }

        public static m_social_hot_toc Creator()
        {
            return new m_social_hot_toc();
        }
    }

    // 修改备注
    public class m_social_notename_tos : m_social_tos
    {
        /// <summary>
        /// id comes before notename in both directions, and the toc class of method 5 uses the same
        /// order.
        /// </summary>
        public uint id;
        public string notename = "";
        public m_social_notename_tos()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_social_notename_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            // notename is read right after id; the empty default only holds until read assigns the
            // string from the stream.
            notename = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteString(notename);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            // Reset restores the empty string rather than null, matching the field initializer.
            notename = "";
        }

        public static m_social_notename_tos Creator()
        {
            return new m_social_notename_tos();
        }
    }

    public class m_social_notename_toc : m_social_toc
    {
        public uint id;
        public string notename = "";
        public m_social_notename_toc()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_social_notename_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            notename = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteString(notename);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            notename = "";
        }

        public static m_social_notename_toc Creator()
        {
            return new m_social_notename_toc();
        }
    }

    // 好友和心跳列表
    public class m_social_atlist_tos : m_social_tos
    {
        /// <summary>
        /// Carries no fields, so the encoded message is only the base part.
        /// </summary>
        public m_social_atlist_tos()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_social_atlist_tos";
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

        public static m_social_atlist_tos Creator()
        {
            return new m_social_atlist_tos();
        }
    }

    public class m_social_atlist_toc : m_social_toc
    {
        /// <summary>
        /// Two independent lists, each with its own length prefix. atten_list is always encoded
        /// before bk_list, so reversing the two loops on one side only would give each list the
        /// other's entries.
        /// </summary>
        public List<p_social_state> atten_list = new List<p_social_state>();
        public List<p_social_state> bk_list = new List<p_social_state>();
        public m_social_atlist_toc()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_social_atlist_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // First length prefix; a zero here skips straight to reading the bk_list prefix.
            int atten_list_len = _k_ss.ReadShort();
            for (int i = 0; i < atten_list_len; i++)
            {
                p_social_state atten_list_item = new p_social_state();
                atten_list_item.read(_k_ss);
                atten_list.Add(atten_list_item);
            }
            // The second prefix is read only after every atten_list element has been decoded, so
            // an element read that takes too few or too many bytes would misplace it.
            int bk_list_len = _k_ss.ReadShort();
            for (int i = 0; i < bk_list_len; i++)
            {
                p_social_state bk_list_item = new p_social_state();
                bk_list_item.read(_k_ss);
                bk_list.Add(bk_list_item);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            // atten_list.Count is written first, then that many elements, before anything of
            // bk_list.
            _k_ss.WriteShort(atten_list.Count);
            for (int i = 0; i < atten_list.Count; i++)
            {
                p_social_state atten_list_item = atten_list[i];
                atten_list_item.write(_k_ss);
            }
            _k_ss.WriteShort(bk_list.Count);
            for (int i = 0; i < bk_list.Count; i++)
            {
                p_social_state bk_list_item = bk_list[i];
                bk_list_item.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            // Both lists are cleared together, since read appends to each of them.
            atten_list.Clear();
            bk_list.Clear();
        }

        public static m_social_atlist_toc Creator()
        {
            return new m_social_atlist_toc();
        }
    }

    // 更新好友状态
    public class m_social_uplist_tos : m_social_tos
    {
        /// <summary>
        /// No fields, like m_social_atlist_tos; only the base part is encoded.
        /// </summary>
        public m_social_uplist_tos()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_social_uplist_tos";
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

        public static m_social_uplist_tos Creator()
        {
            return new m_social_uplist_tos();
        }
    }

    public class m_social_uplist_toc : m_social_toc
    {
        public byte social;
        /// <summary>
        /// A single nested state created with the message and decoded in place. This differs from
        /// the list entries in m_social_atlist_toc, which are new objects on each read.
        /// </summary>
        public p_social_state atten_state = new p_social_state();
        public m_social_uplist_toc()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_social_uplist_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            social = _k_ss.ReadByte();
            // social comes first, then the nested state reads the rest, matching the order in
            // write.
            atten_state.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(social);
            // write mirrors read: the social byte first, then the nested state writes its own
            // fields.
            atten_state.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            social = 0;
            // Resets the existing atten_state object rather than allocating a new one.
            atten_state.Reset();
        }

        public static m_social_uplist_toc Creator()
        {
            return new m_social_uplist_toc();
        }
    }
}
