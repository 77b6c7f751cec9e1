/*
 * Defines the vmap message family: m_vmap_tos and m_vmap_toc set module 3, and the preload, enter
 * and leave classes derive from them with method numbers 1, 2 and 3. Each read and write calls the
 * base first and then its own fields in a fixed order. The enter toc is the one class here with
 * collections: after id, uid, begs and ends come six lists, each encoded as a count followed by
 * that many elements, in the order roles, monsters, statics, towers, traps, balls.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	/// <summary>
	/// Adds no fields; the vmap tos classes take module 3 from this constructor.
	/// </summary>
	public class m_vmap_tos : m_tos
	{
		public m_vmap_tos()
		{
			module = 3;
		}
		public override string get_name()
		{
			return "m_vmap_tos";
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
		public new static m_vmap_tos Creator()
		{
			return new m_vmap_tos();
		}
	}
	/// <summary>
	/// Mirror of m_vmap_tos for the toc side, also module 3.
	/// </summary>
	public class m_vmap_toc : m_toc
	{
		public m_vmap_toc()
		{
			module = 3;
		}
		public override string get_name()
		{
			return "m_vmap_toc";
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
		public new static m_vmap_toc Creator()
		{
			return new m_vmap_toc();
		}
	}
	public class m_vmap_preload_tos : m_vmap_tos
	{
		public ushort id;
		public m_vmap_preload_tos()
		{
			method = 1;
		}
		public override string get_name()
		{
			return "m_vmap_preload_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The cast to ushort keeps the low 16 bits of what ReadShort returns, so the id range
			// is 0 to 65535.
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
		public new static m_vmap_preload_tos Creator()
		{
			return new m_vmap_preload_tos();
		}
	}
	public class m_vmap_preload_toc : m_vmap_toc
	{
		/// <summary>
		/// Same single ushort id as the preload request, under the same method 1.
		/// </summary>
		public ushort id;
		public m_vmap_preload_toc()
		{
			method = 1;
		}
		public override string get_name()
		{
			return "m_vmap_preload_toc";
		}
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
		public new static m_vmap_preload_toc Creator()
		{
			return new m_vmap_preload_toc();
		}
	}
	public class m_vmap_enter_tos : m_vmap_tos
	{
		public ushort id;
		public m_vmap_enter_tos()
		{
			// The enter request carries the same single ushort id as preload, under method 2.
			method = 2;
		}
		public override string get_name()
		{
			return "m_vmap_enter_tos";
		}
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
		public new static m_vmap_enter_tos Creator()
		{
			return new m_vmap_enter_tos();
		}
	}
	public class m_vmap_enter_toc : m_vmap_toc
	{
		public ushort id;
		/// <summary>
		/// uid is a second ushort, read right after id with the same cast and written with the same
		/// short routine.
		/// </summary>
		public ushort uid;
		public uint begs;
		public uint ends;
		/// <summary>
		/// The six lists are created with the message and only cleared, never replaced, so
		/// references to them stay valid across Reset.
		/// </summary>
		public List<p_vmap_role> roles = new List<p_vmap_role>();
		public List<p_vmap_monster> monsters = new List<p_vmap_monster>();
		public List<p_vmap_static> statics = new List<p_vmap_static>();
		public List<p_vmap_tower> towers = new List<p_vmap_tower>();
		public List<p_vmap_trap> traps = new List<p_vmap_trap>();
		public List<p_vmap_ball> balls = new List<p_vmap_ball>();
		public m_vmap_enter_toc()
		{
			method = 2;
		}
		public override string get_name()
		{
			return "m_vmap_enter_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (ushort)_k_ss.ReadShort();
			uid = (ushort)_k_ss.ReadShort();
			// begs and ends round-trip through int casts that keep the bits, so the full uint
			// range survives.
			begs = (uint)_k_ss.ReadInt();
			ends = (uint)_k_ss.ReadInt();
			// Each list starts with its count; zero or a negative count skips that loop, leaving
			// the list as it was.
			int rolesCount = _k_ss.ReadShort();
			for(int rolesI = 0; rolesI < rolesCount; ++rolesI)
			{
				p_vmap_role _roles = new p_vmap_role();
				_roles.read(_k_ss);
				// Elements are appended, not replaced, for this and the five lists below, so Reset
				// must run before an instance is read again.
				roles.Add(_roles);
			}
			int monstersCount = _k_ss.ReadShort();
			for(int monstersI = 0; monstersI < monstersCount; ++monstersI)
			{
				p_vmap_monster _monsters = new p_vmap_monster();
				_monsters.read(_k_ss);
				monsters.Add(_monsters);
			}
			int staticsCount = _k_ss.ReadShort();
			for(int staticsI = 0; staticsI < staticsCount; ++staticsI)
			{
				p_vmap_static _statics = new p_vmap_static();
				_statics.read(_k_ss);
				statics.Add(_statics);
			}
			int towersCount = _k_ss.ReadShort();
			for(int towersI = 0; towersI < towersCount; ++towersI)
			{
				p_vmap_tower _towers = new p_vmap_tower();
				_towers.read(_k_ss);
				towers.Add(_towers);
			}
			int trapsCount = _k_ss.ReadShort();
			for(int trapsI = 0; trapsI < trapsCount; ++trapsI)
			{
				p_vmap_trap _traps = new p_vmap_trap();
				_traps.read(_k_ss);
				traps.Add(_traps);
			}
			int ballsCount = _k_ss.ReadShort();
			for(int ballsI = 0; ballsI < ballsCount; ++ballsI)
			{
				p_vmap_ball _balls = new p_vmap_ball();
				_balls.read(_k_ss);
				balls.Add(_balls);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(id);
			_k_ss.WriteShort(uid);
			_k_ss.WriteInt((int)begs);
			_k_ss.WriteInt((int)ends);
			// The six lists go out in the same order read expects them, each count written just
			// before its elements; reordering any block would shift every later one.
			_k_ss.WriteShort(roles.Count);
			for(int rolesI = 0; rolesI < roles.Count; ++rolesI)
			{
				p_vmap_role _roles = roles[rolesI];
				_roles.write(_k_ss);
			}
			_k_ss.WriteShort(monsters.Count);
			for(int monstersI = 0; monstersI < monsters.Count; ++monstersI)
			{
				p_vmap_monster _monsters = monsters[monstersI];
				_monsters.write(_k_ss);
			}
			_k_ss.WriteShort(statics.Count);
			for(int staticsI = 0; staticsI < statics.Count; ++staticsI)
			{
				p_vmap_static _statics = statics[staticsI];
				_statics.write(_k_ss);
			}
			_k_ss.WriteShort(towers.Count);
			for(int towersI = 0; towersI < towers.Count; ++towersI)
			{
				p_vmap_tower _towers = towers[towersI];
				_towers.write(_k_ss);
			}
			_k_ss.WriteShort(traps.Count);
			for(int trapsI = 0; trapsI < traps.Count; ++trapsI)
			{
				p_vmap_trap _traps = traps[trapsI];
				_traps.write(_k_ss);
			}
			_k_ss.WriteShort(balls.Count);
			for(int ballsI = 0; ballsI < balls.Count; ++ballsI)
			{
				p_vmap_ball _balls = balls[ballsI];
				_balls.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			id = 0;
			uid = 0;
			begs = 0;
			ends = 0;
			// Clearing all six lists is what makes reuse work, since read only ever appends.
			roles.Clear();
			monsters.Clear();
			statics.Clear();
			towers.Clear();
			traps.Clear();
			balls.Clear();
		}
		public new static m_vmap_enter_toc Creator()
		{
			return new m_vmap_enter_toc();
		}
	}
	public class m_vmap_leave_tos : m_vmap_tos
	{
		/// <summary>
		/// type is a raw byte written and read unchanged; the code assigns its values no meaning.
		/// </summary>
		public byte type;
		public m_vmap_leave_tos()
		{
			method = 3;
		}
		public override string get_name()
		{
			return "m_vmap_leave_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			type = _k_ss.ReadByte();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(type);
		}
		public override void Reset()
		{
			base.Reset();
			type = 0;
		}
		public new static m_vmap_leave_tos Creator()
		{
			return new m_vmap_leave_tos();
		}
	}
	/// <summary>
	/// No own fields; only method 3 and the name set it apart.
	/// </summary>
	public class m_vmap_leave_toc : m_vmap_toc
	{
		public m_vmap_leave_toc()
		{
			method = 3;
		}
		public override string get_name()
		{
			return "m_vmap_leave_toc";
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
		public new static m_vmap_leave_toc Creator()
		{
			return new m_vmap_leave_toc();
		}
	}
}
