/*
 * Defines binary messages that share one read/write/Reset/Creator pattern, for career, chat,
 * feature and fight modules plus one buff reply. The four m_*_tos and m_*_toc module bases set a
 * module number in their constructors, and each concrete message sets a method number, so module
 * and method together separate message shapes within a module. Every read calls base.read before
 * touching its own fields, and every write calls base.write first, so inherited header fields
 * always come before the message's own fields. Lists go on the wire as a short count followed by
 * each element in list order. Reset returns every field to its initializer value, so an instance
 * can be decoded into again.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Reply with a single ushort id after the fields handled by m_buff_toc; its module number is
    /// left to m_buff_toc, and this class only sets method 3.
    /// </summary>
    public class m_buff_del_toc : m_buff_toc
    {
        public ushort id;

        /// <summary>
        /// The base constructor runs before this body, so whatever m_buff_toc sets stays in place
        /// and only method is assigned here.
        /// </summary>
        public m_buff_del_toc() { method = 3; }

        public override string get_name() { return "m_buff_del_toc"; }

        /// <summary>
        /// Decodes the base fields first, then id; the sequence must match write exactly, or id is
        /// taken from the wrong position in the stream.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The ushort cast keeps the bit pattern in the default unchecked context, so a read
            // value of -1 becomes 65535, and writing it back gives the same bits.
            id = (ushort)_k_ss.ReadShort();
        }

        /// <summary>
        /// Same field order as read: base fields, then id.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(id);
        }

        /// <summary>
        /// Clears the base state before zeroing id, matching a freshly built instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            id = 0;
        }

        /// <summary>
        /// Factory returning a new, default instance; it keeps no reference to the object it
        /// returns.
        /// </summary>
        public static m_buff_del_toc Creator()
        {
            return new m_buff_del_toc();
        }
    }

    /// <summary>
    /// Base for career requests, setting module 15; it adds no fields, so read, write and Reset
    /// only forward to m_tos.
    /// </summary>
    public class m_carrer_tos : m_tos
    {

        /// <summary>
        /// Module 15 is inherited by every career request below, which then set only their own
        /// method.
        /// </summary>
        public m_carrer_tos() { module = 15; }

        public override string get_name() { return "m_carrer_tos"; }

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

        public static m_carrer_tos Creator()
        {
            return new m_carrer_tos();
        }
    }

    /// <summary>
    /// Base for career replies with module 15; its pass-through overrides leave the m_toc layout
    /// unchanged.
    /// </summary>
    public class m_carrer_toc : m_toc
    {

        public m_carrer_toc() { module = 15; }

        public override string get_name() { return "m_carrer_toc"; }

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

        public static m_carrer_toc Creator()
        {
            return new m_carrer_toc();
        }
    }

    /// <summary>
    /// Career request with method 1 and no body, so the encoded message is exactly the m_carrer_tos
    /// and m_tos fields.
    /// </summary>
    public class m_carrer_list_tos : m_carrer_tos
    {

        public m_carrer_list_tos() { method = 1; }

        public override string get_name() { return "m_carrer_list_tos"; }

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

        public static m_carrer_list_tos Creator()
        {
            return new m_carrer_list_tos();
        }
    }

    /// <summary>
    /// Career reply with method 1 that carries a list of p_carrer entries after the header.
    /// </summary>
    public class m_carrer_list_toc : m_carrer_toc
    {

        /// <summary>
        /// Created once with the instance; Reset and read operate on this same list object rather
        /// than replacing it.
        /// </summary>
        public List<p_carrer> carrers = new List<p_carrer>();

        public m_carrer_list_toc() { method = 1; }

        public override string get_name() { return "m_carrer_list_toc"; }

        /// <summary>
        /// Reads the header, then a count, then that many p_carrer records, each of which consumes
        /// its own fields from the stream.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);

            // The count precedes the elements; a count of zero or below skips the loop and leaves
            // the list as it was.
            int _l_carrers_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_carrers_length; ++i)
            {
                // A new p_carrer is made for every element, so entries never share an instance.
                p_carrer _p_carrer = new p_carrer();
                _p_carrer.read(_k_ss);
                // Entries are appended, not replaced, so decoding into an instance that already
                // holds entries keeps the old ones ahead of the new; call Reset before reusing an
                // instance.
                carrers.Add(_p_carrer);
            }

        }

        /// <summary>
        /// Writes the header, then the list count, then each entry in list order, which is the
        /// order read will rebuild.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);

            // The count is written before any element so the reader knows how many p_carrer
            // records follow; with an empty list only the count is written.
            _k_ss.WriteShort(carrers.Count);
            for (int i = 0; i < carrers.Count; ++i)
            {
                p_carrer _p_carrer = carrers[i];
                _p_carrer.write(_k_ss);
            }

        }

        /// <summary>
        /// Clears the base state and empties the list while keeping the same List object.
        /// </summary>
        public override void Reset()
        {

            base.Reset();

            carrers.Clear();

        }

        public static m_carrer_list_toc Creator()
        {
            return new m_carrer_list_toc();
        }
    }

    /// <summary>
    /// Career request with method 2 carrying one byte id.
    /// </summary>
    public class m_carrer_set_tos : m_carrer_tos
    {

        public byte id;

        public m_carrer_set_tos() { method = 2; }

        public override string get_name() { return "m_carrer_set_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // A single byte, so id ranges from 0 to 255.
            id = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);

        }

        /// <summary>
        /// id goes back to 0, its default value.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            id = 0;

        }

        public static m_carrer_set_tos Creator()
        {
            return new m_carrer_set_tos();
        }
    }

    /// <summary>
    /// Career reply with method 2: one p_carrer record followed by a ushort opsrc.
    /// </summary>
    public class m_carrer_set_toc : m_carrer_toc
    {

        public p_carrer carrer = new p_carrer();
        public ushort opsrc;

        public m_carrer_set_toc() { method = 2; }

        public override string get_name() { return "m_carrer_set_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // carrer reads its own fields in place; it must consume exactly what its write
            // produced, because opsrc is read from wherever it stops.
            carrer.read(_k_ss);
            // Read after carrer, matching the order in write.
            opsrc = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            // Written after base fields and before opsrc, mirroring read.
            carrer.write(_k_ss);
            _k_ss.WriteShort(opsrc);

        }

        public override void Reset()
        {

            base.Reset();
            // Resets the existing p_carrer instead of allocating a new one, so code holding a
            // reference to carrer still sees the same object.
            carrer.Reset();
            opsrc = 0;

        }

        public static m_carrer_set_toc Creator()
        {
            return new m_carrer_set_toc();
        }
    }

    /// <summary>
    /// Career request with method 3 carrying a single byte id.
    /// </summary>
    public class m_carrer_switch_tos : m_carrer_tos
    {

        public byte id;

        public m_carrer_switch_tos() { method = 3; }

        public override string get_name() { return "m_carrer_switch_tos"; }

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

        public static m_carrer_switch_tos Creator()
        {
            return new m_carrer_switch_tos();
        }
    }

    /// <summary>
    /// Career reply with method 3; its layout is the same as m_carrer_switch_tos: header then one
    /// byte id.
    /// </summary>
    public class m_carrer_switch_toc : m_carrer_toc
    {

        public byte id;

        public m_carrer_switch_toc() { method = 3; }

        public override string get_name() { return "m_carrer_switch_toc"; }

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

        public static m_carrer_switch_toc Creator()
        {
            return new m_carrer_switch_toc();
        }
    }

    /// <summary>
    /// Base for chat requests with module 6; it adds no fields of its own.
    /// </summary>
    public class m_chat_tos : m_tos
    {

        public m_chat_tos() { module = 6; }

        public override string get_name() { return "m_chat_tos"; }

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

        public static m_chat_tos Creator()
        {
            return new m_chat_tos();
        }
    }

    /// <summary>
    /// Base for chat replies with module 6; every chat reply below inherits this module number.
    /// </summary>
    public class m_chat_toc : m_toc
    {

        public m_chat_toc() { module = 6; }

        public override string get_name() { return "m_chat_toc"; }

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

        public static m_chat_toc Creator()
        {
            return new m_chat_toc();
        }
    }

    /// <summary>
    /// Chat request with method 1 whose layout is: byte id, a short count, that many uint role ids,
    /// then a p_chat_msg record.
    /// </summary>
    public class m_chat_msg_tos : m_chat_tos
    {

        public byte id;
        /// <summary>
        /// Filled by read and cleared by Reset, always through this same List instance.
        /// </summary>
        public List<uint> role_ids = new List<uint>();
        public p_chat_msg msg = new p_chat_msg();

        public m_chat_msg_tos() { method = 1; }

        public override string get_name() { return "m_chat_msg_tos"; }

        /// <summary>
        /// Decodes in the fixed order id, role id count, role ids, msg; msg sits after the
        /// variable-length list, so the count must be right for msg to be found.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();

            // A count of zero or below leaves role_ids unchanged and moves straight on to msg.
            int _l_role_ids_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_role_ids_length; ++i)
            {
                // The uint cast keeps the 32-bit pattern, so a stored -294967296 comes back as
                // 4000000000.
                uint _t_role_ids = (uint)_k_ss.ReadInt();;
                // Appends, so decoding into a used instance without Reset keeps the earlier ids in
                // front.
                role_ids.Add(_t_role_ids);
            }

            msg.read(_k_ss);

        }

        /// <summary>
        /// Writes id, the role id count, each id, then msg, matching read.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);

            _k_ss.WriteShort(role_ids.Count);
            for (int i = 0; i < role_ids.Count; ++i)
            {
                uint _t_role_ids = role_ids[i];
                // Ids above int.MaxValue turn negative under the default unchecked cast, for
                // example 4000000000 is written as -294967296, and read's uint cast restores the
                // original.
                _k_ss.WriteInt((int)_t_role_ids);
            }

            msg.write(_k_ss);

        }

        /// <summary>
        /// Brings id, the role id list and msg back to their defaults without replacing the list or
        /// msg objects.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            id = 0;
            role_ids.Clear();
            msg.Reset();

        }

        public static m_chat_msg_tos Creator()
        {
            return new m_chat_msg_tos();
        }
    }

    /// <summary>
    /// Chat reply with method 1; it carries a p_chat_info record instead of the p_chat_msg used by
    /// the request, so the request and reply bodies are not interchangeable.
    /// </summary>
    public class m_chat_msg_toc : m_chat_toc
    {

        public byte id;
        public p_chat_info msg = new p_chat_info();

        public m_chat_msg_toc() { method = 1; }

        public override string get_name() { return "m_chat_msg_toc"; }

        /// <summary>
        /// Reads the header, one byte id, then the p_chat_info fields.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();
            msg.read(_k_ss);

        }

        /// <summary>
        /// Writes id, then msg, in read's order.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);
            msg.write(_k_ss);

        }

        /// <summary>
        /// msg is reset in place, so the same p_chat_info object is reused.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            id = 0;
            msg.Reset();

        }

        public static m_chat_msg_toc Creator()
        {
            return new m_chat_msg_toc();
        }
    }

    /// <summary>
    /// Chat reply with method 2 laid out as byte id, a short count, that many style bytes, then a
    /// string.
    /// </summary>
    public class m_chat_broadcast_toc : m_chat_toc
    {

        public byte id;
        public List<byte> styles = new List<byte>();
        public string msg = "";

        public m_chat_broadcast_toc() { method = 2; }

        public override string get_name() { return "m_chat_broadcast_toc"; }

        /// <summary>
        /// The string comes after the variable-length style list, so it is read only once exactly
        /// that many style bytes have been consumed.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();

            // A count of zero or below adds no styles and goes straight to the string.
            int _l_styles_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_styles_length; ++i)
            {
                byte _t_styles = _k_ss.ReadByte();;
                // Appends to the existing list, so Reset is needed before decoding into a reused
                // instance.
                styles.Add(_t_styles);
            }
            // How the string is encoded is left to ByteArray.ReadString; this class only fixes its
            // position, last in the message.
            msg = _k_ss.ReadString();

        }

        /// <summary>
        /// Writes id, style count, each style byte, then msg, mirroring read.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);

            _k_ss.WriteShort(styles.Count);
            for (int i = 0; i < styles.Count; ++i)
            {
                byte _t_styles = styles[i];
                _k_ss.WriteByte(_t_styles);
            }
            // msg starts as "" and Reset sets it back to "", so an instance that was never filled
            // still passes a non-null string here.
            _k_ss.WriteString(msg);

        }

        public override void Reset()
        {

            base.Reset();
            id = 0;
            styles.Clear();
            // Reset uses "" rather than null, matching the field initializer.
            msg = "";

        }

        public static m_chat_broadcast_toc Creator()
        {
            return new m_chat_broadcast_toc();
        }
    }

    /// <summary>
    /// Chat request with method 3 carrying a byte id and a uint uid.
    /// </summary>
    public class m_chat_leave_tos : m_chat_tos
    {

        public byte id;
        public uint uid;

        public m_chat_leave_tos() { method = 3; }

        public override string get_name() { return "m_chat_leave_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();
            // Same unsigned round-trip through ReadInt as the role ids above; the cast keeps the
            // bit pattern.
            uid = (uint)_k_ss.ReadInt();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);
            // The int cast preserves all 32 bits, so uid values above int.MaxValue survive the
            // write and read pair.
            _k_ss.WriteInt((int)uid);

        }

        public override void Reset()
        {

            base.Reset();
            id = 0;
            uid = 0;

        }

        public static m_chat_leave_tos Creator()
        {
            return new m_chat_leave_tos();
        }
    }

    /// <summary>
    /// Chat reply with method 3 carrying only the byte id, without the uid sent in the request.
    /// </summary>
    public class m_chat_leave_toc : m_chat_toc
    {

        public byte id;

        public m_chat_leave_toc() { method = 3; }

        public override string get_name() { return "m_chat_leave_toc"; }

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

        public static m_chat_leave_toc Creator()
        {
            return new m_chat_leave_toc();
        }
    }

    /// <summary>
    /// Chat request with method 4 laid out as byte id, uint target_id, byte cnt.
    /// </summary>
    public class m_chat_praise_tos : m_chat_tos
    {

        public byte id;
        public uint target_id;
        /// <summary>
        /// Defaults to 1, unlike the other numeric fields, which default to 0.
        /// </summary>
        public byte cnt = 1;

        public m_chat_praise_tos() { method = 4; }

        public override string get_name() { return "m_chat_praise_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();
            target_id = (uint)_k_ss.ReadInt();
            // cnt is the last field; a read value overwrites the default of 1.
            cnt = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);
            _k_ss.WriteInt((int)target_id);
            _k_ss.WriteByte(cnt);

        }

        /// <summary>
        /// Clears id and target_id but sets cnt back to 1, so a reset instance matches a fresh one.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            id = 0;
            target_id = 0;
            cnt = 1;

        }

        public static m_chat_praise_tos Creator()
        {
            return new m_chat_praise_tos();
        }
    }

    /// <summary>
    /// Chat reply with method 4 using the same field order as m_chat_praise_tos: byte id, uint
    /// target_id, byte cnt.
    /// </summary>
    public class m_chat_praise_toc : m_chat_toc
    {

        public byte id;
        public uint target_id;
        /// <summary>
        /// Unlike the request, cnt here has no initializer and so starts at 0.
        /// </summary>
        public byte cnt;

        public m_chat_praise_toc() { method = 4; }

        public override string get_name() { return "m_chat_praise_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();
            target_id = (uint)_k_ss.ReadInt();
            cnt = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);
            _k_ss.WriteInt((int)target_id);
            _k_ss.WriteByte(cnt);

        }

        public override void Reset()
        {

            base.Reset();
            id = 0;
            target_id = 0;
            // Reset uses 0, the same value as a fresh reply, not the request's default of 1.
            cnt = 0;

        }

        public static m_chat_praise_toc Creator()
        {
            return new m_chat_praise_toc();
        }
    }

    /// <summary>
    /// Chat request with method 5 carrying a single byte id.
    /// </summary>
    public class m_chat_history_tos : m_chat_tos
    {

        public byte id;

        public m_chat_history_tos() { method = 5; }

        public override string get_name() { return "m_chat_history_tos"; }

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

        public static m_chat_history_tos Creator()
        {
            return new m_chat_history_tos();
        }
    }

    /// <summary>
    /// Chat reply with method 5 laid out as byte id, a short count, then that many p_chat_info
    /// records.
    /// </summary>
    public class m_chat_history_toc : m_chat_toc
    {

        public byte id;
        public List<p_chat_info> msgs = new List<p_chat_info>();

        public m_chat_history_toc() { method = 5; }

        public override string get_name() { return "m_chat_history_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = _k_ss.ReadByte();

            // A count of zero or below leaves msgs as it was.
            int _l_msgs_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_msgs_length; ++i)
            {
                // Each record gets its own p_chat_info, which reads its fields from the shared
                // stream in sequence.
                p_chat_info _p_msgs = new p_chat_info();
                _p_msgs.read(_k_ss);
                // Appended to msgs, so the order on the wire is kept and earlier contents stay
                // unless Reset was called.
                msgs.Add(_p_msgs);
            }

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(id);

            // Count first, then every message in list order.
            _k_ss.WriteShort(msgs.Count);
            for (int i = 0; i < msgs.Count; ++i)
            {
                p_chat_info _p_msgs = msgs[i];
                _p_msgs.write(_k_ss);
            }

        }

        /// <summary>
        /// Empties msgs but keeps the same List instance.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            id = 0;
            msgs.Clear();

        }

        public static m_chat_history_toc Creator()
        {
            return new m_chat_history_toc();
        }
    }

    /// <summary>
    /// Base for feature requests with module 19; it adds no fields.
    /// </summary>
    public class m_feature_tos : m_tos
    {

        public m_feature_tos() { module = 19; }

        public override string get_name() { return "m_feature_tos"; }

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

        public static m_feature_tos Creator()
        {
            return new m_feature_tos();
        }
    }

    /// <summary>
    /// Base for feature replies with module 19.
    /// </summary>
    public class m_feature_toc : m_toc
    {

        public m_feature_toc() { module = 19; }

        public override string get_name() { return "m_feature_toc"; }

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

        public static m_feature_toc Creator()
        {
            return new m_feature_toc();
        }
    }

    /// <summary>
    /// Feature request with method 1 and no body beyond the inherited fields.
    /// </summary>
    public class m_feature_list_tos : m_feature_tos
    {

        public m_feature_list_tos() { method = 1; }

        public override string get_name() { return "m_feature_list_tos"; }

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

        public static m_feature_list_tos Creator()
        {
            return new m_feature_list_tos();
        }
    }

    /// <summary>
    /// Feature reply with method 1 carrying a count-prefixed list of p_feature records.
    /// </summary>
    public class m_feature_list_toc : m_feature_toc
    {

        public List<p_feature> features = new List<p_feature>();

        public m_feature_list_toc() { method = 1; }

        public override string get_name() { return "m_feature_list_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);

            // A count of zero or below leaves features unchanged.
            int _l_features_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_features_length; ++i)
            {
                p_feature _p_features = new p_feature();
                _p_features.read(_k_ss);
                // Appends, so an instance decoded twice without Reset holds both batches.
                features.Add(_p_features);
            }

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);

            // The list count goes out first so read knows how many p_feature records follow.
            _k_ss.WriteShort(features.Count);
            for (int i = 0; i < features.Count; ++i)
            {
                p_feature _p_features = features[i];
                _p_features.write(_k_ss);
            }

        }

        public override void Reset()
        {

            base.Reset();

            features.Clear();

        }

        public static m_feature_list_toc Creator()
        {
            return new m_feature_list_toc();
        }
    }

    /// <summary>
    /// Feature request with method 2 and no fields of its own.
    /// </summary>
    public class m_feature_set_tos : m_feature_tos
    {

        public m_feature_set_tos() { method = 2; }

        public override string get_name() { return "m_feature_set_tos"; }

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

        public static m_feature_set_tos Creator()
        {
            return new m_feature_set_tos();
        }
    }

    /// <summary>
    /// Feature reply with method 2: one p_feature record, then a ushort opsrc.
    /// </summary>
    public class m_feature_set_toc : m_feature_toc
    {

        public p_feature feature = new p_feature();
        public ushort opsrc;

        public m_feature_set_toc() { method = 2; }

        public override string get_name() { return "m_feature_set_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // feature consumes its own fields in place; opsrc is read from where it stops.
            feature.read(_k_ss);
            opsrc = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            feature.write(_k_ss);
            _k_ss.WriteShort(opsrc);

        }

        public override void Reset()
        {

            base.Reset();
            // Resets the existing p_feature in place rather than allocating a new one.
            feature.Reset();
            opsrc = 0;

        }

        public static m_feature_set_toc Creator()
        {
            return new m_feature_set_toc();
        }
    }

    /// <summary>
    /// Feature request with method 3 carrying a ushort id.
    /// </summary>
    public class m_feature_del_tos : m_feature_tos
    {

        public ushort id;

        public m_feature_del_tos() { method = 3; }

        public override string get_name() { return "m_feature_del_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // The ushort cast keeps the 16-bit pattern, so a read -1 becomes 65535.
            id = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteShort(id);

        }

        public override void Reset()
        {

            base.Reset();
            id = 0;

        }

        public static m_feature_del_tos Creator()
        {
            return new m_feature_del_tos();
        }
    }

    /// <summary>
    /// Feature reply with method 3 whose layout is the same as the request: header then ushort id.
    /// </summary>
    public class m_feature_del_toc : m_feature_toc
    {

        public ushort id;

        public m_feature_del_toc() { method = 3; }

        public override string get_name() { return "m_feature_del_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            id = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteShort(id);

        }

        public override void Reset()
        {

            base.Reset();
            id = 0;

        }

        public static m_feature_del_toc Creator()
        {
            return new m_feature_del_toc();
        }
    }

    /// <summary>
    /// Feature request with method 4; type comes before id, and read and write must keep that
    /// order.
    /// </summary>
    public class m_feature_switch_tos : m_feature_tos
    {

        public byte type;
        public ushort id;

        public m_feature_switch_tos() { method = 4; }

        public override string get_name() { return "m_feature_switch_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // One byte first, then the short id, in the order written by write.
            type = _k_ss.ReadByte();
            id = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(type);
            _k_ss.WriteShort(id);

        }

        public override void Reset()
        {

            base.Reset();
            type = 0;
            id = 0;

        }

        public static m_feature_switch_tos Creator()
        {
            return new m_feature_switch_tos();
        }
    }

    /// <summary>
    /// Feature reply with method 4 whose entire body is one p_feature_used record.
    /// </summary>
    public class m_feature_switch_toc : m_feature_toc
    {

        public p_feature_used feature_used = new p_feature_used();

        public m_feature_switch_toc() { method = 4; }

        public override string get_name() { return "m_feature_switch_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // All of the body's decoding is left to p_feature_used.
            feature_used.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            feature_used.write(_k_ss);

        }

        public override void Reset()
        {

            base.Reset();
            // Resets the contained record in place instead of replacing it.
            feature_used.Reset();

        }

        public static m_feature_switch_toc Creator()
        {
            return new m_feature_switch_toc();
        }
    }

    /// <summary>
    /// Base for fight requests with module 4.
    /// </summary>
    public class m_fight_tos : m_tos
    {

        public m_fight_tos() { module = 4; }

        public override string get_name() { return "m_fight_tos"; }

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

        public static m_fight_tos Creator()
        {
            return new m_fight_tos();
        }
    }

    /// <summary>
    /// Base for fight replies with module 4.
    /// </summary>
    public class m_fight_toc : m_toc
    {

        public m_fight_toc() { module = 4; }

        public override string get_name() { return "m_fight_toc"; }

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

        public static m_fight_toc Creator()
        {
            return new m_fight_toc();
        }
    }

    /// <summary>
    /// Fight request with method 1 laid out as p_object src, byte cancel, ushort skill_id,
    /// p_tile_dir pos, ushort dint_intvl.
    /// </summary>
    public class m_fight_cast_tos : m_fight_tos
    {

        public p_object src = new p_object();
        public byte cancel;
        public ushort skill_id;
        public p_tile_dir pos = new p_tile_dir();
        public ushort dint_intvl;

        public m_fight_cast_tos() { method = 1; }

        public override string get_name() { return "m_fight_cast_tos"; }

        /// <summary>
        /// Nested records and plain fields alternate, so each nested read must consume exactly its
        /// own fields for cancel, skill_id and the rest to line up.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            src.read(_k_ss);
            cancel = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            pos.read(_k_ss);
            dint_intvl = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            src.write(_k_ss);
            _k_ss.WriteByte(cancel);
            _k_ss.WriteShort(skill_id);
            pos.write(_k_ss);
            _k_ss.WriteShort(dint_intvl);

        }

        /// <summary>
        /// Resets the nested src and pos objects in place and zeroes the scalars.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            src.Reset();
            cancel = 0;
            skill_id = 0;
            pos.Reset();
            dint_intvl = 0;

        }

        public static m_fight_cast_tos Creator()
        {
            return new m_fight_cast_tos();
        }
    }

    /// <summary>
    /// Fight reply with method 1; it puts a ushort match_id before the fields the request carries
    /// and a uint proxy after them, so its layout differs from the request at both ends.
    /// </summary>
    public class m_fight_cast_toc : m_fight_toc
    {

        public ushort match_id;
        public p_object src = new p_object();
        public byte cancel;
        public ushort skill_id;
        public p_tile_dir pos = new p_tile_dir();
        public ushort dint_intvl;
        public uint proxy;

        public m_fight_cast_toc() { method = 1; }

        public override string get_name() { return "m_fight_cast_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            // match_id is the first field after the header; reading src first would shift every
            // later field.
            match_id = (ushort)_k_ss.ReadShort();
            src.read(_k_ss);
            cancel = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            pos.read(_k_ss);
            dint_intvl = (ushort)_k_ss.ReadShort();
            // proxy is the final field, a uint read through ReadInt with the bit pattern kept by
            // the cast.
            proxy = (uint)_k_ss.ReadInt();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteShort(match_id);
            src.write(_k_ss);
            _k_ss.WriteByte(cancel);
            _k_ss.WriteShort(skill_id);
            pos.write(_k_ss);
            _k_ss.WriteShort(dint_intvl);
            // Written last, matching read; the int cast keeps all 32 bits of proxy.
            _k_ss.WriteInt((int)proxy);

        }

        /// <summary>
        /// Every field, including the nested src and pos, returns to its default.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            match_id = 0;
            src.Reset();
            cancel = 0;
            skill_id = 0;
            pos.Reset();
            dint_intvl = 0;
            proxy = 0;

        }

        public static m_fight_cast_toc Creator()
        {
            return new m_fight_cast_toc();
        }
    }

    /// <summary>
    /// Fight request with method 2 laid out as ushort match_id, byte timeid, ushort skill_id,
    /// p_object src, then a count-prefixed list of p_object targets.
    /// </summary>
    public class m_fight_damage_tos : m_fight_tos
    {

        public ushort match_id;
        public byte timeid;
        public ushort skill_id;
        public p_object src = new p_object();
        public List<p_object> dsts = new List<p_object>();

        public m_fight_damage_tos() { method = 2; }

        public override string get_name() { return "m_fight_damage_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            match_id = (ushort)_k_ss.ReadShort();
            timeid = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            src.read(_k_ss);

            // A count of zero or below adds no targets.
            int _l_dsts_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_dsts_length; ++i)
            {
                p_object _p_dsts = new p_object();
                _p_dsts.read(_k_ss);
                // Appends, so Reset is needed before decoding into a reused instance.
                dsts.Add(_p_dsts);
            }

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteShort(match_id);
            _k_ss.WriteByte(timeid);
            _k_ss.WriteShort(skill_id);
            src.write(_k_ss);

            // Count first, then each target in list order.
            _k_ss.WriteShort(dsts.Count);
            for (int i = 0; i < dsts.Count; ++i)
            {
                p_object _p_dsts = dsts[i];
                _p_dsts.write(_k_ss);
            }

        }

        public override void Reset()
        {

            base.Reset();
            match_id = 0;
            timeid = 0;
            skill_id = 0;
            src.Reset();
            dsts.Clear();

        }

        public static m_fight_damage_tos Creator()
        {
            return new m_fight_damage_tos();
        }
    }

    /// <summary>
    /// Fight reply with method 2; it has no match_id, and its target list holds p_fight_object
    /// records rather than the request's p_object.
    /// </summary>
    public class m_fight_damage_toc : m_fight_toc
    {

        public byte timeid;
        public ushort skill_id;
        public p_object src = new p_object();
        public List<p_fight_object> dsts = new List<p_fight_object>();

        public m_fight_damage_toc() { method = 2; }

        public override string get_name() { return "m_fight_damage_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            timeid = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            src.read(_k_ss);
            // The list follows src directly; a count of zero or below leaves dsts unchanged.
            int _l_dsts_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_dsts_length; ++i)
            {
                // Each entry is decoded as p_fight_object, so this list cannot be read with the
                // request's p_object layout.
                p_fight_object _p_dsts = new p_fight_object();
                _p_dsts.read(_k_ss);
                dsts.Add(_p_dsts);
            }
        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(timeid);
            _k_ss.WriteShort(skill_id);
            src.write(_k_ss);

            _k_ss.WriteShort(dsts.Count);
            for (int i = 0; i < dsts.Count; ++i)
            {
                p_fight_object _p_dsts = dsts[i];
                _p_dsts.write(_k_ss);
            }
        }

        /// <summary>
        /// Zeroes timeid and skill_id, resets src in place and empties dsts.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            timeid = 0;
            skill_id = 0;
            src.Reset();
            dsts.Clear();

        }

        public static m_fight_damage_toc Creator()
        {
            return new m_fight_damage_toc();
        }
    }

    /// <summary>
    /// Fight request with method 3 laid out as byte type, ushort skill_id, p_object src, then a
    /// count-prefixed list of p_object_pos.
    /// </summary>
    public class m_fight_teleport_tos : m_fight_tos
    {

        public byte type;
        public ushort skill_id;
        public p_object src = new p_object();
        public List<p_object_pos> dsts = new List<p_object_pos>();

        public m_fight_teleport_tos() { method = 3; }

        public override string get_name() { return "m_fight_teleport_tos"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            type = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            src.read(_k_ss);

            // A count of zero or below skips the loop and leaves dsts as it was.
            int _l_dsts_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_dsts_length; ++i)
            {
                p_object_pos _p_dsts = new p_object_pos();
                _p_dsts.read(_k_ss);
                dsts.Add(_p_dsts);
            }

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(type);
            _k_ss.WriteShort(skill_id);
            src.write(_k_ss);

            // The count precedes the entries, and list order becomes wire order.
            _k_ss.WriteShort(dsts.Count);
            for (int i = 0; i < dsts.Count; ++i)
            {
                p_object_pos _p_dsts = dsts[i];
                _p_dsts.write(_k_ss);
            }

        }

        public override void Reset()
        {

            base.Reset();
            type = 0;
            skill_id = 0;
            src.Reset();
            dsts.Clear();

        }

        public static m_fight_teleport_tos Creator()
        {
            return new m_fight_teleport_tos();
        }
    }

    /// <summary>
    /// Fight reply with method 3 whose layout is the same as m_fight_teleport_tos.
    /// </summary>
    public class m_fight_teleport_toc : m_fight_toc
    {

        public byte type;
        public ushort skill_id;
        public p_object src = new p_object();
        public List<p_object_pos> dsts = new List<p_object_pos>();

        public m_fight_teleport_toc() { method = 3; }

        public override string get_name() { return "m_fight_teleport_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            type = _k_ss.ReadByte();
            skill_id = (ushort)_k_ss.ReadShort();
            src.read(_k_ss);

            // Same count-then-records scheme as the request; entries are appended to dsts.
            int _l_dsts_length = _k_ss.ReadShort();
            for (int i = 0; i < _l_dsts_length; ++i)
            {
                p_object_pos _p_dsts = new p_object_pos();
                _p_dsts.read(_k_ss);
                dsts.Add(_p_dsts);
            }
        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            _k_ss.WriteByte(type);
            _k_ss.WriteShort(skill_id);
            src.write(_k_ss);

            _k_ss.WriteShort(dsts.Count);
            for (int i = 0; i < dsts.Count; ++i)
            {
                p_object_pos _p_dsts = dsts[i];
                _p_dsts.write(_k_ss);
            }
        }

        public override void Reset()
        {

            base.Reset();
            type = 0;
            skill_id = 0;
            src.Reset();
            dsts.Clear();

        }

        public static m_fight_teleport_toc Creator()
        {
            return new m_fight_teleport_toc();
        }
    }

    /// <summary>
    /// Fight request with method 4 and no fields of its own.
    /// </summary>
    public class m_fight_sync_hp_tos : m_fight_tos
    {

        public m_fight_sync_hp_tos() { method = 4; }

        public override string get_name() { return "m_fight_sync_hp_tos"; }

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

        public static m_fight_sync_hp_tos Creator()
        {
            return new m_fight_sync_hp_tos();
        }
    }

    /// <summary>
    /// Fight reply with method 4 laid out as two p_object records, src then actor, then ushort hp,
    /// ushort ap and a byte opsrc.
    /// </summary>
    public class m_fight_sync_hp_toc : m_fight_toc
    {

        public p_object src = new p_object();
        public p_object actor = new p_object();
        public ushort hp;
        public ushort ap;
        /// <summary>
        /// A single byte here, whereas opsrc in the set replies is a ushort; each message fixes its
        /// own width, and read and write must agree with it.
        /// </summary>
        public byte opsrc;

        public m_fight_sync_hp_toc() { method = 4; }

        public override string get_name() { return "m_fight_sync_hp_toc"; }

        public override void read(ByteArray _k_ss)
        {

            base.read(_k_ss);
            src.read(_k_ss);
            actor.read(_k_ss);
            // hp and ap come through ReadShort and are cast to ushort, so values from 0 to 65535
            // keep their bits.
            hp = (ushort)_k_ss.ReadShort();
            ap = (ushort)_k_ss.ReadShort();
            opsrc = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {

            base.write(_k_ss);
            src.write(_k_ss);
            actor.write(_k_ss);
            _k_ss.WriteShort(hp);
            _k_ss.WriteShort(ap);
            _k_ss.WriteByte(opsrc);

        }

        /// <summary>
        /// Resets both nested objects in place and zeroes hp, ap and opsrc.
        /// </summary>
        public override void Reset()
        {

            base.Reset();
            src.Reset();
            actor.Reset();
            hp = 0;
            ap = 0;
            opsrc = 0;

        }

        public static m_fight_sync_hp_toc Creator()
        {
            return new m_fight_sync_hp_toc();
        }
    }
}
