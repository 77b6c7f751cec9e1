/*
 * Defines a relive request with no fields of its own and a reply, both under method 18. The
 * reply's only payload is a p_tile_dir position written after the base m_vmap_toc fields. Its
 * read, write and Reset each call the base first and then handle pos.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_relive_tos : m_vmap_tos
	{
		public m_vmap_relive_tos()
		{
			method = 18;
		}
		public override string get_name()
		{
			return "m_vmap_relive_tos";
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
		public static m_vmap_relive_tos Creator()
		{
			return new m_vmap_relive_tos();
		}
	}

	public class m_vmap_relive_toc : m_vmap_toc
	{
		public p_tile_dir pos = new p_tile_dir();
		public m_vmap_relive_toc()
		{
			method = 18;
		}
		public override string get_name()
		{
			return "m_vmap_relive_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// pos is filled in place rather than replaced.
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
		public static m_vmap_relive_toc Creator()
		{
			return new m_vmap_relive_toc();
		}
	}

}
