/*
 * Defines a trace request with no fields beyond the base and a reply under method 22 that maps
 * byte keys to p_object_pos values. The map goes on the wire as a 16-bit count followed by key
 * byte and value pairs. read rebuilds the dictionary, and write walks it by index.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
	public class m_vmap_trace_tos : m_vmap_tos
	{
		public m_vmap_trace_tos()
		{
			method = 22;
		}
		public override string get_name()
		{
			return "m_vmap_trace_tos";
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
		public static m_vmap_trace_tos Creator()
		{
			return new m_vmap_trace_tos();
		}
	}

	public class m_vmap_trace_toc : m_vmap_toc
	{
		public Dictionary<byte, p_object_pos> poses = new Dictionary<byte, p_object_pos>();
		public m_vmap_trace_toc()
		{
			method = 22;
		}
		public override string get_name()
		{
			return "m_vmap_trace_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int poses_Count = _k_ss.ReadShort();
			for (int poses_i = 0; poses_i < poses_Count; ++poses_i) {
                byte _key_ = _k_ss.ReadByte();
				p_object_pos _value_ = new p_object_pos();
				_value_.read(_k_ss);
				// The indexer overwrites on a repeated key, so two entries with key 3 leave one
				// entry, the later one, and Count can fall below the wire count.
				this.poses[_key_] = _value_;
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int poses_size = this.poses.Count;
			_k_ss.WriteShort((ushort)poses_size);
			for (int poses_i = 0; poses_i < poses_size; ++poses_i) {
                var de = this.poses.ElementAt(poses_i);
                byte _key_ = de.Key;
				_k_ss.WriteByte(_key_);
				p_object_pos _value_ = de.Value;
				_value_.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			this.poses.Clear();
		}
		public static m_vmap_trace_toc Creator()
		{
			return new m_vmap_trace_toc();
		}
	}

}
