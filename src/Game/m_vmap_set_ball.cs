/*
 * Defines a set-ball request with no fields of its own and a reply, both using method 15. The
 * reply wraps one p_vmap_ball, serialized right after the base m_vmap_toc fields. Reset clears the
 * ball in place so read can reuse the instance.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_set_ball_tos : m_vmap_tos
	{
		public m_vmap_set_ball_tos()
		{
			method = 15;
		}
		public override string get_name()
		{
			return "m_vmap_set_ball_tos";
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
		public static m_vmap_set_ball_tos Creator()
		{
			return new m_vmap_set_ball_tos();
		}
	}

	public class m_vmap_set_ball_toc : m_vmap_toc
	{
		public p_vmap_ball actor = new p_vmap_ball();
		public m_vmap_set_ball_toc()
		{
			method = 15;
		}
		public override string get_name()
		{
			return "m_vmap_set_ball_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The existing actor object is filled, not replaced.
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
		public static m_vmap_set_ball_toc Creator()
		{
			return new m_vmap_set_ball_toc();
		}
	}

}
