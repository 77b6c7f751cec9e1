/*
 * Holds the serializable records for map elements, tiles, map objects, roles and battle results,
 * each read from and written to a ByteArray. Every class runs its base class's read, write or
 * Reset first, so inherited fields always come before its own fields in the stream. After that it
 * handles its own fields in a fixed order, and read and write must keep that order identical or
 * the decoded fields will shift. Lists and dictionaries go on the wire as a short count followed
 * by their entries. Reset puts each field back to its default, and nested records are reset in
 * place rather than replaced.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{

/// <summary>
/// After the base fields the stream holds, in order: a byte type, an int id, an int ref_id, floats
/// tx, tz and dir, a short lazy and a byte camp.
/// </summary>
public class p_map_elem: m_base
{
    public sbyte type;
    public int id;
    public uint ref_id;
    public float tx;
    public float tz;
    public float dir;
    public ushort lazy;
    public byte camp;


	public p_map_elem() {}

	public override string get_name() { return "p_map_elem"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		// The byte is reinterpreted as signed, so 200 reads as -56. write casts it back to byte,
		// which restores 200.
		type = (sbyte)_k_ss.ReadByte();
		id = _k_ss.ReadInt();
		// The int is reinterpreted as unsigned in the default unchecked context, so -1 on the wire
		// becomes 4294967295 here. write casts it back to int, so the bits round-trip.
		ref_id = (System.UInt32)_k_ss.ReadInt();
		tx = _k_ss.ReadFloat();
		tz = _k_ss.ReadFloat();
		dir = _k_ss.ReadFloat();
		lazy = (System.UInt16)_k_ss.ReadShort();
		camp = _k_ss.ReadByte();
    }

    /// <summary>
    /// The fields go out in exactly the order read takes them in, so adding or moving a field means
    /// changing both methods the same way.
    /// </summary>
    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteByte((byte)type);
		_k_ss.WriteInt(id);
		_k_ss.WriteInt((int)ref_id);
		_k_ss.WriteFloat(tx);
		_k_ss.WriteFloat(tz);
		_k_ss.WriteFloat(dir);
		_k_ss.WriteShort((int)lazy);
		_k_ss.WriteByte(camp);
    }

	/// <summary>
	/// Returns every field to its default so the instance can be filled again by read.
	/// </summary>
	public override void Reset() {
		base.Reset();
		type = 0;
		id = 0;
		ref_id = 0;
		tx = 0;
		tz = 0;
		dir = 0;
		lazy = 0;
		camp = 0;
	}

    /// <summary>
    /// Static factory that returns a fresh, default instance.
    /// </summary>
    public static p_map_elem Creator() {
        return new p_map_elem();
    }
}

public class p_map_area : m_base
{
    public sbyte id;
    /// <summary>
    /// Created with the object, so the list is never null and Reset only has to clear it.
    /// </summary>
    public List<p_tile> poses = new List<p_tile>();


	public p_map_area() {}

	public override string get_name() { return "p_map_area"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		id = (sbyte)_k_ss.ReadByte();
		// The number of tiles comes first as a short, followed by that many tile records.
		int size_poses = _k_ss.ReadShort();
		// read only appends to poses, so an instance being reused for reading needs Reset first if
		// it should hold just the decoded tiles.
		for (int i = 0; i < size_poses; ++i) {
			p_tile _k_poses = new p_tile();
			_k_poses.read(_k_ss);
			poses.Add(_k_poses);
		}
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteByte((byte)id);
		// The count goes out as a short, so the list length must fit that field for read to get
		// the same number of tiles back.
		_k_ss.WriteShort(poses.Count);
		for (int _k_i = 0; _k_i < poses.Count; ++_k_i) {
			p_tile _k_poses = poses[_k_i];
			_k_poses.write(_k_ss);
		}
    }

	public override void Reset() {
		base.Reset();
		id = 0;
		poses.Clear();
	}

    public static p_map_area Creator() {
        return new p_map_area();
    }
}

public class p_tile : m_base
{
    public float tx;
    public float tz;


	public p_tile() {}

	public override string get_name() { return "p_tile"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		tx = _k_ss.ReadFloat();
		tz = _k_ss.ReadFloat();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteFloat(tx);
		_k_ss.WriteFloat(tz);
    }

	public override void Reset() {
		base.Reset();
		tx = 0;
		tz = 0;
	}

    public static p_tile Creator() {
        return new p_tile();
    }
}

/// <summary>
/// Adds dir after the inherited tx and tz, so the layout is tx, tz, dir.
/// </summary>
public class p_tile_dir : p_tile
{
    public float dir;


	public p_tile_dir() {}

	public override string get_name() { return "p_tile_dir"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		dir = _k_ss.ReadFloat();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteFloat(dir);
    }

	public override void Reset() {
		base.Reset();
		dir = 0;
	}

    public static p_tile_dir Creator() {
        return new p_tile_dir();
    }
}

/// <summary>
/// Extends p_tile_dir, so after the base fields the stream holds tx, tz, dir and then the unsigned
/// id read as an int.
/// </summary>
public class p_map_pos : p_tile_dir
{
    public uint id;


	public p_map_pos() {}

	public override string get_name() { return "p_map_pos"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		id = (System.UInt32)_k_ss.ReadInt();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteInt((int)id);
    }

	public override void Reset() {
		base.Reset();
		id = 0;
	}

    public static p_map_pos Creator() {
        return new p_map_pos();
    }
}

public class p_object_pos: p_object
{
    public ushort typeid;
    /// <summary>
    /// Created once with the object, so pos is never null. Reset clears this same instance instead
    /// of replacing it.
    /// </summary>
    public p_tile_dir pos = new p_tile_dir();


	public p_object_pos() {}

	public override string get_name() { return "p_object_pos"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		typeid = (System.UInt16)_k_ss.ReadShort();
		// The nested position is decoded straight after typeid, inside this record's bytes, with
		// no length prefix.
		pos.read(_k_ss);
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteShort((int)typeid);
		pos.write(_k_ss);
    }

	public override void Reset() {
		base.Reset();
		typeid = 0;
		pos.Reset();
	}

    public static p_object_pos Creator() {
        return new p_object_pos();
    }
}

/// <summary>
/// After the inherited fields come the name string, the career byte, the nested skin record, then a
/// run of bytes, shorts and ints ending with ack_cnt.
/// </summary>
public class p_vmap_role: p_vmap_human
{
    public string name = "";
    public byte carrer;
    public p_carrer_skin skin = new p_carrer_skin();
    public byte vip_lv;
    public byte sex;
    public ushort xp;
    public byte ack_intensify;
    public byte def_intensify;
    public byte intensifys;
    public ushort score;
    public byte score_lv;
    public byte speedup;
    public byte carrer_image;
    public uint relive_time;
    public uint alliance;
    public byte top_image;
    public byte ack_cnt;


	public p_vmap_role() {}

	public override string get_name() { return "p_vmap_role"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		name = _k_ss.ReadString();
		carrer = _k_ss.ReadByte();
		skin.read(_k_ss);
		vip_lv = _k_ss.ReadByte();
		sex = _k_ss.ReadByte();
		xp = (System.UInt16)_k_ss.ReadShort();
		ack_intensify = _k_ss.ReadByte();
		def_intensify = _k_ss.ReadByte();
		intensifys = _k_ss.ReadByte();
		score = (System.UInt16)_k_ss.ReadShort();
		score_lv = _k_ss.ReadByte();
		speedup = _k_ss.ReadByte();
		carrer_image = _k_ss.ReadByte();
		relive_time = (System.UInt32)_k_ss.ReadInt();
		alliance = (System.UInt32)_k_ss.ReadInt();
		top_image = _k_ss.ReadByte();
		ack_cnt = _k_ss.ReadByte();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteString(name);
		// The (byte) casts on fields that are already byte change nothing; only the casts on sbyte
		// and unsigned fields reinterpret bits.
		_k_ss.WriteByte((byte)carrer);
		skin.write(_k_ss);
		_k_ss.WriteByte((byte)vip_lv);
		_k_ss.WriteByte((byte)sex);
		_k_ss.WriteShort((int)xp);
		_k_ss.WriteByte((byte)ack_intensify);
		_k_ss.WriteByte((byte)def_intensify);
		_k_ss.WriteByte((byte)intensifys);
		_k_ss.WriteShort((int)score);
		_k_ss.WriteByte((byte)score_lv);
		_k_ss.WriteByte((byte)speedup);
		_k_ss.WriteByte((byte)carrer_image);
		// A relive_time above int.MaxValue becomes a negative int when written, and read's cast
		// back to uint restores the original value.
		_k_ss.WriteInt((int)relive_time);
		_k_ss.WriteInt((int)alliance);
		_k_ss.WriteByte((byte)top_image);
		_k_ss.WriteByte((byte)ack_cnt);
    }

	public override void Reset() {
		base.Reset();
		name = "";
		carrer = 0;
		skin.Reset();
		vip_lv = 0;
		sex = 0;
		xp = 0;
		ack_intensify = 0;
		def_intensify = 0;
		intensifys = 0;
		score = 0;
		score_lv = 0;
		speedup = 0;
		carrer_image = 0;
		relive_time = 0;
		alliance = 0;
		top_image = 0;
		ack_cnt = 0;
	}

    public static p_vmap_role Creator() {
        return new p_vmap_role();
    }
}

/// <summary>
/// Adds a single short typeid after the inherited fields. p_vmap_tower has the same layout, while
/// p_vmap_static adds the same field to a different base class.
/// </summary>
public class p_vmap_monster: p_vmap_human
{
    public ushort typeid;


	public p_vmap_monster() {}

	public override string get_name() { return "p_vmap_monster"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		typeid = (System.UInt16)_k_ss.ReadShort();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteShort((int)typeid);
    }

	public override void Reset() {
		base.Reset();
		typeid = 0;
	}

    public static p_vmap_monster Creator() {
        return new p_vmap_monster();
    }
}

public class p_vmap_tower: p_vmap_human
{
    public ushort typeid;


	public p_vmap_tower() {}

	public override string get_name() { return "p_vmap_tower"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		typeid = (System.UInt16)_k_ss.ReadShort();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteShort((int)typeid);
    }

	public override void Reset() {
		base.Reset();
		typeid = 0;
	}

    public static p_vmap_tower Creator() {
        return new p_vmap_tower();
    }
}

/// <summary>
/// Same typeid extension as the monster and tower records, but built on p_vmap_object rather than
/// p_vmap_human.
/// </summary>
public class p_vmap_static: p_vmap_object
{
    public ushort typeid;


	public p_vmap_static() {}

	public override string get_name() { return "p_vmap_static"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		typeid = (System.UInt16)_k_ss.ReadShort();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteShort((int)typeid);
    }

	public override void Reset() {
		base.Reset();
		typeid = 0;
	}

    public static p_vmap_static Creator() {
        return new p_vmap_static();
    }
}

public class p_vmap_trap: p_vmap_human
{
    public ushort typeid;
    /// <summary>
    /// Nested record decoded after typeid. It is created with the object and reset in place, so it
    /// is never null.
    /// </summary>
    public p_object host = new p_object();


	public p_vmap_trap() {}

	public override string get_name() { return "p_vmap_trap"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		typeid = (System.UInt16)_k_ss.ReadShort();
		host.read(_k_ss);
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteShort((int)typeid);
		host.write(_k_ss);
    }

	public override void Reset() {
		base.Reset();
		typeid = 0;
		host.Reset();
	}

    public static p_vmap_trap Creator() {
        return new p_vmap_trap();
    }
}

/// <summary>
/// After the inherited fields the stream holds the unsigned host_id as an int, then the host_name
/// string.
/// </summary>
public class p_vmap_ball: p_vmap_object
{
    public uint host_id;
    public string host_name = "";


	public p_vmap_ball() {}

	public override string get_name() { return "p_vmap_ball"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		host_id = (System.UInt32)_k_ss.ReadInt();
		host_name = _k_ss.ReadString();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteInt((int)host_id);
		_k_ss.WriteString(host_name);
    }

	public override void Reset() {
		base.Reset();
		host_id = 0;
		host_name = "";
	}

    public static p_vmap_ball Creator() {
        return new p_vmap_ball();
    }
}

/// <summary>
/// A standalone record, not built on an object type. It holds identity, appearance, kill counts, a
/// double score, a byte-to-byte kill_score map and reward totals, in the order read gives.
/// </summary>
public class p_vmap_battle_role : m_base
{
    public uint id;
    public byte ranking;
    public string name = "";
    public string head_url = "";
    public byte carrer;
    public p_carrer_skin skin = new p_carrer_skin();
    public byte sex;
    public byte lv;
    public byte vip_lv;
    public ushort border;
    public byte kill;
    public byte killed;
    public double score;
    /// <summary>
    /// Starts empty and is filled by read. Reset clears it in place.
    /// </summary>
    public Dictionary<byte, byte> kill_score = new Dictionary<byte, byte>();
    public uint silver;
    public uint xp;
    public uint bonus_silver;
    public uint bonus_xp;
    public ushort guild_ln;
    public ushort guild_money;
    public byte chg_stage_reason;
    public ushort box;
    public byte top_image;


	public p_vmap_battle_role() {}

	public override string get_name() { return "p_vmap_battle_role"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		id = (System.UInt32)_k_ss.ReadInt();
		ranking = _k_ss.ReadByte();
		name = _k_ss.ReadString();
		head_url = _k_ss.ReadString();
		carrer = _k_ss.ReadByte();
		skin.read(_k_ss);
		sex = _k_ss.ReadByte();
		lv = _k_ss.ReadByte();
		vip_lv = _k_ss.ReadByte();
		border = (System.UInt16)_k_ss.ReadShort();
		kill = _k_ss.ReadByte();
		killed = _k_ss.ReadByte();
		// The only double in these records, so it takes a different reader and writer from the int
		// fields around it.
		score = _k_ss.ReadDouble();
		// The number of entries is a short, followed by that many key byte and value byte pairs.
		int size_kill_score = _k_ss.ReadShort();
		for (int _k_i=0;_k_i<size_kill_score;++_k_i){
			byte _k_kill_score = _k_ss.ReadByte();
			byte _k_kill_score0 = _k_ss.ReadByte();
			// Uses the indexer instead of Add, so a repeated key in the stream overwrites the
			// earlier one. For example, pairs (3,1) then (3,5) leave one entry, 3 mapped to 5.
			kill_score[_k_kill_score] = _k_kill_score0;
		}
		silver = (System.UInt32)_k_ss.ReadInt();
		xp = (System.UInt32)_k_ss.ReadInt();
		bonus_silver = (System.UInt32)_k_ss.ReadInt();
		bonus_xp = (System.UInt32)_k_ss.ReadInt();
		guild_ln = (System.UInt16)_k_ss.ReadShort();
		guild_money = (System.UInt16)_k_ss.ReadShort();
		chg_stage_reason = _k_ss.ReadByte();
		box = (System.UInt16)_k_ss.ReadShort();
		top_image = _k_ss.ReadByte();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteInt((int)id);
		_k_ss.WriteByte((byte)ranking);
		_k_ss.WriteString(name);
		_k_ss.WriteString(head_url);
		_k_ss.WriteByte((byte)carrer);
		skin.write(_k_ss);
		_k_ss.WriteByte((byte)sex);
		_k_ss.WriteByte((byte)lv);
		_k_ss.WriteByte((byte)vip_lv);
		_k_ss.WriteShort((int)border);
		_k_ss.WriteByte((byte)kill);
		_k_ss.WriteByte((byte)killed);
		_k_ss.WriteDouble(score);
		// The count goes out as a short, and the same number of pairs follow.
		_k_ss.WriteShort(kill_score.Count);
		for (int _k_i=0;_k_i<kill_score.Count; ++_k_i) {
			// Each pair is taken from the dictionary's own enumeration order. read rebuilds the
			// map through the indexer, so the entries round-trip even if the order does not.
			KeyValuePair<byte, byte> pair = kill_score.ElementAt(_k_i);
			var _k_kill_score = pair.Key;
			_k_ss.WriteByte(_k_kill_score);
			var _k_kill_score0 = pair.Value;
			_k_ss.WriteByte(_k_kill_score0);
		}
		_k_ss.WriteInt((int)silver);
		_k_ss.WriteInt((int)xp);
		_k_ss.WriteInt((int)bonus_silver);
		_k_ss.WriteInt((int)bonus_xp);
		_k_ss.WriteShort((int)guild_ln);
		_k_ss.WriteShort((int)guild_money);
		_k_ss.WriteByte((byte)chg_stage_reason);
		_k_ss.WriteShort((int)box);
		_k_ss.WriteByte((byte)top_image);
    }

	public override void Reset() {
		base.Reset();
		id = 0;
		ranking = 0;
		name = "";
		head_url = "";
		carrer = 0;
		skin.Reset();
		sex = 0;
		lv = 0;
		vip_lv = 0;
		border = 0;
		kill = 0;
		killed = 0;
		score = 0;
		// Clears in place. Any other holder of this dictionary reference sees it empty as well.
		kill_score.Clear();
		silver = 0;
		xp = 0;
		bonus_silver = 0;
		bonus_xp = 0;
		guild_ln = 0;
		guild_money = 0;
		chg_stage_reason = 0;
		box = 0;
		top_image = 0;
	}

    public static p_vmap_battle_role Creator() {
        return new p_vmap_battle_role();
    }
}

/// <summary>
/// Adds a name string, a career byte and a camp byte, in that order, after the inherited p_object
/// fields.
/// </summary>
public class p_vmap_msg_object: p_object
{
    public string name = "";
    public byte carrer;
    public byte camp;


	public p_vmap_msg_object() {}

	public override string get_name() { return "p_vmap_msg_object"; }
    
    public override void read(ByteArray _k_ss) {
		base.read(_k_ss);
		name = _k_ss.ReadString();
		carrer = _k_ss.ReadByte();
		camp = _k_ss.ReadByte();
    }

    public override void write(ByteArray _k_ss) {
		base.write(_k_ss);
		_k_ss.WriteString(name);
		_k_ss.WriteByte((byte)carrer);
		_k_ss.WriteByte((byte)camp);
    }

	public override void Reset() {
		base.Reset();
		name = "";
		carrer = 0;
		camp = 0;
	}

    public static p_vmap_msg_object Creator() {
        return new p_vmap_msg_object();
    }
}


}
