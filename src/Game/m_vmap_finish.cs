/*
 * Defines a request and a reply that both use method 4 and carry no fields of their own. Their
 * read, write and Reset only delegate to the m_vmap_tos or m_vmap_toc base, so the serialized form
 * is just the base fields.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_finish_tos : m_vmap_tos
	{
		public m_vmap_finish_tos()
		{
			method = 4;
		}
		public override string get_name()
		{
			return "m_vmap_finish_tos";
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
		public static m_vmap_finish_tos Creator()
		{
			return new m_vmap_finish_tos();
		}
	}

	public class m_vmap_finish_toc : m_vmap_toc
	{
		public m_vmap_finish_toc()
		{
			method = 4;
		}
		public override string get_name()
		{
			return "m_vmap_finish_toc";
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
		public static m_vmap_finish_toc Creator()
		{
			return new m_vmap_finish_toc();
		}
	}

}
