/*
 * Defines the move request and its reply, both under method 5. After the base fields, the request
 * serializes a time stamp, a manual flag, a p_tile_dir position, a float direction and a
 * length-prefixed list of p_tile steps, in that order; the reply carries only a position. read and
 * write must keep the same field order, or every later field is misread.
 */
using System.Net.Sockets;
using System.Collections.Generic;

namespace Game
{
	public class m_vmap_move_tos : m_vmap_tos
	{
		public p_tile_dir pos = new p_tile_dir();
		public double time;
		public bool is_manual;
		public List<p_tile> path = new List<p_tile>();
		public float dst_dir;
		public m_vmap_move_tos()
		{
			method = 5;
		}
		public override string get_name()
		{
			return "m_vmap_move_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			this.time = _k_ss.ReadDouble();
			this.is_manual = _k_ss.ReadByte() == 1;
			this.pos.read(_k_ss);
			this.dst_dir = _k_ss.ReadFloat();
			// read appends to path without clearing it, so a reused instance needs Reset first; a
			// count of 0 leaves the list untouched.
			int path_Count = _k_ss.ReadShort();
			for (int path_i = 0; path_i < path_Count; ++path_i) {
				p_tile _ele_ = new p_tile();
				_ele_.read(_k_ss);
				this.path.Add(_ele_);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteDouble((double)this.time);
			_k_ss.WriteByte((byte)(this.is_manual ? 1 : 0));
			this.pos.write(_k_ss);
			_k_ss.WriteFloat(this.dst_dir);
			int path_size = this.path.Count;
			// The step count goes out as a 16-bit prefix before the elements, matching the
			// ReadShort in read.
			_k_ss.WriteShort((ushort)path_size);
			for (int path_i = 0; path_i < path_size; ++path_i) {
				var _ele_ = this.path[path_i];
				_ele_.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			this.time = 0;
			this.is_manual = false;
			this.pos.Reset();
			this.dst_dir = 0;
			this.path.Clear();
		}
		public static m_vmap_move_tos Creator()
		{
			return new m_vmap_move_tos();
		}
	}

	public class m_vmap_move_toc : m_vmap_toc
	{
		public p_tile_dir pos = new p_tile_dir();
		public m_vmap_move_toc()
		{
			method = 5;
		}
		public override string get_name()
		{
			return "m_vmap_move_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			this.pos.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			this.pos.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			this.pos.Reset();
		}
		public static m_vmap_move_toc Creator()
		{
			return new m_vmap_move_toc();
		}
	}

}
