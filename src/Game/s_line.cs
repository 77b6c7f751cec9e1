/*
 * Defines the sline message classes, which derive from m_sline_tos or m_sline_toc and mostly come
 * in pairs that set the same method number, from 2 to 8. Every read and write calls the base
 * version first and then handles the class's own fields in one fixed order. The field order in
 * write must therefore match the order in read exactly, or every later field shifts. Reset returns
 * each field to its default and clears or resets owned lists and objects in place, and each static
 * Creator returns a new instance.
 */
using System;
using System.Collections.Generic;

// 线路
namespace Game
{
    public class m_sline_set_toc : m_sline_toc
    {
        /// <summary>
        /// Allocated together with the message and never reassigned in this class, so read, write
        /// and Reset all work on this same p_set instance.
        /// </summary>
        public p_set set = new p_set();
        public m_sline_set_toc()
        {
            // Set after the base constructor has run. No other class in this file uses the number
            // 2, while each later number has both a tos and a toc class.
            method = 2;
        }

        public override string get_name()
        {
            // A fixed literal equal to the class name, not taken from the type at run time, so
            // renaming the class means changing this string as well to keep the two equal.
            return "m_sline_set_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            // Base fields come first on the wire, and the nested set is decoded only after
            // base.read returns, matching the order write uses.
            base.read(_k_ss);

            set.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            set.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            // Resets the existing set object instead of allocating a new one, so a reused message
            // keeps one p_set instance for its whole life.
            set.Reset();
        }

        public static m_sline_set_toc Creator()
        {
            // Each call returns a fresh instance; the same parameterless Creator shape repeats in
            // every message class in these files.
            return new m_sline_set_toc();
        }
    }

    // 强化
    public class m_sline_intensify_tos : m_sline_tos
    {
        /// <summary>
        /// One byte, so the value range is 0 to 255; it is the only field after the base part.
        /// </summary>
        public byte eid;
        public m_sline_intensify_tos()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_sline_intensify_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            eid = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(eid);
        }

        public override void Reset()
        {
            base.Reset();

            eid = 0;
        }

        public static m_sline_intensify_tos Creator()
        {
            return new m_sline_intensify_tos();
        }
    }

    public class m_sline_intensify_toc : m_sline_toc
    {
        public byte eid;
        public byte intensify;
        public m_sline_intensify_toc()
        {
            method = 3;
        }

        public override string get_name()
        {
            return "m_sline_intensify_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            eid = _k_ss.ReadByte();
            // intensify is read after eid. Both are single bytes, so swapping these two lines
            // would not fail but would put each value in the other field.
            intensify = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(eid);
            _k_ss.WriteByte(intensify);
        }

        public override void Reset()
        {
            base.Reset();

            eid = 0;
            intensify = 0;
        }

        public static m_sline_intensify_toc Creator()
        {
            return new m_sline_intensify_toc();
        }
    }

    //装备
    public class m_sline_slot_tos : m_sline_tos
    {
        /// <summary>
        /// After the base part the layout is id, eid and index as single bytes, then badge through
        /// ReadInt and WriteInt.
        /// </summary>
        public byte id;
        public byte eid;
        public byte index;
        public uint badge;
        public m_sline_slot_tos()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_sline_slot_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
            eid = _k_ss.ReadByte();
            index = _k_ss.ReadByte();
            // badge is a uint carried as an int. In an unchecked context the casts keep the bit
            // pattern, so a badge of 4294967295 is written as -1 and read back as 4294967295.
            badge = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(id);
            _k_ss.WriteByte(eid);
            _k_ss.WriteByte(index);
            _k_ss.WriteInt((int)badge);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            eid = 0;
            index = 0;
            badge = 0;
        }

        public static m_sline_slot_tos Creator()
        {
            return new m_sline_slot_tos();
        }
    }

    public class m_sline_slot_toc : m_sline_toc
    {
        /// <summary>
        /// Has no fields of its own, so read and write handle only what the base class carries; the
        /// same holds for the method 5 and method 6 toc classes.
        /// </summary>
        public m_sline_slot_toc()
        {
            method = 4;
        }

        public override string get_name()
        {
            return "m_sline_slot_toc";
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

        public static m_sline_slot_toc Creator()
        {
            return new m_sline_slot_toc();
        }
    }

    //解锁
    public class m_sline_unlock_tos : m_sline_tos
    {
        public byte id;
        public m_sline_unlock_tos()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_sline_unlock_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(id);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
        }

        public static m_sline_unlock_tos Creator()
        {
            return new m_sline_unlock_tos();
        }
    }

    public class m_sline_unlock_toc : m_sline_toc
    {
        public m_sline_unlock_toc()
        {
            method = 5;
        }

        public override string get_name()
        {
            return "m_sline_unlock_toc";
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

        public static m_sline_unlock_toc Creator()
        {
            return new m_sline_unlock_toc();
        }
    }

    //改名
    public class m_sline_rename_tos : m_sline_tos
    {
        public byte id;
        public string name = "";
        public m_sline_rename_tos()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_sline_rename_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
            // name follows id. Reset sets it back to the empty string rather than null, so a reset
            // instance always writes a string.
            name = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(id);
            _k_ss.WriteString(name);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            name = "";
        }

        public static m_sline_rename_tos Creator()
        {
            return new m_sline_rename_tos();
        }
    }

    public class m_sline_rename_toc : m_sline_toc
    {
        public m_sline_rename_toc()
        {
            method = 6;
        }

        public override string get_name()
        {
            return "m_sline_rename_toc";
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

        public static m_sline_rename_toc Creator()
        {
            return new m_sline_rename_toc();
        }
    }

    // 使用
    public class m_sline_used_tos : m_sline_tos
    {
        public byte id;
        public m_sline_used_tos()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_sline_used_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(id);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
        }

        public static m_sline_used_tos Creator()
        {
            return new m_sline_used_tos();
        }
    }

    public class m_sline_used_toc : m_sline_toc
    {
        /// <summary>
        /// Same single-byte id as m_sline_used_tos, so both classes for method 7 encode identically
        /// after their base parts.
        /// </summary>
        public byte id;
        public m_sline_used_toc()
        {
            method = 7;
        }

        public override string get_name()
        {
            return "m_sline_used_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(id);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
        }

        public static m_sline_used_toc Creator()
        {
            return new m_sline_used_toc();
        }
    }

    // 抽奖
    public class m_sline_lottery_tos : m_sline_tos
    {
        public uint id;
        //1:抽一次, 2:抽十次
        public m_sline_lottery_tos()
        {
            method = 8;
        }

        public override string get_name()
        {
            return "m_sline_lottery_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // Like badge, id is a uint moved through the signed int calls, and the casts
            // round-trip values above 2147483647 unchanged.
            id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
        }

        public static m_sline_lottery_tos Creator()
        {
            return new m_sline_lottery_tos();
        }
    }

    public class m_sline_lottery_toc : m_sline_toc
    {
        public byte count;
        /// <summary>
        /// read appends to this list without clearing it. An instance must therefore be Reset
        /// before it is read a second time, or the earlier items stay in front of the new ones.
        /// </summary>
        public List<p_wilditem> items = new List<p_wilditem>();
        public m_sline_lottery_toc()
        {
            method = 8;
        }

        public override string get_name()
        {
            return "m_sline_lottery_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // count is its own byte and is separate from the list length read next; read does not
            // compare the two.
            count = _k_ss.ReadByte();

            // The length prefix comes first; a length of zero skips the loop and leaves items
            // unchanged.
            int items_len = _k_ss.ReadShort();
            for (int i = 0; i < items_len; i++)
            {
                // Each element is a new p_wilditem that reads from the same stream, so its read
                // must consume exactly its own bytes before the next element begins.
                p_wilditem items_item = new p_wilditem();
                items_item.read(_k_ss);
                items.Add(items_item);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(count);

            // Writes items.Count as the prefix that read consumes through ReadShort, then each
            // element in list order.
            _k_ss.WriteShort(items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                p_wilditem items_item = items[i];
                items_item.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            count = 0;
            // Clear keeps the same list object, so references to items taken earlier stay valid
            // but see an empty list.
            items.Clear();
        }

        public static m_sline_lottery_toc Creator()
        {
            return new m_sline_lottery_toc();
        }
    }
}
