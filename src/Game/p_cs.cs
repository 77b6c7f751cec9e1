/*
 * Defines the binary message records a game client exchanges: chat voice, image, text and sender,
 * role and guild records, unlocked and in-use features, combat objects, items, coins, mail,
 * missions and activity progress. Every type derives from m_base, directly or through another type
 * here, and overrides read, write, Reset and get_name, with a static Creator factory. read and
 * write always call the base method first and then handle their own fields in one fixed sequence,
 * and the two sequences must match so that a written record reads back. Nested records are encoded
 * inline by calling the child's own read or write, and lists and the dictionary are preceded by a
 * count written with WriteShort. Reading fills an existing instance and appends to its
 * collections, so an instance is reused only after Reset.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
    /// <summary>
    /// Voice attachment: a time byte followed by an id string, placed after whatever m_base
    /// contributes.
    /// </summary>
    public class p_voice : m_base
    {
        /// <summary>
        /// Being a byte, time can hold 0 to 255; nothing in this class narrows that range.
        /// </summary>
        public byte time;			//语音时间0-60s
        public string id = "";				//语音url,发送方发送语音后需等待服务器返回id

        public p_voice()
        {
        }

        public override string get_name()
        {
            return "p_voice";
        }

        /// <summary>
        /// The sequence here, time then id, is the same one write uses; changing one method without
        /// the other shifts every later byte.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            time = _k_ss.ReadByte();
            id = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(time);
            _k_ss.WriteString(id);
        }

        public override void Reset()
        {
            base.Reset();

            // Reset puts the fields back to the same values as the initializers, so a reset
            // instance matches one from Creator.
            time = 0;
            id = "";
        }

        /// <summary>
        /// Each Creator in this file just constructs and returns a new instance with its field
        /// defaults; clearing an existing object is Reset's job.
        /// </summary>
        public static p_voice Creator()
        {
            return new p_voice();
        }
    }

    /// <summary>
    /// Image attachment. Its wire sequence is id, width, height, thumbnail, which differs from the
    /// declaration order below, and read and write both follow the wire sequence.
    /// </summary>
    public class p_img : m_base
    {			//微缩图
        public short width;					//缩略图宽
        public short height;					//缩略图高
        public string id = "";				//图片url,发送方发送图片后需等待服务器返回id
        public ByteArray thumbnail = new ByteArray();			//thumbnail

        public p_img()
        {
        }

        public override string get_name()
        {
            return "p_img";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // id is read first even though width and height are declared before it; this must stay
            // in step with write.
            id = _k_ss.ReadString();
            width = _k_ss.ReadShort();
            height = _k_ss.ReadShort();
            // read replaces thumbnail with the buffer ReadBytes returns, while Reset clears the
            // current buffer in place rather than allocating a new one.
            thumbnail = _k_ss.ReadBytes();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteString(id);
            _k_ss.WriteShort(width);
            _k_ss.WriteShort(height);
            _k_ss.WriteBytes(thumbnail);
        }

        public override void Reset()
        {
            base.Reset();

            id = "";
            width = 0;
            height = 0;
            thumbnail.Reset();
        }

        public static p_img Creator()
        {
            return new p_img();
        }
    }
    /// <summary>
    /// Shared role record. p_chat_role, p_guild_mb and p_guild_req extend it, and their own fields
    /// follow guild_id on the wire.
    /// </summary>
    public class p_role_base : m_base
    {
        public uint id;					//角色id
        public string name = "";					//角色名
        public byte type;					//职业
        public byte sex;					//性别
        public byte age;					//年龄
        public byte lv;					//等级
        public byte vip_lv;				//vip等级
        public byte stage_lv;				//关卡
        public ushort stage_xp;				//爵位，预留属性，以16进制方式表示爵位数值，例如爵位A代表的数值10，则0X4 0X1 标识爵位为A爵位
        public byte honor_lv;				//勋章等级
        /// <summary>
        /// 255 is the default both here and in Reset, so new and reset instances agree; every other
        /// numeric field defaults to 0.
        /// </summary>
        public byte country = 255;				//国家
        public byte provice;				//省
        public ushort city;					//市
        public byte carrer;                 //职业
        public string head_url = "";              //世界上地址，目前为空
        public ushort carrer_skin;         //职业皮肤
        /// <summary>
        /// feature is an owned sub-record created once and filled in place by read, never replaced.
        /// </summary>
        public p_feature_used feature = new p_feature_used();
        public uint create_time;             //创建时间
        public uint guild_id;             //公会ID,0表示该角色未加公会

        public p_role_base()
        {
        }

        public override string get_name()
        {
            return "p_role_base";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // uint fields travel as int. In the default unchecked context (int)id and
            // (uint)ReadInt() keep the bits, so 3000000000 is written as -1294967296 and read back
            // as 3000000000.
            id = (uint)_k_ss.ReadInt();
            name = _k_ss.ReadString();
            type = _k_ss.ReadByte();
            sex = _k_ss.ReadByte();
            age = _k_ss.ReadByte();
            lv = _k_ss.ReadByte();
            vip_lv = _k_ss.ReadByte();
            stage_lv = _k_ss.ReadByte();
            // ushort fields are read through ReadShort and cast, so a wire value of -1 comes back
            // as 65535.
            stage_xp = (ushort)_k_ss.ReadShort();
            honor_lv = _k_ss.ReadByte();
            country = _k_ss.ReadByte();
            provice = _k_ss.ReadByte();
            city = (ushort)_k_ss.ReadShort();
            carrer = _k_ss.ReadByte();
            // From here the wire sequence departs from the declarations: carrer_skin, create_time,
            // head_url, then feature and guild_id. write uses the same sequence.
            carrer_skin = (ushort)_k_ss.ReadShort();
            create_time = (uint)_k_ss.ReadInt();
            head_url = _k_ss.ReadString();
            // feature.read consumes its own three shorts here, so they sit between head_url and
            // guild_id.
            feature.read(_k_ss);
            guild_id = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteString(name);
            _k_ss.WriteByte(type);
            _k_ss.WriteByte(sex);
            _k_ss.WriteByte(age);
            _k_ss.WriteByte(lv);
            _k_ss.WriteByte(vip_lv);
            _k_ss.WriteByte(stage_lv);
            _k_ss.WriteShort(stage_xp);
            _k_ss.WriteByte(honor_lv);
            _k_ss.WriteByte(country);
            _k_ss.WriteByte(provice);
            _k_ss.WriteShort(city);
            _k_ss.WriteByte(carrer);
            _k_ss.WriteShort(carrer_skin);
            _k_ss.WriteInt((int)create_time);
            _k_ss.WriteString(head_url);
            feature.write(_k_ss);
            _k_ss.WriteInt((int)guild_id);
        }

        /// <summary>
        /// Reset touches every field that read fills and calls feature.Reset to clear the nested
        /// record in place.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            id = 0;
            name = "";
            type = 0;
            sex = 0;
            age = 0;
            lv = 0;
            vip_lv = 0;
            stage_lv = 0;
            stage_xp = 0;
            honor_lv = 0;
            country = 255;
            provice = 0;
            city = 0;
            carrer = 0;
            carrer_skin = 0;
            create_time = 0;
            head_url = "";
            feature.Reset();
            guild_id = 0;
        }

        public static p_role_base Creator()
        {
            return new p_role_base();
        }
    }
    /// <summary>
    /// Chat role: it adds no fields, so its bytes are exactly those of a p_role_base; only get_name
    /// differs.
    /// </summary>
    public class p_chat_role : p_role_base
    {			//聊天角色

        public p_chat_role()
        {
        }

        /// <summary>
        /// Returns a fixed name string; because it is overridden, a p_chat_role reports
        /// "p_chat_role" even though its layout is p_role_base's.
        /// </summary>
        public override string get_name()
        {
            return "p_chat_role";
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

        public static p_chat_role Creator()
        {
            return new p_chat_role();
        }
    }
    /// <summary>
    /// Chat message body: text, then a count-prefixed voice list, then a count-prefixed image list.
    /// </summary>
    public class p_chat_msg : m_base
    {		//聊天信息
        public string msg = "";			//聊天信息
        public List<p_voice> voices= new List<p_voice>();		//语音信息
        public List<p_img> imgs= new List<p_img>();			//图像信息

        public p_chat_msg()
        {
        }

        public override string get_name()
        {
            return "p_chat_msg";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            msg = _k_ss.ReadString();
            // The count comes from ReadShort; zero or a negative value runs the loop no times and
            // leaves voices unchanged.
            int voices_len = _k_ss.ReadShort();
            for (int i = 0; i < voices_len; ++i)
            {
                // Each element is a new instance read in place and then appended. The list is not
                // cleared first, so reading into a used instance without Reset adds to what is
                // there: 2 old voices plus 3 read gives 5.
                p_voice sub_itr = new p_voice();
                sub_itr.read(_k_ss);
                voices.Add(sub_itr);
            }
            int imgs_len = _k_ss.ReadShort();
            for (int i = 0; i < imgs_len; ++i)
            {
                p_img sub_itr = new p_img();
                sub_itr.read(_k_ss);
                imgs.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteString(msg);
            // Writes the current count and then each element, the mirror of read; an empty list
            // writes only a count of 0.
            _k_ss.WriteShort(voices.Count);
            for (int i = 0; i < voices.Count; ++i)
            {
                p_voice tmp_v = voices[i];
                tmp_v.write(_k_ss);
            }
            // The image list follows the voice list directly, so a reader must consume every voice
            // before reaching this count.
            _k_ss.WriteShort(imgs.Count);
            for (int i = 0; i < imgs.Count; ++i)
            {
                p_img tmp_v = imgs[i];
                tmp_v.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            msg = "";
            // Clear empties the lists but keeps the same list objects, so any reference held
            // elsewhere sees them empty.
            voices.Clear();
            imgs.Clear();
        }

        public static p_chat_msg Creator()
        {
            return new p_chat_msg();
        }
    }
    /// <summary>
    /// Chat envelope. On the wire time and receive_id come before sender, though sender is declared
    /// first, and sender and msg are owned sub-records filled in place.
    /// </summary>
    public class p_chat_info : m_base
    {		//聊天信息
        public uint time;	//发送时间，为unix时间戳，以s为单位
        public p_chat_role sender = new p_chat_role();		//发送方角色信息
        public uint receive_id;	//接收方id，如果为世界频道则id为0；如果是私聊则为对方的角色id
        public p_chat_msg msg= new p_chat_msg();		//聊天信息

        public p_chat_info()
        {
        }

        public override string get_name()
        {
            return "p_chat_info";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            time = (uint)_k_ss.ReadInt();
            receive_id = (uint)_k_ss.ReadInt();
            // sender is read through p_chat_role, which has the p_role_base layout, including its
            // nested feature.
            sender.read(_k_ss);
            // msg.read appends to msg's lists, so the envelope needs Reset before reuse; Reset
            // cascades to sender and msg.
            msg.read(_k_ss);
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)time);
            _k_ss.WriteInt((int)receive_id);
            sender.write(_k_ss);
            msg.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            time = 0;
            receive_id = 0;
            sender.Reset();
            msg.Reset();
        }

        public static p_chat_info Creator()
        {
            return new p_chat_info();
        }
    }
    /// <summary>
    /// Unlocked feature: a short id then an int timeout, each converted between the signed wire
    /// type and the unsigned field.
    /// </summary>
    public class p_feature : m_base
    {			//已开启的功能块
        public ushort id;	//已开启功能块id（开启一次后，客户端保存此信息）
        public uint timeout;	//超时时间，值为0表示永久性开启，否则则为时效性开启，timeout为到期时间，uinx时间戳，以秒为单位

        public p_feature()
        {
        }

        public override string get_name()
        {
            return "p_feature";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            timeout = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteInt((int)timeout);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            timeout = 0;
        }

        public static p_feature Creator()
        {
            return new p_feature();
        }
    }
    /// <summary>
    /// Feature ids in use, three shorts in declared order; every p_role_base embeds one of these.
    /// </summary>
    public class p_feature_used : m_base
    {		//已经设置、使用的功能
        public ushort chat_popup;		//聊天框弹出动画功能id
        public ushort border;		//头像框功能id
        public ushort ui;		//界面皮肤功能id

        public p_feature_used()
        {
        }

        public override string get_name()
        {
            return "p_feature_used";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            chat_popup = (ushort)_k_ss.ReadShort();
            border = (ushort)_k_ss.ReadShort();
            ui = (ushort)_k_ss.ReadShort();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(chat_popup);
            _k_ss.WriteShort(border);
            _k_ss.WriteShort(ui);
        }

        public override void Reset()
        {
            base.Reset();

            chat_popup = 0;
            border = 0;
            ui = 0;
        }

        public static p_feature_used Creator()
        {
            return new p_feature_used();
        }
    }
    /// <summary>
    /// Typed object reference: two uints, type then id, each carried as an int.
    /// </summary>
    public class p_object : m_base
    {
        public uint type;		//对象类型，暂时只有道具和装备，后续要扩展其他对象类型，需要在其他地方定义这些值
        public uint id;		//对象id

        public p_object()
        {
        }

        public override string get_name()
        {
            return "p_object";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            type = (uint)_k_ss.ReadInt();
            id = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)type);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();

            type = 0;
            id = 0;
        }

        public static p_object Creator()
        {
            return new p_object();
        }
    }
    /// <summary>
    /// Adds combat values after p_object's type and id. The wire interleaves them as cur_hp, hp,
    /// cur_ap, ap, state, which differs from the declaration order.
    /// </summary>
    public class p_fight_object : p_object
    {
        public ushort cur_hp;
        public ushort cur_ap;
        /// <summary>
        /// hp and ap are signed shorts read without a cast, so a change such as -5 survives as -5;
        /// cur_hp and cur_ap are cast to ushort instead.
        /// </summary>
        public short hp;			//影响hp的属性，增加或减少
        public short ap;			//影响ap的属性，增加或减少
        public uint state;		//状态，为buff状态

        public p_fight_object()
        {
        }

        public override string get_name()
        {
            return "p_fight_object";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // The sequence cur_hp, hp, cur_ap, ap must match write exactly; swapping two shorts
            // here would still decode without error but with the values exchanged.
            cur_hp = (ushort)_k_ss.ReadShort();
            hp = _k_ss.ReadShort();
            cur_ap = (ushort)_k_ss.ReadShort();
            ap = _k_ss.ReadShort();
            state = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(cur_hp);
            _k_ss.WriteShort(hp);
            _k_ss.WriteShort(cur_ap);
            _k_ss.WriteShort(ap);
            _k_ss.WriteInt((int)state);
        }

        public override void Reset()
        {
            base.Reset();

            cur_hp = 0;
            hp = 0;
            cur_ap = 0;
            ap = 0;
            state = 0;
        }

        public static p_fight_object Creator()
        {
            return new p_fight_object();
        }
    }
    /// <summary>
    /// Guild header shared by p_guild_simple and p_guild, whose extra fields follow call_timeout.
    /// Wire sequence: id, name, announce, state, lv, icon, monthly_ln, conds, time, call_timeout,
    /// so announce travels right after name although it is declared later.
    /// </summary>
    public class p_guild_base : m_base
    {	//公会基本信息
        public uint id;	//公会ID
        public string name = "";	//公会名
        public byte state;	//公会所处状态，参见公会定义的常量
        public byte lv;		//公会等级
        /// <summary>
        /// icon is a p_guild_icon_items of three shorts, not a p_guild_icon.
        /// </summary>
        public p_guild_icon_items icon= new p_guild_icon_items();	//公会图标
        public uint monthly_ln;//月贡献
        /// <summary>
        /// Join conditions keyed by byte, encoded as a count followed by key and value byte pairs.
        /// </summary>
        public Dictionary<byte,byte> conds = new Dictionary<byte,byte>();	//公会加入条件
        public string announce = "";	//公告
        public uint time;//创建时间
        public uint call_timeout;//召集令超时时间

        public p_guild_base()
        {
        }

        public override string get_name()
        {
            return "p_guild_base";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            name = _k_ss.ReadString();
            announce = _k_ss.ReadString();
            state = _k_ss.ReadByte();
            lv = _k_ss.ReadByte();
            icon.read(_k_ss);
            monthly_ln = (uint)_k_ss.ReadInt();
            // A count of zero or below reads no pairs and leaves conds as it was.
            int conds_len = _k_ss.ReadShort();
			for (int i = 0; i < conds_len; ++i)
			{
                byte conds_key = _k_ss.ReadByte();
				byte conds_val = _k_ss.ReadByte();
                // Storing through the indexer makes a repeated key overwrite: pairs (1,5) and
                // (1,7) leave the single entry 1 to 7, so Count can end up smaller than the count
                // read. Entries already present are kept unless Reset ran first.
                this.conds[conds_key] = conds_val;
			}
            time = (uint)_k_ss.ReadInt();
            call_timeout = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteString(name);
            _k_ss.WriteString(announce);
            _k_ss.WriteByte(state);
            _k_ss.WriteByte(lv);
            icon.write(_k_ss);
            _k_ss.WriteInt((int)monthly_ln);
            _k_ss.WriteShort(conds.Count);
            // ElementAt, from System.Linq, fetches the i-th pair in the dictionary's enumeration
            // order; the reader stores by key, so that order makes no difference to it.
            for (int i = 0; i < conds.Count; ++i)
            {
                var tmp_p = conds.ElementAt(i);
                byte conds_key = tmp_p.Key;
                _k_ss.WriteByte((byte)conds_key);
                byte conds_val = tmp_p.Value;
                _k_ss.WriteByte((byte)conds_val);
            }
            _k_ss.WriteInt((int)time);
            _k_ss.WriteInt((int)call_timeout);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            name = "";
            announce = "";
            state = 0;
            lv = 0;
            icon.Reset();
            monthly_ln = 0;
            conds.Clear();
            time = 0;
            call_timeout = 0;
        }

        public static p_guild_base Creator()
        {
            return new p_guild_base();
        }
    }
    /// <summary>
    /// Guild summary: after the p_guild_base fields come a member-count byte and the leader as a
    /// full p_guild_mb.
    /// </summary>
    public class p_guild_simple : p_guild_base
    {		//公会简化信息
        /// <summary>
        /// A byte count, so the range is 0 to 255.
        /// </summary>
        public byte cnt;	//公会人数
        public p_guild_mb leader = new p_guild_mb();	//公会会长信息

        public p_guild_simple()
        {
        }

        public override string get_name()
        {
            return "p_guild_simple";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            cnt = _k_ss.ReadByte();
            // leader.read runs the p_role_base fields and then the p_guild_mb extras, so the
            // leader is a complete nested member record.
            leader.read(_k_ss);
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(cnt);
            leader.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();

            cnt = 0;
            leader.Reset();
        }

        public static p_guild_simple Creator()
        {
            return new p_guild_simple();
        }
    }
    /// <summary>
    /// Full guild: the base header, three uint counters, then a count-prefixed member list.
    /// </summary>
    public class p_guild : p_guild_base
    {			//公会信息
        public uint hot;	//排序用热度
        public uint weekly_ln;	//公会本周炼能数
        public uint lweekly_ln;	//公会上周炼能数
        public List<p_guild_mb> mbs = new List<p_guild_mb>();			//公会成员信息

        public p_guild()
        {
        }

        public override string get_name()
        {
            return "p_guild";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            hot = (uint)_k_ss.ReadInt();
            weekly_ln = (uint)_k_ss.ReadInt();
            lweekly_ln = (uint)_k_ss.ReadInt();
            int mbs_len = _k_ss.ReadShort();
            for (int i = 0; i < mbs_len; ++i)
            {
                // Members are appended without clearing mbs, so a used instance needs Reset before
                // another read.
                p_guild_mb sub_itr = new p_guild_mb();
                sub_itr.read(_k_ss);
                mbs.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)hot);
            _k_ss.WriteInt((int)weekly_ln);
            _k_ss.WriteInt((int)lweekly_ln);
            _k_ss.WriteShort(mbs.Count);
            for (int i = 0; i < mbs.Count; ++i)
            {
                p_guild_mb tmp_v = mbs[i];
                tmp_v.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            hot = 0;
            weekly_ln = 0;
            lweekly_ln = 0;
            mbs.Clear();
        }

        public static p_guild Creator()
        {
            return new p_guild();
        }
    }
    /// <summary>
    /// Guild member: a p_role_base followed by position, monthly_ln, weekly_ln, lweekly_ln and
    /// time, in declared order.
    /// </summary>
    public class p_guild_mb : p_role_base
    {			//公会成员信息
        public byte position;	//公会职位
        public uint monthly_ln;	//月炼能数
        /// <summary>
        /// The weekly counters here are ushort, capped at 65535, while monthly_ln and the
        /// same-named totals on p_guild are uint.
        /// </summary>
        public ushort weekly_ln;	//本周炼能数
        public ushort lweekly_ln;	//上周炼能数
        public uint time;	//加入公会的时间

        public p_guild_mb()
        {
        }

        public override string get_name()
        {
            return "p_guild_mb";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            position = _k_ss.ReadByte();
            monthly_ln = (uint)_k_ss.ReadInt();
            weekly_ln = (ushort)_k_ss.ReadShort();
            lweekly_ln = (ushort)_k_ss.ReadShort();
            time = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(position);
            _k_ss.WriteInt((int)monthly_ln);
            _k_ss.WriteShort(weekly_ln);
            _k_ss.WriteShort(lweekly_ln);
            _k_ss.WriteInt((int)time);
        }

        public override void Reset()
        {
            base.Reset();

            position = 0;
            monthly_ln = 0;
            weekly_ln = 0;
            lweekly_ln = 0;
            time = 0;
        }

        public static p_guild_mb Creator()
        {
            return new p_guild_mb();
        }
    }
    /// <summary>
    /// Icon id with a time: a short then an int, in declared order.
    /// </summary>
    public class p_guild_icon : m_base
    {		//公会角色头像定义
        public ushort id;	//使用的头像ID
        public uint time;	//使用期限

        public p_guild_icon()
        {
        }

        public override string get_name()
        {
            return "p_guild_icon";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            time = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteInt((int)time);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            time = 0;
        }

        public static p_guild_icon Creator()
        {
            return new p_guild_icon();
        }
    }
    /// <summary>
    /// Three shorts, border, board, crest, in that order; p_guild_base embeds one as icon.
    /// </summary>
    public class p_guild_icon_items : m_base
    {	//公会装备
        public ushort border;	//框
        public ushort board;		//表
        public ushort crest;		//徽

        public p_guild_icon_items()
        {
        }

        public override string get_name()
        {
            return "p_guild_icon_items";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            border = (ushort)_k_ss.ReadShort();
            board = (ushort)_k_ss.ReadShort();
            crest = (ushort)_k_ss.ReadShort();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(border);
            _k_ss.WriteShort(board);
            _k_ss.WriteShort(crest);
        }

        public override void Reset()
        {
            base.Reset();

            border = 0;
            board = 0;
            crest = 0;
        }

        public static p_guild_icon_items Creator()
        {
            return new p_guild_icon_items();
        }
    }
    /// <summary>
    /// Join-request entry: a p_role_base followed by an online flag byte and a time.
    /// </summary>
    public class p_guild_req : p_role_base
    {		//请求角色信息
        public bool online;			//是否在线
        public uint time;			//最后一次在线时间

        public p_guild_req()
        {
        }

        public override string get_name()
        {
            return "p_guild_req";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            // Only a byte equal to 1 reads as true; 0, 2 or any other value gives false. write
            // emits exactly 1 or 0, so values this class writes round-trip.
            online = _k_ss.ReadByte() == 1;
            time = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte((byte)(online ? 1 : 0));
            _k_ss.WriteInt((int)time);
        }

        public override void Reset()
        {
            base.Reset();

            online = false;
            time = 0;
        }

        public static p_guild_req Creator()
        {
            return new p_guild_req();
        }
    }
    /// <summary>
    /// Own guild request: id, name and time in declared order.
    /// </summary>
    public class p_guild_req_self : m_base
    {	//自己的公会请求记录
        public uint id;	//请求记录ID
        public string name = "";	//公会名
        public uint time;	//时间

        public p_guild_req_self()
        {
        }

        public override string get_name()
        {
            return "p_guild_req_self";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            name = _k_ss.ReadString();
            time = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteString(name);
            _k_ss.WriteInt((int)time);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            name = "";
            time = 0;
        }

        public static p_guild_req_self Creator()
        {
            return new p_guild_req_self();
        }
    }
    /// <summary>
    /// Three uints, id, money and time, each sent as an int.
    /// </summary>
    public class p_guild_secret : m_base
    {		//我的闷骚记录
        public uint id;	//id
        public uint money;	//钱数量
        public uint time;	//时间

        public p_guild_secret()
        {
        }

        public override string get_name()
        {
            return "p_guild_secret";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            money = (uint)_k_ss.ReadInt();
            time = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteInt((int)money);
            _k_ss.WriteInt((int)time);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            money = 0;
            time = 0;
        }

        public static p_guild_secret Creator()
        {
            return new p_guild_secret();
        }
    }
    /// <summary>
    /// Medal record: id and lv as shorts, xp as an int, then a count-prefixed list of uints.
    /// </summary>
    public class p_honor_medal : m_base
    {		//勋章信息
        public ushort id;		//勋章id
        public ushort lv;		//英雄勋章id的等级
        public uint xp;		//英雄勋章优先id的经验
        public List<uint> times = new List<uint>();	//击杀英雄

        public p_honor_medal()
        {
        }

        public override string get_name()
        {
            return "p_honor_medal";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            lv = (ushort)_k_ss.ReadShort();
            xp = (uint)_k_ss.ReadInt();
            int times_len = _k_ss.ReadShort();
            for (int i = 0; i < times_len; ++i)
            {
                // Each entry is an int cast to uint and appended; times is not cleared here, so
                // Reset precedes reuse.
                uint sub_itr = (uint)_k_ss.ReadInt();
                times.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteShort(lv);
            _k_ss.WriteInt((int)xp);
            _k_ss.WriteShort(times.Count);
            for (int i = 0; i < times.Count; ++i)
            {
                uint tmp_v = times[i];
                _k_ss.WriteInt((int)tmp_v);
            }
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            lv = 0;
            xp = 0;
            times.Clear();
        }

        public static p_honor_medal Creator()
        {
            return new p_honor_medal();
        }
    }
    /// <summary>
    /// Item entry: a type byte, a typeid short, then cnt and ends as ints, in declared order.
    /// </summary>
    public class p_wilditem : m_base
    {				//野道具数据类型(包含道具和装备)
        public byte type;			//类型
        public ushort typeid;	        //typeid
        public uint cnt;		//数目（装备不计入在内）
        public uint ends;		//道具有效时间结束点

        public p_wilditem()
        {
        }

        public override string get_name()
        {
            return "p_wilditem";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            type = _k_ss.ReadByte();
            typeid = (ushort)_k_ss.ReadShort();
            cnt = (uint)_k_ss.ReadInt();
            ends = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(type);
            _k_ss.WriteShort(typeid);
            _k_ss.WriteInt((int)cnt);
            _k_ss.WriteInt((int)ends);
        }

        public override void Reset()
        {
            base.Reset();

            type = 0;
            typeid = 0;
            cnt = 0;
            ends = 0;
        }

        public static p_wilditem Creator()
        {
            return new p_wilditem();
        }
    }
    /// <summary>
    /// Item record: typeid, cnt, ends, id, index in declared order, that is a short, two ints, then
    /// two shorts.
    /// </summary>
    public class p_item : m_base
    {		//道具数据结构
        public ushort typeid;		//typeid
        public uint cnt;		//数量
        public uint ends;		//要么是个ends，要么是个start，和type有关，具体待定
        public ushort id;		//道具id，只有装备才有意义，表示某装备的id
        public ushort index;		//在包裹里的索引，只在返回道具使用列表时有意义

        public p_item()
        {
        }

        public override string get_name()
        {
            return "p_item";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            typeid = (ushort)_k_ss.ReadShort();
            cnt = (uint)_k_ss.ReadInt();
            ends = (uint)_k_ss.ReadInt();
            id = (ushort)_k_ss.ReadShort();
            index = (ushort)_k_ss.ReadShort();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(typeid);
            _k_ss.WriteInt((int)cnt);
            _k_ss.WriteInt((int)ends);
            _k_ss.WriteShort(id);
            _k_ss.WriteShort(index);
        }

        public override void Reset()
        {
            base.Reset();

            typeid = 0;
            cnt = 0;
            ends = 0;
            id = 0;
            index = 0;
        }

        public static p_item Creator()
        {
            return new p_item();
        }
    }
    /// <summary>
    /// Coin entry: a type byte, an id short, then cnt as an int. p_widecoin below uses the same
    /// sequence and types, so either can read bytes the other wrote.
    /// </summary>
    public class p_wildcoin : m_base
    {		//各类币的数据结构
        public byte type;	//0-银币 1-银条 2-金币 3-代金券 4-GPM
        public ushort id;	//类型为代金券的时候表示代金券id
        public uint cnt;	//代表各类币的数量

        public p_wildcoin()
        {
        }

        public override string get_name()
        {
            return "p_wildcoin";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            type = _k_ss.ReadByte();
            id = (ushort)_k_ss.ReadShort();
            cnt = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(type);
            _k_ss.WriteShort(id);
            _k_ss.WriteInt((int)cnt);
        }

        public override void Reset()
        {
            base.Reset();

            type = 0;
            id = 0;
            cnt = 0;
        }

        public static p_wildcoin Creator()
        {
            return new p_wildcoin();
        }
    }
    /// <summary>
    /// Same layout as p_wildcoin: a type byte, an id short and cnt as an int.
    /// </summary>
    public class p_widecoin : m_base
    {		//各类币的数据结构
        //客户端使用的币的信息，只用于展示、对比业务
        //核心业务相关的请参考服务器端使用的coin
        public byte type;	//0-银币 1-银条 2-金币 3-代金券 4-GPM
        public ushort id;	//类型为代金券的时候表示代金券的type，当前填写ASCII编码后的二进制数
        public uint cnt;	//代表各类币的数量

        public p_widecoin()
        {
        }

        public override string get_name()
        {
            return "p_widecoin";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            type = _k_ss.ReadByte();
            id = (ushort)_k_ss.ReadShort();
            cnt = (uint)_k_ss.ReadInt();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte(type);
            _k_ss.WriteShort(id);
            _k_ss.WriteInt((int)cnt);
        }

        public override void Reset()
        {
            base.Reset();

            type = 0;
            id = 0;
            cnt = 0;
        }

        public static p_widecoin Creator()
        {
            return new p_widecoin();
        }
    }
    /// <summary>
    /// Mail record. Wire sequence: id, sender_id, sender_name, type, state, subject, content,
    /// items, send_time, source, so the sender fields travel right after id though declared last.
    /// </summary>
    public class p_mail : m_base
    {				//邮件结构
        public uint id;				//邮件id
        public sbyte type;			//邮件类型，-1为全部，1为普通，2为系统，3为战斗
        public sbyte state;			//邮件状态，读取状态，-1为全部，0为未读，1已读，2已取附件
        public string subject= "";			//邮件主题
        public string content = "";		//内容

        public List<p_wilditem> items = new List<p_wilditem>();		//邮件附带物
        public uint send_time;		//发送时间，为unix时间戳，以s为单位
        public ushort source;	//邮件源
        public uint sender_id; //邮件发送方ID
        public string sender_name= "";	//邮件发送方角色名

        public p_mail()
        {
        }

        public override string get_name()
        {
            return "p_mail";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (uint)_k_ss.ReadInt();
            sender_id = (uint)_k_ss.ReadInt();
            sender_name = _k_ss.ReadString();
            // type and state are sbyte and go out through a byte cast, so -1 is written as 255 and
            // the (sbyte) cast here turns 255 back into -1.
            type = (sbyte)_k_ss.ReadByte();
            state = (sbyte)_k_ss.ReadByte();
            subject = _k_ss.ReadString();
            content = _k_ss.ReadString();
            // Attached items are appended after this count without clearing items first.
            int items_len = _k_ss.ReadShort();
            for (int i = 0; i < items_len; ++i)
            {
                p_wilditem sub_itr = new p_wilditem();
                sub_itr.read(_k_ss);
                items.Add(sub_itr);
            }
            send_time = (uint)_k_ss.ReadInt();
            source = (ushort)_k_ss.ReadShort();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteInt((int)id);
            _k_ss.WriteInt((int)sender_id);
            _k_ss.WriteString(sender_name);
            _k_ss.WriteByte((byte)type);
            _k_ss.WriteByte((byte)state);
            _k_ss.WriteString(subject);
            _k_ss.WriteString(content);
            _k_ss.WriteShort(items.Count);
            for (int i = 0; i < items.Count; ++i)
            {
                p_wilditem tmp_v = items[i];
                tmp_v.write(_k_ss);
            }
            _k_ss.WriteInt((int)send_time);
            _k_ss.WriteShort(source);
        }

        /// <summary>
        /// Reset zeroes type and state, which is not -1, so a reset mail carries type 0 and state
        /// 0.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            id = 0;
            sender_id = 0;
            sender_name = "";
            type = 0;
            state = 0;
            subject = "";
            content = "";
            items.Clear();
            send_time = 0;
            source = 0;
        }

        public static p_mail Creator()
        {
            return new p_mail();
        }
    }
    /// <summary>
    /// Mission progress: id and state as shorts, time as an int, then a count-prefixed list of uint
    /// condition values.
    /// </summary>
    public class p_mission : m_base
    {			//任务信息
        public ushort id;			//任务id
        public ushort state;		//任务状态
        public uint time;			//记录时间戳，领过的任务记录最后一次领的时间，为以秒为单位unix时间戳；接过的，不记录该时间
        public List<uint> conds = new List<uint>();			//任务完成条件进度

        public p_mission()
        {
        }

        public override string get_name()
        {
            return "p_mission";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            state = (ushort)_k_ss.ReadShort();
            time = (uint)_k_ss.ReadInt();
            // The condition list is appended to, not replaced, so a used instance needs Reset
            // before another read.
            int conds_len = _k_ss.ReadShort();
            for (int i = 0; i < conds_len; ++i)
            {
                uint sub_itr = (uint)_k_ss.ReadInt();
                conds.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteShort(state);
            _k_ss.WriteInt((int)time);
            _k_ss.WriteShort(conds.Count);
            for (int i = 0; i < conds.Count; ++i)
            {
                uint tmp_v = conds[i];
                _k_ss.WriteInt((int)tmp_v);
            }
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            state = 0;
            time = 0;
            conds.Clear();
        }

        public static p_mission Creator()
        {
            return new p_mission();
        }
    }
    /// <summary>
    /// Two bytes, id then state; the (byte) casts in write change nothing because both fields are
    /// already bytes.
    /// </summary>
    public class p_liveness_state : m_base
    {				//活跃度任务领取状态
        public byte id;				//活跃度任务的id
        public byte state;			//活跃度领取的状态

        public p_liveness_state()
        {
        }

        public override string get_name()
        {
            return "p_liveness_state";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = _k_ss.ReadByte();
            state = _k_ss.ReadByte();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteByte((byte)id);
            _k_ss.WriteByte((byte)state);
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            state = 0;
        }

        public static p_liveness_state Creator()
        {
            return new p_liveness_state();
        }
    }

    /// <summary>
    /// Activity task: an id short, state and times bytes, then a count-prefixed list of uint
    /// progress values.
    /// </summary>
    public class p_party_item : m_base
    {			//活动任务项
        public ushort id;			//活动任务id
        public byte state;		//状态
        public byte times;        //刷新次数
        public List<uint> conds = new List<uint>();		//任务进度

        public p_party_item()
        {
        }

        public override string get_name()
        {
            return "p_party_item";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            state = _k_ss.ReadByte();
            times = _k_ss.ReadByte();
            // As elsewhere, a count of zero or below reads nothing and existing entries stay.
            int conds_len = _k_ss.ReadShort();
            for (int i = 0; i < conds_len; ++i)
            {
                uint sub_itr = (uint)_k_ss.ReadInt();
                conds.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteByte(state);
            _k_ss.WriteByte(times);
            _k_ss.WriteShort(conds.Count);
            for (int i = 0; i < conds.Count; ++i)
            {
                uint tmp_v = conds[i];
                _k_ss.WriteInt((int)tmp_v);
            }
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            state = 0;
            times = 0;
            conds.Clear();
        }

        public static p_party_item Creator()
        {
            return new p_party_item();
        }
    }
    /// <summary>
    /// Activity: an id, a refresh time, then a count-prefixed list of p_party_item, each carrying
    /// its own nested list.
    /// </summary>
    public class p_party : m_base
    {			//活动小结构
        public ushort id;			//活动id
        public uint time;        //最后一次刷新时间
        public List<p_party_item> items = new List<p_party_item>();			//活动任务列表

        public p_party()
        {
        }

        public override string get_name()
        {
            return "p_party";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);

            id = (ushort)_k_ss.ReadShort();
            time = (uint)_k_ss.ReadInt();            
            int items_len = _k_ss.ReadShort();
            for (int i = 0; i < items_len; ++i)
            {
                // Each item's read consumes its own conds count and values before the next item
                // starts, so a wrong count inside one item shifts every later field.
                p_party_item sub_itr = new p_party_item();
                sub_itr.read(_k_ss);
                items.Add(sub_itr);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);

            _k_ss.WriteShort(id);
            _k_ss.WriteInt((int)time);
            _k_ss.WriteShort(items.Count);
            for (int i = 0; i < items.Count; ++i)
            {
                p_party_item tmp_v = items[i];
                tmp_v.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();

            id = 0;
            time = 0;
            // Clearing items drops the nested p_party_item objects; they are not reset one by one.
            items.Clear();
        }

        public static p_party Creator()
        {
            return new p_party();
        }
    }
}
