/*
 * Defines two replies that both carry a p_vmap_static: one under method 11 with only that object,
 * and one under method 12 that adds a p_tile named src after it. Each read, write and Reset calls
 * the base m_vmap_toc first, so the static data always follows the base fields.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_set_static_toc : m_vmap_toc
	{
		public p_vmap_static actor = new p_vmap_static();
		public m_vmap_set_static_toc()
		{
			method = 11;
		}
		public override string get_name()
		{
			return "m_vmap_set_static_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			this.actor.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			this.actor.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			this.actor.Reset();
		}
		public static m_vmap_set_static_toc Creator()
		{
			return new m_vmap_set_static_toc();
		}
	}

	public class m_vmap_set_static_src_toc : m_vmap_toc
	{
		public p_vmap_static actor = new p_vmap_static();
		public p_tile src = new p_tile();
		public m_vmap_set_static_src_toc()
		{
			method = 12;
		}
		public override string get_name()
		{
			return "m_vmap_set_static_src_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			this.actor.read(_k_ss);
			// src comes after actor on the wire, and write keeps the same order so the two stay in
			// step.
			this.src.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			this.actor.write(_k_ss);
			this.src.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
			this.actor.Reset();
			this.src.Reset();
		}
		public static m_vmap_set_static_src_toc Creator()
		{
			return new m_vmap_set_static_src_toc();
		}
	}

}
