/*
 * Defines a rank request with no fields of its own and a reply under method 20. The reply
 * serializes a 16-bit count, a single p_rank_row in selfs and then a length-prefixed list of
 * p_rank_row in rows. count is a separate field and is not derived from rows.Count.
 */
using System.Net.Sockets;
using System.Collections.Generic;

namespace Game
{
	public class m_vmap_rank_tos : m_vmap_tos
	{
		public m_vmap_rank_tos()
		{
			method = 20;
		}
		public override string get_name()
		{
			return "m_vmap_rank_tos";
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
		public static m_vmap_rank_tos Creator()
		{
			return new m_vmap_rank_tos();
		}
	}

	public class m_vmap_rank_toc : m_vmap_toc
	{
		public ushort count;
		public p_rank_row selfs = new p_rank_row();
		public List<p_rank_row> rows = new List<p_rank_row>();
		public m_vmap_rank_toc()
		{
			method = 20;
		}
		public override string get_name()
		{
			return "m_vmap_rank_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
            // The signed short from ReadShort is cast to ushort, so a wire value of -1 becomes
            // 65535.
            this.count = (ushort)_k_ss.ReadShort();
			this.selfs.read(_k_ss);
			// Rows are appended after any existing ones, so Reset must run before the instance is
			// reused.
			int rows_Count = _k_ss.ReadShort();
			for (int rows_i = 0; rows_i < rows_Count; ++rows_i) {
				p_rank_row _ele_ = new p_rank_row();
				_ele_.read(_k_ss);
				this.rows.Add(_ele_);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort((ushort)this.count);
			this.selfs.write(_k_ss);
			int rows_size = this.rows.Count;
			_k_ss.WriteShort((ushort)rows_size);
			for (int rows_i = 0; rows_i < rows_size; ++rows_i) {
				var _ele_ = this.rows[rows_i];
				_ele_.write(_k_ss);
			}
		}
		public override void Reset()
		{
			base.Reset();
			this.count = 0;
			this.selfs.Reset();
			this.rows.Clear();
		}
		public static m_vmap_rank_toc Creator()
		{
			return new m_vmap_rank_toc();
		}
	}

}
