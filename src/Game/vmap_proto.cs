/*
 * Defines the binary messages and nested records for one game map protocol, each able to copy
 * itself to and from a ByteArray. Message classes come in pairs deriving from m_vmap_tos and
 * m_vmap_toc, and each pair shares the method number set in its constructors. The p_ classes
 * derive from m_base, set no method number, and are embedded as fields or list elements inside the
 * messages. Every read, write and Reset calls the base version first, then handles its own fields
 * in one fixed order that both sides must agree on. Lists go on the wire as a short count followed
 * by their elements, and bools as one byte where only 1 means true.
 */
using System;
using System.Collections.Generic;

namespace Game
{
/*
** id: 24. 请求进入副本
*/

    public class m_vmap_join_tos : m_vmap_tos
    {
        /// <summary>
        /// Target id, carried on the wire as a 4-byte signed int and cast back to uint on read.
        /// </summary>
        public uint id;//副本ID 
        
        /// <summary>
        /// Method 24 is shared with m_vmap_join_toc, so the number alone does not tell the two
        /// classes apart; the base class they derive from does.
        /// </summary>
        public m_vmap_join_tos()
        {
            method = 24;
        }

        public override string get_name()
        {
            return "m_vmap_join_tos";
        }

        /// <summary>
        /// Base fields come off the stream before this class's own fields, which is the same order
        /// write uses; reading them in any other order would shift every later field.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The cast keeps the bit pattern in C#'s default unchecked context: a uint of
            // 4294967295 is written as int -1 and read back as 4294967295.
            id = (uint)_k_ss.ReadInt();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt((int)id);
        }

        /// <summary>
        /// Returns the instance to its constructed state so a pooled object can be filled again;
        /// method is not touched here.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            id = 0;
        }
        /// <summary>
        /// Static parameterless factory; every class here has one with the same shape, returning a
        /// new instance with constructor defaults.
        /// </summary>
        public static m_vmap_join_tos Creator()
        {
            return new m_vmap_join_tos();
        }
    }

/*
** id: 24. 请求进入副本
*/

    public class m_vmap_join_toc : m_vmap_toc
    {
        
        /// <summary>
        /// The reply for method 24 has no fields of its own, so its payload is whatever the base
        /// class reads and writes.
        /// </summary>
        public m_vmap_join_toc()
        {
            method = 24;
        }

        public override string get_name()
        {
            return "m_vmap_join_toc";
        }

        /// <summary>
        /// Only the base part is read; a stream carrying extra fields for this message would leave
        /// them unread for whoever reads next.
        /// </summary>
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
        public static m_vmap_join_toc Creator()
        {
            return new m_vmap_join_toc();
        }
    }

/*
** id: 25. 请求升级
*/

    public class m_vmap_lvxp_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 25 has no fields of its own; sending it is the whole request.
        /// </summary>
        public m_vmap_lvxp_tos()
        {
            method = 25;
        }

        public override string get_name()
        {
            return "m_vmap_lvxp_tos";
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
        public static m_vmap_lvxp_tos Creator()
        {
            return new m_vmap_lvxp_tos();
        }
    }

/*
** id: 25. 请求升级
*/

    public class m_vmap_lvxp_toc : m_vmap_toc
    {
        /// <summary>
        /// Level as a single byte, so it holds values 0 to 255.
        /// </summary>
        public byte lv;//当前等级 
        /// <summary>
        /// Experience, carried as a 4-byte int and reinterpreted as uint.
        /// </summary>
        public uint xp;//当前经验 
        public byte score_lv;//当前战斗力等级 
        /// <summary>
        /// Sent with WriteShort and read back through a ushort cast, so it uses 16 bits on the
        /// wire.
        /// </summary>
        public ushort score;//当前战斗力 
        
        public m_vmap_lvxp_toc()
        {
            method = 25;
        }

        public override string get_name()
        {
            return "m_vmap_lvxp_toc";
        }

        /// <summary>
        /// Wire order after the base is lv, xp, score_lv, score, which matches the order of the
        /// field declarations.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            lv = _k_ss.ReadByte();
            xp = (uint)_k_ss.ReadInt();
            score_lv = _k_ss.ReadByte();
            score = (ushort)_k_ss.ReadShort();

        }

        /// <summary>
        /// Must write in exactly the order read consumes: byte, int, byte, short.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(lv);
            _k_ss.WriteInt((int)xp);
            _k_ss.WriteByte(score_lv);
            _k_ss.WriteShort(score);
        }

        /// <summary>
        /// Every field goes back to zero, the same value a new instance holds.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            lv = 0;
            xp = 0;
            score_lv = 0;
            score = 0;
        }
        public static m_vmap_lvxp_toc Creator()
        {
            return new m_vmap_lvxp_toc();
        }
    }

/*
** id: 26. 强化/装备
*/

    public class m_vmap_intensify_tos : m_vmap_tos
    {
        /// <summary>
        /// The field comment gives 1 to 8 and 9 as meaningful values, but neither read nor write
        /// checks this, so any byte from 0 to 255 passes through unchanged.
        /// </summary>
        public byte attr;//强化1-8/9-螺旋桨 
        
        public m_vmap_intensify_tos()
        {
            method = 26;
        }

        public override string get_name()
        {
            return "m_vmap_intensify_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            attr = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(attr);
        }

        public override void Reset()
        {
            base.Reset();
            attr = 0;
        }
        public static m_vmap_intensify_tos Creator()
        {
            return new m_vmap_intensify_tos();
        }
    }

/*
** id: 26. 强化/装备
*/

    public class m_vmap_intensify_toc : m_vmap_toc
    {
        /// <summary>
        /// The three strengthening fields are separate bytes that share one field comment; they are
        /// told apart only by their position on the wire.
        /// </summary>
        public byte intensifys;//当前强化 
        public byte ack_intensify;//当前强化 
        public byte def_intensify;//当前强化 
        public byte score_lv;//当前战斗力等级 
        public ushort score;//当前战斗力 
        
        public m_vmap_intensify_toc()
        {
            method = 26;
        }

        public override string get_name()
        {
            return "m_vmap_intensify_toc";
        }

        /// <summary>
        /// Order on the wire: intensifys, ack_intensify, def_intensify, score_lv, then a short for
        /// score.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            intensifys = _k_ss.ReadByte();
            ack_intensify = _k_ss.ReadByte();
            def_intensify = _k_ss.ReadByte();
            score_lv = _k_ss.ReadByte();
            score = (ushort)_k_ss.ReadShort();

        }

        /// <summary>
        /// Mirrors read field for field; adding a field means changing both methods at the same
        /// position.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(intensifys);
            _k_ss.WriteByte(ack_intensify);
            _k_ss.WriteByte(def_intensify);
            _k_ss.WriteByte(score_lv);
            _k_ss.WriteShort(score);
        }

        public override void Reset()
        {
            base.Reset();
            intensifys = 0;
            ack_intensify = 0;
            def_intensify = 0;
            score_lv = 0;
            score = 0;
        }
        public static m_vmap_intensify_toc Creator()
        {
            return new m_vmap_intensify_toc();
        }
    }

/*
** id: 27. 添加buff
*/

    public class m_vmap_add_buff_toc : m_vmap_toc
    {
        /// <summary>
        /// Created at construction and filled in place by read, so after construction the field is
        /// not null unless something assigns null to it.
        /// </summary>
        public p_object actor = new p_object();//获得者 
        /// <summary>
        /// Nested buff record; its read also consumes that record's effect list and caster.
        /// </summary>
        public p_buff buff = new p_buff();//buff 
        
        public m_vmap_add_buff_toc()
        {
            method = 27;
        }

        public override string get_name()
        {
            return "m_vmap_add_buff_toc";
        }

        /// <summary>
        /// Reads the recipient first, then the buff, delegating to each nested object's own read.
        /// p_buff.read appends to its effects list, so an instance must be Reset before it is read
        /// again or old effects remain.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            actor.read(_k_ss);
            buff.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            actor.write(_k_ss);
            buff.write(_k_ss);
        }

        /// <summary>
        /// Resets the nested objects in place rather than replacing them, so references other code
        /// holds to actor or buff stay valid.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            actor.Reset();
            buff.Reset();
        }
        public static m_vmap_add_buff_toc Creator()
        {
            return new m_vmap_add_buff_toc();
        }
    }

/*
** id: 28. 删除BUFF
*/

    public class m_vmap_del_buff_toc : m_vmap_toc
    {
        /// <summary>
        /// Declared before actor, but on the wire it comes after actor; the declaration order does
        /// not decide the layout.
        /// </summary>
        public ushort buff_id;//buff_id 
        public p_object actor = new p_object();//目标 
        /// <summary>
        /// Defaults to true, not the C# default of false, both here and in Reset.
        /// </summary>
        public bool normal = true;//True-正常超期  false-未超时 
        
        public m_vmap_del_buff_toc()
        {
            method = 28;
        }

        public override string get_name()
        {
            return "m_vmap_del_buff_toc";
        }

        /// <summary>
        /// Wire order is actor, buff_id, then one byte for normal.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            actor.read(_k_ss);
            buff_id = (ushort)_k_ss.ReadShort();
            // Only a byte equal to 1 decodes as true; 0, 2 or any other value decodes as false.
            normal = _k_ss.ReadByte() == 1;

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            actor.write(_k_ss);
            _k_ss.WriteShort(buff_id);
            // Encodes true as 1 and false as 0, the only two values this class ever writes.
            _k_ss.WriteByte((byte)(normal ? 1 : 0));
        }

        public override void Reset()
        {
            base.Reset();
            actor.Reset();
            buff_id = 0;
            // Restores the initializer value true so a reset instance matches a freshly
            // constructed one.
            normal = true;
        }
        public static m_vmap_del_buff_toc Creator()
        {
            return new m_vmap_del_buff_toc();
        }
    }

/*
** id: 29. 射击资源
*/

    public class m_vmap_res_toc : m_vmap_toc
    {
        /// <summary>
        /// Role entries as single bytes, so each value lies in 0 to 255.
        /// </summary>
        public List<byte> kills = new List<byte>();//击杀角色列表 
        /// <summary>
        /// Three lists share the element type p_object_pos and differ only in their position on the
        /// wire.
        /// </summary>
        public List<p_object_pos> objects = new List<p_object_pos>();//水晶禁飞塔列表 
        public List<p_object_pos> baddies = new List<p_object_pos>();//捣蛋鬼列表 
        public List<p_object_pos> tops = new List<p_object_pos>();//梯子列表 
        /// <summary>
        /// Role records, each in the p_vmap_role layout.
        /// </summary>
        public List<p_vmap_role> roles = new List<p_vmap_role>();//角色列表 
        public List<p_vmap_tower> towers = new List<p_vmap_tower>();//塔列表 
        
        public m_vmap_res_toc()
        {
            method = 29;
        }

        public override string get_name()
        {
            return "m_vmap_res_toc";
        }

        /// <summary>
        /// Reads six count-prefixed sections in fixed order: kills, objects, baddies, tops, roles,
        /// towers. Elements are appended to the existing lists without clearing them first, so
        /// reading into a used instance without Reset leaves old entries in front of the new ones.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The short count sets how many elements follow; a count of 3 here means three bytes
            // follow before the next section's count, and a count of 0 skips straight to that
            // count.
            int size1 = _k_ss.ReadShort();
            for (int i = 0; i < size1; ++i)
            {
                byte _v;
                 _v = _k_ss.ReadByte();
                kills.Add(_v);
            }
            int size2 = _k_ss.ReadShort();
            for (int i = 0; i < size2; ++i)
            {
                // A new object for each element is needed because the list stores references;
                // reusing one object would make every entry alias the last element read.
                p_object_pos _v = new p_object_pos();
                _v.read(_k_ss);
                objects.Add(_v);
            }
            int size3 = _k_ss.ReadShort();
            for (int i = 0; i < size3; ++i)
            {
                p_object_pos _v = new p_object_pos();
                _v.read(_k_ss);
                baddies.Add(_v);
            }
            int size4 = _k_ss.ReadShort();
            for (int i = 0; i < size4; ++i)
            {
                p_object_pos _v = new p_object_pos();
                _v.read(_k_ss);
                tops.Add(_v);
            }
            int size5 = _k_ss.ReadShort();
            for (int i = 0; i < size5; ++i)
            {
                p_vmap_role _v = new p_vmap_role();
                _v.read(_k_ss);
                roles.Add(_v);
            }
            int size6 = _k_ss.ReadShort();
            for (int i = 0; i < size6; ++i)
            {
                p_vmap_tower _v = new p_vmap_tower();
                _v.read(_k_ss);
                towers.Add(_v);
            }

        }

        /// <summary>
        /// Writes each list's Count as a short and then its elements, in the same six-section order
        /// read expects.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The count goes first so the reader knows where this section ends; for an empty list
            // only the count of 0 is written.
            _k_ss.WriteShort(kills.Count);
            for (int i = 0; i < kills.Count; ++i)
            {
                byte _v = kills[i];
                _k_ss.WriteByte(_v);
            }
            _k_ss.WriteShort(objects.Count);
            for (int i = 0; i < objects.Count; ++i)
            {
                p_object_pos _v = objects[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(baddies.Count);
            for (int i = 0; i < baddies.Count; ++i)
            {
                p_object_pos _v = baddies[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(tops.Count);
            for (int i = 0; i < tops.Count; ++i)
            {
                p_object_pos _v = tops[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(roles.Count);
            for (int i = 0; i < roles.Count; ++i)
            {
                p_vmap_role _v = roles[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(towers.Count);
            for (int i = 0; i < towers.Count; ++i)
            {
                p_vmap_tower _v = towers[i];
                _v.write(_k_ss);
            }
        }

        /// <summary>
        /// Clearing the lists is what lets the next read start from empty, since read only appends.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            kills.Clear();
            objects.Clear();
            baddies.Clear();
            tops.Clear();
            roles.Clear();
            towers.Clear();
        }
        public static m_vmap_res_toc Creator()
        {
            return new m_vmap_res_toc();
        }
    }

/*
** id: 30. 加速
*/

    public class m_vmap_speedup_tos : m_vmap_tos
    {
        /// <summary>
        /// The field comment gives false as start and true as cancel.
        /// </summary>
        public bool flag;//False开始加速  True取消加速 
        
        public m_vmap_speedup_tos()
        {
            method = 30;
        }

        public override string get_name()
        {
            return "m_vmap_speedup_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // As elsewhere, only a byte of 1 reads as true.
            flag = _k_ss.ReadByte() == 1;

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte((byte)(flag ? 1 : 0));
        }

        public override void Reset()
        {
            base.Reset();
            flag = false;
        }
        public static m_vmap_speedup_tos Creator()
        {
            return new m_vmap_speedup_tos();
        }
    }

/*
** id: 30. 加速
*/

    public class m_vmap_speedup_toc : m_vmap_toc
    {
        
        /// <summary>
        /// The reply for method 30 carries no fields of its own.
        /// </summary>
        public m_vmap_speedup_toc()
        {
            method = 30;
        }

        public override string get_name()
        {
            return "m_vmap_speedup_toc";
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
        public static m_vmap_speedup_toc Creator()
        {
            return new m_vmap_speedup_toc();
        }
    }

/*
** id: 31. 执行指令
*/

    public class m_vmap_cmd_tos : m_vmap_tos
    {
        /// <summary>
        /// Initialized to an empty string so a fresh or reset message holds "" rather than null
        /// when written.
        /// </summary>
        public string cmd = "";//指令 
        
        public m_vmap_cmd_tos()
        {
            method = 31;
        }

        public override string get_name()
        {
            return "m_vmap_cmd_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The string's length framing is handled inside ByteArray.ReadString and WriteString,
            // not here.
            cmd = _k_ss.ReadString();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(cmd);
        }

        public override void Reset()
        {
            base.Reset();
            cmd = "";
        }
        public static m_vmap_cmd_tos Creator()
        {
            return new m_vmap_cmd_tos();
        }
    }

/*
** id: 31. 执行指令
*/

    public class m_vmap_cmd_toc : m_vmap_toc
    {
        /// <summary>
        /// Same layout as the request for method 31: a single string after the base.
        /// </summary>
        public string cmd = "";//指令 
        
        public m_vmap_cmd_toc()
        {
            method = 31;
        }

        public override string get_name()
        {
            return "m_vmap_cmd_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            cmd = _k_ss.ReadString();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(cmd);
        }

        public override void Reset()
        {
            base.Reset();
            cmd = "";
        }
        public static m_vmap_cmd_toc Creator()
        {
            return new m_vmap_cmd_toc();
        }
    }

/*
** id: 32. 射击进度
*/

    public class m_vmap_progress_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 32 has no fields of its own.
        /// </summary>
        public m_vmap_progress_tos()
        {
            method = 32;
        }

        public override string get_name()
        {
            return "m_vmap_progress_tos";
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
        public static m_vmap_progress_tos Creator()
        {
            return new m_vmap_progress_tos();
        }
    }

/*
** id: 32. 射击进度
*/

    public class m_vmap_progress_toc : m_vmap_toc
    {
        /// <summary>
        /// Team totals are 4-byte ints reinterpreted as uint.
        /// </summary>
        public uint blue_kill;//蓝队击杀 
        public uint red_kill;//红队击杀 
        /// <summary>
        /// Per-player counts are single bytes, so each holds values 0 to 255.
        /// </summary>
        public byte kill;//玩家击杀 
        public byte killed;//玩家被击杀 
        
        public m_vmap_progress_toc()
        {
            method = 32;
        }

        public override string get_name()
        {
            return "m_vmap_progress_toc";
        }

        /// <summary>
        /// Order on the wire: blue_kill, red_kill, kill, killed.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            blue_kill = (uint)_k_ss.ReadInt();
            red_kill = (uint)_k_ss.ReadInt();
            kill = _k_ss.ReadByte();
            killed = _k_ss.ReadByte();

        }

        /// <summary>
        /// Casts the uint totals to int for writing; the bit pattern is kept, so read restores the
        /// same uint.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt((int)blue_kill);
            _k_ss.WriteInt((int)red_kill);
            _k_ss.WriteByte(kill);
            _k_ss.WriteByte(killed);
        }

        public override void Reset()
        {
            base.Reset();
            blue_kill = 0;
            red_kill = 0;
            kill = 0;
            killed = 0;
        }
        public static m_vmap_progress_toc Creator()
        {
            return new m_vmap_progress_toc();
        }
    }

/*
** id: 33. 射击个人积分
*/

    public class m_vmap_battle_score_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 33 has no fields of its own.
        /// </summary>
        public m_vmap_battle_score_tos()
        {
            method = 33;
        }

        public override string get_name()
        {
            return "m_vmap_battle_score_tos";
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
        public static m_vmap_battle_score_tos Creator()
        {
            return new m_vmap_battle_score_tos();
        }
    }

/*
** id: 33. 射击个人积分
*/

    public class m_vmap_battle_score_toc : m_vmap_toc
    {
        /// <summary>
        /// Winning side as one byte, read before the three lists.
        /// </summary>
        public byte win_camp;//赢的阵营 
        public List<p_vmap_battle_role> blues = new List<p_vmap_battle_role>();//蓝队 
        public List<p_vmap_battle_role> reds = new List<p_vmap_battle_role>();//红队
        /// <summary>
        /// Third list of the same element type; the three lists differ only by their position on
        /// the wire.
        /// </summary>
        public List<p_vmap_battle_role> roles = new List<p_vmap_battle_role>();//我的队伍 
        
        public m_vmap_battle_score_toc()
        {
            method = 33;
        }

        public override string get_name()
        {
            return "m_vmap_battle_score_toc";
        }

        /// <summary>
        /// Reads win_camp, then blues, reds and roles, each as a short count followed by that many
        /// p_vmap_battle_role records; like the other lists here they are appended to, not
        /// replaced.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            win_camp = _k_ss.ReadByte();
            int size1 = _k_ss.ReadShort();
            for (int i = 0; i < size1; ++i)
            {
                p_vmap_battle_role _v = new p_vmap_battle_role();
                _v.read(_k_ss);
                blues.Add(_v);
            }
            int size2 = _k_ss.ReadShort();
            for (int i = 0; i < size2; ++i)
            {
                p_vmap_battle_role _v = new p_vmap_battle_role();
                _v.read(_k_ss);
                reds.Add(_v);
            }
            int size3 = _k_ss.ReadShort();
            for (int i = 0; i < size3; ++i)
            {
                p_vmap_battle_role _v = new p_vmap_battle_role();
                _v.read(_k_ss);
                roles.Add(_v);
            }

        }

        /// <summary>
        /// Write order must match read: win_camp, then blues, reds and roles, each with its count
        /// first.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(win_camp);
            _k_ss.WriteShort(blues.Count);
            for (int i = 0; i < blues.Count; ++i)
            {
                p_vmap_battle_role _v = blues[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(reds.Count);
            for (int i = 0; i < reds.Count; ++i)
            {
                p_vmap_battle_role _v = reds[i];
                _v.write(_k_ss);
            }
            _k_ss.WriteShort(roles.Count);
            for (int i = 0; i < roles.Count; ++i)
            {
                p_vmap_battle_role _v = roles[i];
                _v.write(_k_ss);
            }
        }

        /// <summary>
        /// Clears all three lists and zeroes win_camp so the instance can be read again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            win_camp = 0;
            blues.Clear();
            reds.Clear();
            roles.Clear();
        }
        public static m_vmap_battle_score_toc Creator()
        {
            return new m_vmap_battle_score_toc();
        }
    }

/*
** id: 34. 继续
*/

    public class m_vmap_position_tos : m_vmap_tos
    {
        /// <summary>
        /// The request carries a p_object while the reply for method 34 carries a p_object_pos, so
        /// the two directions use different layouts for actor.
        /// </summary>
        public p_object actor = new p_object();//目标 
        
        public m_vmap_position_tos()
        {
            method = 34;
        }

        public override string get_name()
        {
            return "m_vmap_position_tos";
        }

        /// <summary>
        /// The whole payload after the base is one nested p_object.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            actor.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            actor.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
            actor.Reset();
        }
        public static m_vmap_position_tos Creator()
        {
            return new m_vmap_position_tos();
        }
    }

/*
** id: 34. 继续
*/

    public class m_vmap_position_toc : m_vmap_toc
    {
        /// <summary>
        /// Reply actor uses the p_object_pos layout, which differs from the p_object the request
        /// sends.
        /// </summary>
        public p_object_pos actor = new p_object_pos();//目标 
        
        public m_vmap_position_toc()
        {
            method = 34;
        }

        public override string get_name()
        {
            return "m_vmap_position_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            actor.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            actor.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
            actor.Reset();
        }
        public static m_vmap_position_toc Creator()
        {
            return new m_vmap_position_toc();
        }
    }

/*
** id: 35. 请求切换角色
*/

    public class m_vmap_switch_carrer_tos : m_vmap_tos
    {
        /// <summary>
        /// Single-byte value; the name is used as it stands in the wire field.
        /// </summary>
        public byte carrer;//职业 
        
        public m_vmap_switch_carrer_tos()
        {
            method = 35;
        }

        public override string get_name()
        {
            return "m_vmap_switch_carrer_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            carrer = _k_ss.ReadByte();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(carrer);
        }

        public override void Reset()
        {
            base.Reset();
            carrer = 0;
        }
        public static m_vmap_switch_carrer_tos Creator()
        {
            return new m_vmap_switch_carrer_tos();
        }
    }

/*
** id: 35. 请求切换角色
*/

    public class m_vmap_switch_carrer_toc : m_vmap_toc
    {
        
        /// <summary>
        /// The reply for method 35 has no fields of its own.
        /// </summary>
        public m_vmap_switch_carrer_toc()
        {
            method = 35;
        }

        public override string get_name()
        {
            return "m_vmap_switch_carrer_toc";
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
        public static m_vmap_switch_carrer_toc Creator()
        {
            return new m_vmap_switch_carrer_toc();
        }
    }

/*
** id: 36. 击杀/死亡信息
*/

    public class m_vmap_msg_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 36 has no fields of its own.
        /// </summary>
        public m_vmap_msg_tos()
        {
            method = 36;
        }

        public override string get_name()
        {
            return "m_vmap_msg_tos";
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
        public static m_vmap_msg_tos Creator()
        {
            return new m_vmap_msg_tos();
        }
    }

/*
** id: 36. 击杀/死亡信息
*/

    public class m_vmap_msg_toc : m_vmap_toc
    {
        public byte honor_type;//击杀类型 
        /// <summary>
        /// The field comment gives 0, 1 and 2 as the values; nothing here checks the range.
        /// </summary>
        public byte feedback_type;//0-无,1-水晶，2-禁飞塔 
        /// <summary>
        /// Both nested records use the same p_vmap_msg_object layout and are read one after the
        /// other.
        /// </summary>
        public p_vmap_msg_object kill = new p_vmap_msg_object();//我击杀 
        public p_vmap_msg_object dead = new p_vmap_msg_object();//我被击杀 
        
        public m_vmap_msg_toc()
        {
            method = 36;
        }

        public override string get_name()
        {
            return "m_vmap_msg_toc";
        }

        /// <summary>
        /// Order on the wire: honor_type, feedback_type, kill, then dead.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            honor_type = _k_ss.ReadByte();
            feedback_type = _k_ss.ReadByte();
            kill.read(_k_ss);
            dead.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(honor_type);
            _k_ss.WriteByte(feedback_type);
            kill.write(_k_ss);
            dead.write(_k_ss);
        }

        /// <summary>
        /// Nested records are reset in place, as in the other classes that hold embedded objects.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            honor_type = 0;
            feedback_type = 0;
            kill.Reset();
            dead.Reset();
        }
        public static m_vmap_msg_toc Creator()
        {
            return new m_vmap_msg_toc();
        }
    }

/*
** id: 37. 持球拾取击杀
*/

    public class m_vmap_ball_pickup_tos : m_vmap_tos
    {
        /// <summary>
        /// Role id, as a 4-byte int reinterpreted as uint.
        /// </summary>
        public uint id;//角色ID 
        
        public m_vmap_ball_pickup_tos()
        {
            method = 37;
        }

        public override string get_name()
        {
            return "m_vmap_ball_pickup_tos";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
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
        public static m_vmap_ball_pickup_tos Creator()
        {
            return new m_vmap_ball_pickup_tos();
        }
    }

/*
** id: 37. 持球拾取击杀
*/

    public class m_vmap_ball_pickup_toc : m_vmap_toc
    {
        /// <summary>
        /// Two ids carried one after the other; role_id comes first on the wire.
        /// </summary>
        public uint role_id;//持球角色ID 
        public uint id;//接球角色ID 
        
        public m_vmap_ball_pickup_toc()
        {
            method = 37;
        }

        public override string get_name()
        {
            return "m_vmap_ball_pickup_toc";
        }

        /// <summary>
        /// Reads role_id then id, and write keeps the same order.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            role_id = (uint)_k_ss.ReadInt();
            id = (uint)_k_ss.ReadInt();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt((int)role_id);
            _k_ss.WriteInt((int)id);
        }

        public override void Reset()
        {
            base.Reset();
            role_id = 0;
            id = 0;
        }
        public static m_vmap_ball_pickup_toc Creator()
        {
            return new m_vmap_ball_pickup_toc();
        }
    }

/*
** id: 38. 通知木偶被火球击中
*/

    public class m_vmap_ball_notify_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 38 has no fields of its own.
        /// </summary>
        public m_vmap_ball_notify_tos()
        {
            method = 38;
        }

        public override string get_name()
        {
            return "m_vmap_ball_notify_tos";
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
        public static m_vmap_ball_notify_tos Creator()
        {
            return new m_vmap_ball_notify_tos();
        }
    }

/*
** id: 38. 通知木偶被火球击中
*/

    public class m_vmap_ball_notify_toc : m_vmap_toc
    {
        /// <summary>
        /// One nested p_vmap_role, filled in place by read.
        /// </summary>
        public p_vmap_role target = new p_vmap_role();//执行者 
        
        public m_vmap_ball_notify_toc()
        {
            method = 38;
        }

        public override string get_name()
        {
            return "m_vmap_ball_notify_toc";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            target.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            target.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
            target.Reset();
        }
        public static m_vmap_ball_notify_toc Creator()
        {
            return new m_vmap_ball_notify_toc();
        }
    }

/*
** id: 39. 木偶响应
*/

    public class m_vmap_ball_result_tos : m_vmap_tos
    {
        /// <summary>
        /// One byte where only 1 means true, followed by the target id.
        /// </summary>
        public bool result;//是否点击 
        public uint target_id;//目标ID 
        
        public m_vmap_ball_result_tos()
        {
            method = 39;
        }

        public override string get_name()
        {
            return "m_vmap_ball_result_tos";
        }

        /// <summary>
        /// Reads the bool byte before the 4-byte target id; write keeps the same order.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            result = _k_ss.ReadByte() == 1;
            target_id = (uint)_k_ss.ReadInt();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte((byte)(result ? 1 : 0));
            _k_ss.WriteInt((int)target_id);
        }

        public override void Reset()
        {
            base.Reset();
            result = false;
            target_id = 0;
        }
        public static m_vmap_ball_result_tos Creator()
        {
            return new m_vmap_ball_result_tos();
        }
    }

/*
** id: 39. 木偶响应
*/

    public class m_vmap_ball_result_toc : m_vmap_toc
    {
        /// <summary>
        /// Same one-byte bool encoding as the request, followed by a nested p_vmap_role.
        /// </summary>
        public bool result;//响应结果 
        public p_vmap_role target = new p_vmap_role();//执行者 
        
        public m_vmap_ball_result_toc()
        {
            method = 39;
        }

        public override string get_name()
        {
            return "m_vmap_ball_result_toc";
        }

        /// <summary>
        /// result comes first, then the nested target record.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            result = _k_ss.ReadByte() == 1;
            target.read(_k_ss);

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte((byte)(result ? 1 : 0));
            target.write(_k_ss);
        }

        /// <summary>
        /// Clears result to false and resets target in place.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            result = false;
            target.Reset();
        }
        public static m_vmap_ball_result_toc Creator()
        {
            return new m_vmap_ball_result_toc();
        }
    }

/*
** id: 40. 通知木偶火球id消失
*/

    public class m_vmap_ball_cancel_tos : m_vmap_tos
    {
        
        /// <summary>
        /// The request for method 40 has no fields of its own.
        /// </summary>
        public m_vmap_ball_cancel_tos()
        {
            method = 40;
        }

        public override string get_name()
        {
            return "m_vmap_ball_cancel_tos";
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
        public static m_vmap_ball_cancel_tos Creator()
        {
            return new m_vmap_ball_cancel_tos();
        }
    }

/*
** id: 40. 通知木偶火球id消失
*/

    public class m_vmap_ball_cancel_toc : m_vmap_toc
    {
        
        /// <summary>
        /// The reply for method 40 has no fields of its own either; both directions are base-only.
        /// </summary>
        public m_vmap_ball_cancel_toc()
        {
            method = 40;
        }

        public override string get_name()
        {
            return "m_vmap_ball_cancel_toc";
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
        public static m_vmap_ball_cancel_toc Creator()
        {
            return new m_vmap_ball_cancel_toc();
        }
    }

/*
** id: 44. 宝箱
*/

    public class p_box : m_base
    {
        /// <summary>
        /// Derives from m_base directly, and the empty constructor sets no method number, so this
        /// record is meant to be embedded rather than sent on its own.
        /// </summary>
        public ushort id;//boxid 
        public ushort typeid;//box typeid 
        /// <summary>
        /// A 4-byte int reinterpreted as uint; the code does not say what unit it is in.
        /// </summary>
        public uint timeout;//超时时间 
        public byte state;//宝箱者类型 
        
        
        public p_box()
        {
        }

        public override string get_name()
        {
            return "p_box";
        }

        /// <summary>
        /// Order on the wire: id and typeid as shorts, timeout as an int, then state as a byte.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = (ushort)_k_ss.ReadShort();
            typeid = (ushort)_k_ss.ReadShort();
            timeout = (uint)_k_ss.ReadInt();
            state = _k_ss.ReadByte();

        }

        /// <summary>
        /// Mirrors read: two shorts, an int, then a byte.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(id);
            _k_ss.WriteShort(typeid);
            _k_ss.WriteInt((int)timeout);
            _k_ss.WriteByte(state);
        }

        public override void Reset()
        {
            base.Reset();
            id = 0;
            typeid = 0;
            timeout = 0;
            state = 0;
        }
        public static p_box Creator()
        {
            return new p_box();
        }
    }

/*
** id: 46. 影响属性
*/

    public class p_buff_effect : m_base
    {
        /// <summary>
        /// The three fields form one effect entry inside p_buff's effects list.
        /// </summary>
        public byte id;//影响属性类型 
        public byte args;//影响属性参数 
        public ushort val;//影响属性值 
        
        
        public p_buff_effect()
        {
        }

        public override string get_name()
        {
            return "p_buff_effect";
        }

        /// <summary>
        /// Order on the wire: id, args, then val as a short.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = _k_ss.ReadByte();
            args = _k_ss.ReadByte();
            val = (ushort)_k_ss.ReadShort();

        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(id);
            _k_ss.WriteByte(args);
            _k_ss.WriteShort(val);
        }

        public override void Reset()
        {
            base.Reset();
            id = 0;
            args = 0;
            val = 0;
        }
        public static p_buff_effect Creator()
        {
            return new p_buff_effect();
        }
    }

/*
** id: 45. buff信息
*/

    public class p_buff : m_base
    {
        /// <summary>
        /// Field comment calls this a unique id, but it is a 16-bit value and nothing here checks
        /// uniqueness.
        /// </summary>
        public ushort id;//buff唯一id 
        /// <summary>
        /// Two doubles follow the id on the wire: val first, then create_time.
        /// </summary>
        public double val;//效果值 
        public double create_time;//获得时间 
        /// <summary>
        /// Declared here, but written last, after effects and caster.
        /// </summary>
        public byte layer;//层数 
        
        
        /// <summary>
        /// Its count and entries sit between create_time and caster on the wire.
        /// </summary>
        public List<p_buff_effect> effects = new List<p_buff_effect>();//属性 
        /// <summary>
        /// Nested p_object read in place; the field comment repeats the recipient wording used on
        /// m_vmap_add_buff_toc.actor.
        /// </summary>
        public p_object caster = new p_object();//获得者 
        
        public p_buff()
        {
        }

        public override string get_name()
        {
            return "p_buff";
        }

        /// <summary>
        /// Order on the wire: id, val, create_time, the effect count and entries, caster, then
        /// layer. The effects list is appended to, so Reset must run before reading into a reused
        /// instance.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = (ushort)_k_ss.ReadShort();
            val = _k_ss.ReadDouble();
            create_time = _k_ss.ReadDouble();
            // An effect count of 2 means two p_buff_effect records follow, and caster starts
            // straight after them.
            int size1 = _k_ss.ReadShort();
            for (int i = 0; i < size1; ++i)
            {
                // A new effect object per entry keeps list elements from aliasing each other.
                p_buff_effect _v = new p_buff_effect();
                _v.read(_k_ss);
                effects.Add(_v);
            }
            caster.read(_k_ss);
            // layer is the final byte of the record; reading it earlier would misplace caster's
            // fields.
            layer = _k_ss.ReadByte();

        }

        /// <summary>
        /// Write order must match read exactly, with the effects count written just before its
        /// entries.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(id);
            _k_ss.WriteDouble(val);
            _k_ss.WriteDouble(create_time);
            _k_ss.WriteShort(effects.Count);
            for (int i = 0; i < effects.Count; ++i)
            {
                p_buff_effect _v = effects[i];
                _v.write(_k_ss);
            }
            caster.write(_k_ss);
            _k_ss.WriteByte(layer);
        }

        /// <summary>
        /// Clears effects and resets caster in place, along with zeroing the scalars.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            id = 0;
            val = 0;
            create_time = 0;
            effects.Clear();
            caster.Reset();
            layer = 0;
        }
        public static p_buff Creator()
        {
            return new p_buff();
        }
    }
    
/*
** id: 41. 职业
*/

    public class p_carrer : m_base
    {
        /// <summary>
        /// id and lv are single bytes, and xp is a 16-bit value read through a ushort cast.
        /// </summary>
        public byte id;//职业ID 
        public byte lv;//等级 
        public ushort xp;//经验 
        
        
        /// <summary>
        /// Nested skin record, written after xp and filled in place on read.
        /// </summary>
        public p_carrer_skin skin = new p_carrer_skin();//皮肤 
        
        public p_carrer()
        {
        }

        public override string get_name()
        {
            return "p_carrer";
        }

        /// <summary>
        /// Order on the wire: id, lv, xp, then the five shorts of the skin record.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = _k_ss.ReadByte();
            lv = _k_ss.ReadByte();
            xp = (ushort)_k_ss.ReadShort();
            skin.read(_k_ss);

        }

        /// <summary>
        /// Mirrors read, with the skin record written last.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(id);
            _k_ss.WriteByte(lv);
            _k_ss.WriteShort(xp);
            skin.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
            id = 0;
            lv = 0;
            xp = 0;
            skin.Reset();
        }
        public static p_carrer Creator()
        {
            return new p_carrer();
        }
    }
    
/*
** id: 42. 皮肤
*/

    public class p_carrer_skin : m_base
    {
        /// <summary>
        /// Five 16-bit slots, read and written in order lv1 to lv5; the level wording in the field
        /// comments is not checked by the code.
        /// </summary>
        public ushort lv1;//默认 
        public ushort lv2;//20级皮肤 
        public ushort lv3;//40级皮肤 
        public ushort lv4;//60级皮肤 
        public ushort lv5;//80级皮肤 
        
        
        
        public p_carrer_skin()
        {
        }

        public override string get_name()
        {
            return "p_carrer_skin";
        }

        /// <summary>
        /// Five consecutive shorts, each cast to ushort on read.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            lv1 = (ushort)_k_ss.ReadShort();
            lv2 = (ushort)_k_ss.ReadShort();
            lv3 = (ushort)_k_ss.ReadShort();
            lv4 = (ushort)_k_ss.ReadShort();
            lv5 = (ushort)_k_ss.ReadShort();

        }

        /// <summary>
        /// Same order as read, lv1 first.
        /// </summary>
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(lv1);
            _k_ss.WriteShort(lv2);
            _k_ss.WriteShort(lv3);
            _k_ss.WriteShort(lv4);
            _k_ss.WriteShort(lv5);
        }

        /// <summary>
        /// Zeroes all five slots, matching a fresh instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            lv1 = 0;
            lv2 = 0;
            lv3 = 0;
            lv4 = 0;
            lv5 = 0;
        }
        public static p_carrer_skin Creator()
        {
            return new p_carrer_skin();
        }
    }
}
