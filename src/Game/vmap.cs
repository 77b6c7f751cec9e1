/*
 * Holds the k_vmap constant table and the concrete box and buff messages. Each message class picks
 * its method number in its constructor, on top of the module its base sets: 23 for box and 5 for
 * buff. A request and its reply therefore share a module and method pair, where list is 1, set 2,
 * del 3, open 4 and unlock 5. Replies read the base error fields first and then their own payload,
 * and they write in the same order. p_box, p_buff and p_wilditem values are read and written
 * through their own methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Game
{
public class k_vmap {
  /// <summary>
  /// Slice width 10 and height 8 are ints, while KVMAP_CEIL_SIDE is the only double in the table,
  /// at 0.5.
  /// </summary>
  public const int KVMAP_SLICE_WIDTH = ((int)(10) );
  public const int KVMAP_SLICE_HEIGHT = ((int)(8) );
  public const double KVMAP_CEIL_SIDE = ((double)(0.5) );
  public const int KVMAP_GROUP_COMMON = ((int)(0) );
  public const int KVMAP_GROUP_CONFUSION = ((int)(1) );
  public const int KVMAP_GROUP_BATTLE = ((int)(2) );
  public const int KVMAP_GROUP_RACE = ((int)(3) );
  public const int KVMAP_GROUP_BLACK = ((int)(4) );
  /// <summary>
  /// Object kind codes run from 1 to 7 as unsigned ints, and none of them is 0.
  /// </summary>
  public const uint KSYSCONTROLLER = ((uint)(1) );
  public const uint KROLE = ((uint)(2) );
  public const uint KMONSTER = ((uint)(3) );
  public const uint KSTATIC = ((uint)(4) );
  public const uint KTOWER = ((uint)(5) );
  public const uint KTRAP = ((uint)(6) );
  public const uint KBALL = ((uint)(7) );
  /// <summary>
  /// Camp codes: 0, 1 and 2 for none, blue and red, and 255 for monsters, which is the largest
  /// value a byte holds.
  /// </summary>
  public const uint KCAMP_NONE = ((uint)(0) );
  public const uint KCAMP_BLUE = ((uint)(1) );
  public const uint KCAMP_RED = ((uint)(2) );
  public const uint KCAMP_MONSTER = ((uint)(255) );
  /// <summary>
  /// The object states from FIGHT on are distinct powers of two and can be OR-ed together, for
  /// example FIGHT | DEAD = 1 | 16 = 17. IDLE is 0, meaning no flag is set.
  /// </summary>
  public const int KOBJECT_STATE_IDLE = ((int)(0) );
  public const int KOBJECT_STATE_FIGHT = ((int)(1) );
  public const int KOBJECT_STATE_FLEE = ((int)(2) );
  public const int KOBJECT_STATE_RETURN = ((int)(4) );
  public const int KOBJECT_STATE_PATH = ((int)(8) );
  public const int KOBJECT_STATE_DEAD = ((int)(16) );
  public const int KOBJECT_STATE_DELETE = ((int)(32) );
  public const int KSTATIC_FUNC_XP = ((int)(1) );
  public const int KSTATIC_FUNC_INTENSIFY = ((int)(2) );
  public const int KSTATIC_FUNC_HP = ((int)(3) );
  public const int KSTATIC_FUNC_SHARE_XP = ((int)(4) );
  public const int KAPS_TIMER = ((int)(1) );
  public const int KAPS_HIT = ((int)(2) );
  public const int KAPS_ACKED = ((int)(3) );
  public const int KSPEEDUP_NORMAL = ((int)(0) );
  public const int KSPEEDUP_PART = ((int)(1) );
  public const int KSPEEDUP_FULL = ((int)(2) );
  public const int KMONSTER_GROUP_CLASSICS = ((int)(0) );
  public const int KMONSTER_GROUP_BOSS = ((int)(1) );
  public const int KMONSTER_GROUP_ADMIRED = ((int)(2) );
  public const int KMONSTER_GROUP_ELITE = ((int)(3) );
  public const int KMONSTER_GROUP_DRAGON = ((int)(4) );
  public const int KTOWER_GROUP_SPRING = ((int)(0) );
  public const int KTOWER_GROUP_DEFEND = ((int)(1) );
  /// <summary>
  /// Score kinds start at 1, while the stage change codes after them start at 0.
  /// </summary>
  public const int KVMAP_SCORE_RANK = ((int)(1) );
  public const int KVMAP_SCORE_TOWER = ((int)(2) );
  public const int KVMAP_SCORE_KILL = ((int)(3) );
  public const int KVMAP_SCORE_KILLED = ((int)(4) );
  public const uint KCHG_STAGE_WIN = ((uint)(0) );
  public const uint KCHG_STAGE_LOSE = ((uint)(1) );
  public const uint KCHG_STAGE_AFK = ((uint)(2) );
  public const uint KCHG_STAGE_ACTIVE = ((uint)(3) );
  public const uint KCHG_STAGE_AFK_LOSE = ((uint)(4) );
  public const uint KCHG_STAGE_LOSE_RANKING = ((uint)(5) );
  /// <summary>
  /// Message codes run from 1 to 9 without gaps.
  /// </summary>
  public const uint KVMAP_MSG_FB = ((uint)(1) );
  public const uint KVMAP_MSG_FINAL = ((uint)(2) );
  public const uint KVMAP_MSG_KILL = ((uint)(3) );
  public const uint KVMAP_MSG_MUL_KILL = ((uint)(4) );
  public const uint KVMAP_MSG_GOD = ((uint)(5) );
  public const uint KVMAP_MSG_MAX_KILL = ((uint)(6) );
  public const uint KVMAP_MSG_BOSS_DAMAGE = ((uint)(7) );
  public const uint KVMAP_MSG_TOWER_DAMAGE = ((uint)(8) );
  public const uint KVMAP_MSG_MVP = ((uint)(9) );
  public const byte KVMAP_TRACE_ALLIANCE = ((byte)(1) );
  public const byte KVMAP_TRACE_ENEMY = ((byte)(2) );
  /// <summary>
  /// Equals KVMAP_TRACE_ALLIANCE | KVMAP_TRACE_ENEMY, that is 1 | 2 = 3, so masking it with either
  /// of them gives a nonzero result.
  /// </summary>
  public const byte KVMAP_TRACE_ALLIANCE_ENEMY = ((byte)(3) );
}
/// <summary>
/// Box list request that carries only the header, with module 23 from m_box_tos and method 1.
/// </summary>
public class m_box_list_tos : m_box_tos {
  public m_box_list_tos() {
    method = 1;
  }
  public override string get_name() {
    return "m_box_list_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  /// <summary>
  /// Returns a new instance whose module and method come preset from the constructor chain.
  /// </summary>
  public static m_box_list_tos Creator() {
    return new m_box_list_tos();
  }
};
/// <summary>
/// Pairs with m_box_list_tos through the same module 23 and method 1.
/// </summary>
public class m_box_list_toc : m_box_toc {
  public List<p_box> boxs = new List<p_box>();
  public m_box_list_toc() {
    method = 1;
  }
  public override string get_name() {
    return "m_box_list_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    // After errno and strerrno from m_toc comes a short count and then that many p_box records. A
    // negative count reads none, and entries append to boxs, so Reset a reused instance first.
    short _Lboxslen = _k_ss.ReadShort();
    for (int i = 0; i < _Lboxslen; i++) {
      p_box x = new p_box();
      x.read(_k_ss);
      boxs.Add(x);
    }
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    // Writes the count before the records so that read knows how many p_box values follow.
    _k_ss.WriteShort(boxs.Count);
    for (int i = 0; i < boxs.Count; i++) {
      p_box x = boxs[i];
      x.write(_k_ss);
    }
  }
  public override void Reset() {
    base.Reset();
    boxs.Clear();
  }
  public static m_box_list_toc Creator() {
    return new m_box_list_toc();
  }
};
/// <summary>
/// Box set request that carries only the header, with method 2.
/// </summary>
public class m_box_set_tos : m_box_tos {
  public m_box_set_tos() {
    method = 2;
  }
  public override string get_name() {
    return "m_box_set_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_box_set_tos Creator() {
    return new m_box_set_tos();
  }
};
public class m_box_set_toc : m_box_toc {
  public p_box box = new p_box();
  public m_box_set_toc() {
    method = 2;
  }
  public override string get_name() {
    return "m_box_set_toc";
  }
  /// <summary>
  /// The payload is a single p_box, read in place into the field created at construction, after the
  /// error fields.
  /// </summary>
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    box.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    box.write(_k_ss);
  }
  /// <summary>
  /// Resets the same p_box instance rather than replacing it.
  /// </summary>
  public override void Reset() {
    base.Reset();
    box.Reset();
  }
  public static m_box_set_toc Creator() {
    return new m_box_set_toc();
  }
};
public class m_box_del_tos : m_box_tos {
  public m_box_del_tos() {
    method = 3;
  }
  public override string get_name() {
    return "m_box_del_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_box_del_tos Creator() {
    return new m_box_del_tos();
  }
};
/// <summary>
/// Box delete reply: the error fields, then the id as a short.
/// </summary>
public class m_box_del_toc : m_box_toc {
  public ushort id;
  public m_box_del_toc() {
    method = 3;
  }
  public override string get_name() {
    return "m_box_del_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    // The id is read as a short and cast, so a wire value of -2 gives 65534.
    id = (ushort)_k_ss.ReadShort();
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(id);
  }
  public override void Reset() {
    base.Reset();
    id = 0;
  }
  public static m_box_del_toc Creator() {
    return new m_box_del_toc();
  }
};
public class m_box_open_tos : m_box_tos {
  public ushort id;
  public byte coin_type;
  public m_box_open_tos() {
    method = 4;
  }
  public override string get_name() {
    return "m_box_open_tos";
  }
  /// <summary>
  /// Open request: after the header comes id as a short, then coin_type as one byte, and read and
  /// write keep that order.
  /// </summary>
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    id = (ushort)_k_ss.ReadShort();
    coin_type = _k_ss.ReadByte();
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(id);
    _k_ss.WriteByte(coin_type);
  }
  public override void Reset() {
    base.Reset();
    id = 0;
    coin_type = 0;
  }
  public static m_box_open_tos Creator() {
    return new m_box_open_tos();
  }
};
public class m_box_open_toc : m_box_toc {
  public ushort id;
  public List<p_wilditem> items = new List<p_wilditem>();
  public m_box_open_toc() {
    method = 4;
  }
  public override string get_name() {
    return "m_box_open_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    id = (ushort)_k_ss.ReadShort();
    // Reply layout: the error fields, then id, then a short count of p_wilditem records.
    short _Litemslen = _k_ss.ReadShort();
    for (int i = 0; i < _Litemslen; i++) {
      p_wilditem x = new p_wilditem();
      x.read(_k_ss);
      items.Add(x);
    }
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(id);
    _k_ss.WriteShort(items.Count);
    for (int i = 0; i < items.Count; i++) {
      p_wilditem x = items[i];
      x.write(_k_ss);
    }
  }
  /// <summary>
  /// Clears id and items, while module and method stay as the constructor set them.
  /// </summary>
  public override void Reset() {
    base.Reset();
    id = 0;
    items.Clear();
  }
  public static m_box_open_toc Creator() {
    return new m_box_open_toc();
  }
};
/// <summary>
/// Unlock request, method 5, carrying only an id after the header.
/// </summary>
public class m_box_unlock_tos : m_box_tos {
  public ushort id;
  public m_box_unlock_tos() {
    method = 5;
  }
  public override string get_name() {
    return "m_box_unlock_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    id = (ushort)_k_ss.ReadShort();
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(id);
  }
  public override void Reset() {
    base.Reset();
    id = 0;
  }
  public static m_box_unlock_tos Creator() {
    return new m_box_unlock_tos();
  }
};
/// <summary>
/// The unlock reply adds nothing to the m_box_toc error fields.
/// </summary>
public class m_box_unlock_toc : m_box_toc {
  public m_box_unlock_toc() {
    method = 5;
  }
  public override string get_name() {
    return "m_box_unlock_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_box_unlock_toc Creator() {
    return new m_box_unlock_toc();
  }
};
/// <summary>
/// Buff list request; its module 5 comes from m_buff_tos, which derives from m_hdr directly rather
/// than from m_tos.
/// </summary>
public class m_buff_list_tos : m_buff_tos {
  public m_buff_list_tos() {
    method = 1;
  }
  public override string get_name() {
    return "m_buff_list_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_buff_list_tos Creator() {
    return new m_buff_list_tos();
  }
};
public class m_buff_list_toc : m_buff_toc {
  public List<p_buff> buffs = new List<p_buff>();
  public m_buff_list_toc() {
    method = 1;
  }
  public override string get_name() {
    return "m_buff_list_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    // Same counted layout as the box list, reading p_buff records after the errno and strerrno of
    // m_buff_toc.
    short _Lbuffslen = _k_ss.ReadShort();
    for (int i = 0; i < _Lbuffslen; i++) {
      p_buff x = new p_buff();
      x.read(_k_ss);
      buffs.Add(x);
    }
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(buffs.Count);
    for (int i = 0; i < buffs.Count; i++) {
      p_buff x = buffs[i];
      x.write(_k_ss);
    }
  }
  public override void Reset() {
    base.Reset();
    buffs.Clear();
  }
  public static m_buff_list_toc Creator() {
    return new m_buff_list_toc();
  }
};
public class m_buff_set_tos : m_buff_tos {
  public m_buff_set_tos() {
    method = 2;
  }
  public override string get_name() {
    return "m_buff_set_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_buff_set_tos Creator() {
    return new m_buff_set_tos();
  }
};
public class m_buff_set_toc : m_buff_toc {
  /// <summary>
  /// The payload is one p_buff, read and reset in place.
  /// </summary>
  public p_buff buff = new p_buff();
  public m_buff_set_toc() {
    method = 2;
  }
  public override string get_name() {
    return "m_buff_set_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    buff.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    buff.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
    buff.Reset();
  }
  public static m_buff_set_toc Creator() {
    return new m_buff_set_toc();
  }
};
/// <summary>
/// Buff delete request, method 3. Unlike the box delete, the id travels in the request rather than
/// in the reply.
/// </summary>
public class m_buff_del_tos : m_buff_tos {
  public ushort id;
  public m_buff_del_tos() {
    method = 3;
  }
  public override string get_name() {
    return "m_buff_del_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    id = (ushort)_k_ss.ReadShort();
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(id);
  }
  /// <summary>
  /// Zeroes id only, and the header fields set by constructors stay.
  /// </summary>
  public override void Reset() {
    base.Reset();
    id = 0;
  }
  public static m_buff_del_tos Creator() {
    return new m_buff_del_tos();
  }
};
}
