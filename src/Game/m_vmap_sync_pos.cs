/*
 * Defines a position-sync request and reply under method 7 with the same payload: one p_tile_dir
 * written after the base fields. The two differ only in base class and in the name get_name
 * returns, so their bodies mirror each other.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_sync_pos_tos : m_vmap_tos
	{
		public p_tile_dir pos = new p_tile_dir();
		public m_vmap_sync_pos_tos()
		{
			method = 7;
		}
		public override string get_name()
		{
			return "m_vmap_sync_pos_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The existing pos object is filled in place by its own read.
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
		public static m_vmap_sync_pos_tos Creator()
		{
			return new m_vmap_sync_pos_tos();
		}
	}

	public class m_vmap_sync_pos_toc : m_vmap_toc
	{
		public p_tile_dir pos = new p_tile_dir();
		public m_vmap_sync_pos_toc()
		{
			method = 7;
		}
		public override string get_name()
		{
			return "m_vmap_sync_pos_toc";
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
		public static m_vmap_sync_pos_toc Creator()
		{
			return new m_vmap_sync_pos_toc();
		}
	}

}
