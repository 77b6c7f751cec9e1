/*
 * Defines paired tos and toc message classes for the system module. Each class sets a method
 * number from 8 to 15 in its constructor, and the tos and toc of the same method share that
 * number. Every class serializes against a ByteArray by first calling base.read or base.write and
 * then handling its own fields in a fixed order, so read and write must list the same fields in
 * the same order or the two sides fall out of step. Reset restores each field to its initializer
 * value so an instance can be refilled, and the static Creator builds a fresh instance.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	/// <summary>
	/// Has no fields of its own, so read, write and Reset only defer to the base; it differs from
	/// other system messages by its method number and name alone.
	/// </summary>
	public class m_system_quit_toc : m_system_toc
	{
		public m_system_quit_toc()
		{
			method = 8;
		}
		public override string get_name()
		{
			// The name is a string literal, not derived from the type, so renaming the class
			// leaves this value unchanged.
			return "m_system_quit_toc";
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
		/// <summary>
		/// Static and marked new, so each class exposes its own factory; it always builds a new
		/// instance and never hands out a reset one.
		/// </summary>
		public new static m_system_quit_toc Creator()
		{
			return new m_system_quit_toc();
		}
	}
	public class m_system_relogin_tos : m_system_tos
	{
		public uint role_id;
		public m_system_relogin_tos()
		{
			method = 9;
		}
		public override string get_name()
		{
			return "m_system_relogin_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The value travels as a signed int and is cast back; C#'s default unchecked casts
			// keep the bits, so a role_id of 3000000000 is written as -1294967296 and read back as
			// 3000000000.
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
		public new static m_system_relogin_tos Creator()
		{
			return new m_system_relogin_tos();
		}
	}
	public class m_system_relogin_toc : m_system_toc
	{
		/// <summary>
		/// Created with the message and filled in place by read; Reset calls role.Reset instead of
		/// replacing it, so code holding this p_role keeps seeing the same object.
		/// </summary>
		public p_role role = new p_role();
		public m_system_relogin_toc()
		{
			method = 9;
		}
		public override string get_name()
		{
			return "m_system_relogin_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The role follows the base fields directly with no length of its own, so its extent
			// is whatever p_role.read consumes.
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
			role.Reset();
		}
		public new static m_system_relogin_toc Creator()
		{
			return new m_system_relogin_toc();
		}
	}
	public class m_system_heartbeat_tos : m_system_tos
	{
		public uint id;
		/// <summary>
		/// time is read and written with the double routines and always follows id; swapping the
		/// two calls on one side only would misread both values.
		/// </summary>
		public double time;
		public m_system_heartbeat_tos()
		{
			method = 10;
		}
		public override string get_name()
		{
			return "m_system_heartbeat_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			time = _k_ss.ReadDouble();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteDouble(time);
		}
		public override void Reset()
		{
			base.Reset();
			id = 0;
			time = 0;
		}
		public new static m_system_heartbeat_tos Creator()
		{
			return new m_system_heartbeat_tos();
		}
	}
	public class m_system_heartbeat_toc : m_system_toc
	{
		public uint id;
		public double time;
		/// <summary>
		/// Same own fields and order as m_system_heartbeat_tos, and the same method number; only
		/// the base class and name differ.
		/// </summary>
		public m_system_heartbeat_toc()
		{
			method = 10;
		}
		public override string get_name()
		{
			return "m_system_heartbeat_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			time = _k_ss.ReadDouble();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteDouble(time);
		}
		public override void Reset()
		{
			base.Reset();
			id = 0;
			time = 0;
		}
		public new static m_system_heartbeat_toc Creator()
		{
			return new m_system_heartbeat_toc();
		}
	}
	public class m_system_parameter_tos : m_system_tos
	{
		public m_system_parameter_tos()
		{
			method = 11;
		}
		public override string get_name()
		{
			return "m_system_parameter_tos";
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
		public new static m_system_parameter_tos Creator()
		{
			return new m_system_parameter_tos();
		}
	}
	public class m_system_parameter_toc : m_system_toc
	{
		public uint platform_id;
		public string platform_name = "";
		public uint server_id;
		public string server_name = "";
		public bool is_debug;
		public bool is_merge;
		public uint opentime;
		/// <summary>
		/// Unlike the other flags, is_guide starts true and Reset sets it back to true, so an
		/// instance that has not been read reports true.
		/// </summary>
		public bool is_guide = true;
		public bool is_client_log;
		public m_system_parameter_toc()
		{
			method = 11;
		}
		public override string get_name()
		{
			return "m_system_parameter_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			platform_id = (uint)_k_ss.ReadInt();
			platform_name = _k_ss.ReadString();
			server_id = (uint)_k_ss.ReadInt();
			server_name = _k_ss.ReadString();
			// Each flag is one byte; only 1 reads as true, so a stray value such as 2 becomes
			// false, while write only ever emits 1 or 0.
			is_debug = _k_ss.ReadByte() == 1;
			is_merge = _k_ss.ReadByte() == 1;
			// opentime uses the same int-to-uint cast as the ids, so values above int.MaxValue
			// survive the round trip.
			opentime = (uint)_k_ss.ReadInt();
			is_guide = _k_ss.ReadByte() == 1;
			is_client_log = _k_ss.ReadByte() == 1;
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)platform_id);
			_k_ss.WriteString(platform_name);
			_k_ss.WriteInt((int)server_id);
			_k_ss.WriteString(server_name);
			_k_ss.WriteByte((byte)(is_debug ? 1 : 0));
			_k_ss.WriteByte((byte)(is_merge ? 1 : 0));
			_k_ss.WriteInt((int)opentime);
			_k_ss.WriteByte((byte)(is_guide ? 1 : 0));
			_k_ss.WriteByte((byte)(is_client_log ? 1 : 0));
		}
		public override void Reset()
		{
			base.Reset();
			platform_id = 0;
			platform_name = "";
			server_id = 0;
			server_name = "";
			is_debug = false;
			is_merge = false;
			opentime = 0;
			is_guide = true;
			is_client_log = false;
		}
		public new static m_system_parameter_toc Creator()
		{
			return new m_system_parameter_toc();
		}
	}
	public class m_system_report_error_tos : m_system_tos
	{
		/// <summary>
		/// Starts as the empty string and Reset puts it back, so the field is non-null from
		/// construction and after every Reset.
		/// </summary>
		public string error_msg = "";
		public m_system_report_error_tos()
		{
			method = 12;
		}
		public override string get_name()
		{
			return "m_system_report_error_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			error_msg = _k_ss.ReadString();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(error_msg);
		}
		public override void Reset()
		{
			base.Reset();
			error_msg = "";
		}
		public new static m_system_report_error_tos Creator()
		{
			return new m_system_report_error_tos();
		}
	}
	public class m_system_report_error_toc : m_system_toc
	{
		public m_system_report_error_toc()
		{
			method = 12;
		}
		public override string get_name()
		{
			return "m_system_report_error_toc";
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
		public new static m_system_report_error_toc Creator()
		{
			return new m_system_report_error_toc();
		}
	}
	public class m_system_complaints_tos : m_system_tos
	{
		/// <summary>
		/// type is a raw byte copied straight to and from the stream; the code gives its values no
		/// meaning.
		/// </summary>
		public byte type;
		public string title = "";
		public string content = "";
		public m_system_complaints_tos()
		{
			method = 13;
		}
		public override string get_name()
		{
			return "m_system_complaints_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// type is read before the two strings, and the strings follow in title, content order,
			// matching write.
			type = _k_ss.ReadByte();
			title = _k_ss.ReadString();
			content = _k_ss.ReadString();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(type);
			_k_ss.WriteString(title);
			_k_ss.WriteString(content);
		}
		public override void Reset()
		{
			base.Reset();
			type = 0;
			title = "";
			content = "";
		}
		public new static m_system_complaints_tos Creator()
		{
			return new m_system_complaints_tos();
		}
	}
	public class m_system_complaints_toc : m_system_toc
	{
		public m_system_complaints_toc()
		{
			method = 13;
		}
		public override string get_name()
		{
			return "m_system_complaints_toc";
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
		public new static m_system_complaints_toc Creator()
		{
			return new m_system_complaints_toc();
		}
	}
	public class m_system_link_step_tos : m_system_tos
	{
		/// <summary>
		/// Holds the decoded p_link_step entries; created once with the message and emptied by
		/// Reset, never replaced.
		/// </summary>
		public List<p_link_step> steps = new List<p_link_step>();
		public m_system_link_step_tos()
		{
			method = 14;
		}
		public override string get_name()
		{
			return "m_system_link_step_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The element count comes first; a count of zero or below leaves the loop body unrun
			// and steps untouched.
			int stepsCount = _k_ss.ReadShort();
			for(int stepsI = 0; stepsI < stepsCount; ++stepsI)
			{
				p_link_step _steps = new p_link_step();
				_steps.read(_k_ss);
				// read appends rather than overwriting, so Reset must run before an instance is
				// read again or the old entries stay ahead of the new ones.
				steps.Add(_steps);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// The count is written before the elements so read knows how many p_link_step.read
			// calls to make.
			_k_ss.WriteShort(steps.Count);
			for(int stepsI = 0; stepsI < steps.Count; ++stepsI)
			{
				p_link_step _steps = steps[stepsI];
				_steps.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			steps.Clear();
		}
		public new static m_system_link_step_tos Creator()
		{
			return new m_system_link_step_tos();
		}
	}
	public class m_system_link_step_toc : m_system_toc
	{
		public m_system_link_step_toc()
		{
			method = 14;
		}
		public override string get_name()
		{
			return "m_system_link_step_toc";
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
		public new static m_system_link_step_toc Creator()
		{
			return new m_system_link_step_toc();
		}
	}
	public class m_system_loss_tos : m_system_tos
	{
		public uint id;
		public m_system_loss_tos()
		{
			method = 15;
		}
		public override string get_name()
		{
			return "m_system_loss_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Same int-to-uint round trip as role_id: the bits are kept, so the full uint range is
			// carried.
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
		public new static m_system_loss_tos Creator()
		{
			return new m_system_loss_tos();
		}
	}
	public class m_system_loss_toc : m_system_toc
	{
		/// <summary>
		/// Like the other toc classes here without fields, it carries nothing beyond the base
		/// payload and method 15.
		/// </summary>
		public m_system_loss_toc()
		{
			method = 15;
		}
		public override string get_name()
		{
			return "m_system_loss_toc";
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
		public new static m_system_loss_toc Creator()
		{
			return new m_system_loss_toc();
		}
	}
}
