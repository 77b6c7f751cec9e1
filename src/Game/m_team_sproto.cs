/*
 * Defines the team message family: m_team_tos and m_team_toc set module 16, and each concrete
 * class derives from one of them and sets a method number from 1 to 10, shared by the tos and toc
 * of the same method. Construction runs base-first, so module is set before the leaf sets method.
 * read and write likewise call the base first, then the class's own fields in a fixed order; lists
 * go out as a count then their elements, and nested objects are serialized inline by their own
 * read and write. Reset clears lists and resets nested objects in place for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	/// <summary>
	/// Adds no fields; every team tos class inherits module 16 from this constructor, so changing
	/// it here moves all of them.
	/// </summary>
	public class m_team_tos : m_tos
	{
		public m_team_tos()
		{
			module = 16;
		}
		public override string get_name()
		{
			return "m_team_tos";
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
		public new static m_team_tos Creator()
		{
			return new m_team_tos();
		}
	}
	/// <summary>
	/// The toc counterpart: module 16 again and no fields, so team toc bodies hold only the base
	/// payload plus each leaf's fields.
	/// </summary>
	public class m_team_toc : m_toc
	{
		public m_team_toc()
		{
			module = 16;
		}
		public override string get_name()
		{
			return "m_team_toc";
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
		public new static m_team_toc Creator()
		{
			return new m_team_toc();
		}
	}
	/// <summary>
	/// Carries nothing beyond the inherited base payload; the method number 1 alone marks it.
	/// </summary>
	public class m_team_list_tos : m_team_tos
	{
		public m_team_list_tos()
		{
			method = 1;
		}
		public override string get_name()
		{
			return "m_team_list_tos";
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
		public new static m_team_list_tos Creator()
		{
			return new m_team_list_tos();
		}
	}
	public class m_team_list_toc : m_team_toc
	{
		/// <summary>
		/// Filled by read with one p_team_simple per encoded entry and emptied by Reset; the list
		/// object itself is never replaced.
		/// </summary>
		public List<p_team_simple> teams = new List<p_team_simple>();
		public m_team_list_toc()
		{
			method = 1;
		}
		public override string get_name()
		{
			return "m_team_list_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The count is read first; zero or a negative value skips the loop and leaves teams as
			// it was.
			int teamsCount = _k_ss.ReadShort();
			for(int teamsI = 0; teamsI < teamsCount; ++teamsI)
			{
				p_team_simple _teams = new p_team_simple();
				_teams.read(_k_ss);
				// Entries are appended to whatever teams already holds, so an instance must be
				// Reset before it is read a second time.
				teams.Add(_teams);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// Writes teams.Count ahead of the elements; read relies on that count to know how many
			// p_team_simple records follow.
			_k_ss.WriteShort(teams.Count);
			for(int teamsI = 0; teamsI < teams.Count; ++teamsI)
			{
				p_team_simple _teams = teams[teamsI];
				_teams.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			teams.Clear();
		}
		public new static m_team_list_toc Creator()
		{
			return new m_team_list_toc();
		}
	}
	public class m_team_info_tos : m_team_tos
	{
		public m_team_info_tos()
		{
			method = 2;
		}
		public override string get_name()
		{
			return "m_team_info_tos";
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
		public new static m_team_info_tos Creator()
		{
			return new m_team_info_tos();
		}
	}
	public class m_team_info_toc : m_team_toc
	{
		/// <summary>
		/// Created once and filled in place; Reset delegates to team.Reset, so the same p_team
		/// object survives reuse.
		/// </summary>
		public p_team team = new p_team();
		public m_team_info_toc()
		{
			method = 2;
		}
		public override string get_name()
		{
			return "m_team_info_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The team is the whole own payload, decoded directly after the base fields with no
			// length or count in front.
			team.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			team.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			team.Reset();
		}
		public new static m_team_info_toc Creator()
		{
			return new m_team_info_toc();
		}
	}
	public class m_team_create_tos : m_team_tos
	{
		/// <summary>
		/// map_id is a byte, so only values 0 to 255 fit; the same width is used in the invite
		/// messages.
		/// </summary>
		public byte map_id;
		public m_team_create_tos()
		{
			method = 3;
		}
		public override string get_name()
		{
			return "m_team_create_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			map_id = _k_ss.ReadByte();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(map_id);
		}
		public override void Reset()
		{
			base.Reset();
			map_id = 0;
		}
		public new static m_team_create_tos Creator()
		{
			return new m_team_create_tos();
		}
	}
	public class m_team_create_toc : m_team_toc
	{
		public m_team_create_toc()
		{
			method = 3;
		}
		public override string get_name()
		{
			return "m_team_create_toc";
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
		public new static m_team_create_toc Creator()
		{
			return new m_team_create_toc();
		}
	}
	/// <summary>
	/// Neither break class adds fields; the pair differs from the others only by method 4 and its
	/// name.
	/// </summary>
	public class m_team_break_tos : m_team_tos
	{
		public m_team_break_tos()
		{
			method = 4;
		}
		public override string get_name()
		{
			return "m_team_break_tos";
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
		public new static m_team_break_tos Creator()
		{
			return new m_team_break_tos();
		}
	}
	public class m_team_break_toc : m_team_toc
	{
		public m_team_break_toc()
		{
			method = 4;
		}
		public override string get_name()
		{
			return "m_team_break_toc";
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
		public new static m_team_break_toc Creator()
		{
			return new m_team_break_toc();
		}
	}
	public class m_team_add_tos : m_team_tos
	{
		public m_team_add_tos()
		{
			method = 5;
		}
		public override string get_name()
		{
			return "m_team_add_tos";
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
		public new static m_team_add_tos Creator()
		{
			return new m_team_add_tos();
		}
	}
	public class m_team_add_toc : m_team_toc
	{
		/// <summary>
		/// The nested p_team_mb is read and written inline after the base fields and reset in place
		/// rather than replaced.
		/// </summary>
		public p_team_mb mb = new p_team_mb();
		public m_team_add_toc()
		{
			method = 5;
		}
		public override string get_name()
		{
			return "m_team_add_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			mb.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			mb.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			mb.Reset();
		}
		public new static m_team_add_toc Creator()
		{
			return new m_team_add_toc();
		}
	}
	/// <summary>
	/// Sends no fields; the matching m_team_del_toc with the same method 6 carries id and request.
	/// </summary>
	public class m_team_del_tos : m_team_tos
	{
		public m_team_del_tos()
		{
			method = 6;
		}
		public override string get_name()
		{
			return "m_team_del_tos";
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
		public new static m_team_del_tos Creator()
		{
			return new m_team_del_tos();
		}
	}
	public class m_team_del_toc : m_team_toc
	{
		/// <summary>
		/// id travels as a signed int and is cast back to uint; unchecked casts keep the bits, so
		/// ids above int.MaxValue round-trip intact.
		/// </summary>
		public uint id;
		public bool request;
		public m_team_del_toc()
		{
			method = 6;
		}
		public override string get_name()
		{
			return "m_team_del_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			// request is one byte after id; only 1 reads as true, any other value as false, and
			// write emits only 1 or 0.
			request = _k_ss.ReadByte() == 1;
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte((byte)(request ? 1 : 0));
		}
		public override void Reset()
		{
			base.Reset();
			id = 0;
			request = false;
		}
		public new static m_team_del_toc Creator()
		{
			return new m_team_del_toc();
		}
	}
	public class m_team_kick_tos : m_team_tos
	{
		public uint id;
		public m_team_kick_tos()
		{
			method = 7;
		}
		public override string get_name()
		{
			return "m_team_kick_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Same int-to-uint round trip as the other ids in this file.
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
		public new static m_team_kick_tos Creator()
		{
			return new m_team_kick_tos();
		}
	}
	public class m_team_kick_toc : m_team_toc
	{
		public m_team_kick_toc()
		{
			method = 7;
		}
		public override string get_name()
		{
			return "m_team_kick_toc";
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
		public new static m_team_kick_toc Creator()
		{
			return new m_team_kick_toc();
		}
	}
	public class m_team_invite_tos : m_team_tos
	{
		public uint id;
		public byte map_id;
		public m_team_invite_tos()
		{
			method = 8;
		}
		public override string get_name()
		{
			return "m_team_invite_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			map_id = _k_ss.ReadByte();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// id is written before map_id, the order read takes them in; the two must change
			// together.
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte(map_id);
		}
		public override void Reset()
		{
			base.Reset();
			id = 0;
			map_id = 0;
		}
		public new static m_team_invite_tos Creator()
		{
			return new m_team_invite_tos();
		}
	}
	public class m_team_invite_toc : m_team_toc
	{
		/// <summary>
		/// name is non-null after construction and after Reset, both of which set it to the empty
		/// string.
		/// </summary>
		public string name = "";
		public byte reason;
		public m_team_invite_toc()
		{
			method = 8;
		}
		public override string get_name()
		{
			return "m_team_invite_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			name = _k_ss.ReadString();
			// reason is a raw byte read after the string; the code attaches no meaning to its
			// values.
			reason = _k_ss.ReadByte();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(name);
			_k_ss.WriteByte(reason);
		}
		public override void Reset()
		{
			base.Reset();
			name = "";
			reason = 0;
		}
		public new static m_team_invite_toc Creator()
		{
			return new m_team_invite_toc();
		}
	}
	/// <summary>
	/// No fields of its own; method 9 is shared with m_team_invite_notify_toc, which carries
	/// team_id, map_id and invite.
	/// </summary>
	public class m_team_invite_notify_tos : m_team_tos
	{
		public m_team_invite_notify_tos()
		{
			method = 9;
		}
		public override string get_name()
		{
			return "m_team_invite_notify_tos";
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
		public new static m_team_invite_notify_tos Creator()
		{
			return new m_team_invite_notify_tos();
		}
	}
	public class m_team_invite_notify_toc : m_team_toc
	{
		public uint team_id;
		public byte map_id;
		/// <summary>
		/// invite is serialized last, after team_id and map_id, and is reset in place, keeping the
		/// same p_role_base object across reuse.
		/// </summary>
		public p_role_base invite = new p_role_base();
		public m_team_invite_notify_toc()
		{
			method = 9;
		}
		public override string get_name()
		{
			return "m_team_invite_notify_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			team_id = (uint)_k_ss.ReadInt();
			map_id = _k_ss.ReadByte();
			// The nested invite has no length in front, so its extent is whatever p_role_base.read
			// consumes; team_id and map_id must precede it.
			invite.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)team_id);
			_k_ss.WriteByte(map_id);
			invite.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			team_id = 0;
			map_id = 0;
			invite.Reset();
		}
		public new static m_team_invite_notify_toc Creator()
		{
			return new m_team_invite_notify_toc();
		}
	}
	public class m_team_invite_rsp_tos : m_team_tos
	{
		public uint team_id;
		public byte map_id;
		public uint invite_id;
		public byte reason;
		public m_team_invite_rsp_tos()
		{
			method = 10;
		}
		public override string get_name()
		{
			return "m_team_invite_rsp_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Four fields in the fixed order int, byte, int, byte; write must match this sequence
			// exactly.
			team_id = (uint)_k_ss.ReadInt();
			map_id = _k_ss.ReadByte();
			invite_id = (uint)_k_ss.ReadInt();
			reason = _k_ss.ReadByte();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)team_id);
			_k_ss.WriteByte(map_id);
			// invite_id is cast to int for writing; an id above int.MaxValue goes out negative and
			// read casts it back.
			_k_ss.WriteInt((int)invite_id);
			_k_ss.WriteByte(reason);
		}
		public override void Reset()
		{
			base.Reset();
			team_id = 0;
			map_id = 0;
			invite_id = 0;
			reason = 0;
		}
		public new static m_team_invite_rsp_tos Creator()
		{
			return new m_team_invite_rsp_tos();
		}
	}
	/// <summary>
	/// Has no own fields; decoding it only runs the base read.
	/// </summary>
	public class m_team_invite_rsp_toc : m_team_toc
	{
		public m_team_invite_rsp_toc()
		{
			method = 10;
		}
		public override string get_name()
		{
			return "m_team_invite_rsp_toc";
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
		public new static m_team_invite_rsp_toc Creator()
		{
			return new m_team_invite_rsp_toc();
		}
	}
}
