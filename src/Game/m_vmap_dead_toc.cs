/*
 * Carries a death message for the map: two p_object values, a 32-bit relive_time and an is_relive
 * flag, serialized after the base m_vmap_toc fields. read and write keep the same field order, and
 * Reset restores the defaults.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_dead_toc : m_vmap_toc
	{
		public p_object actor = new p_object();
		public p_object ack_actor = new p_object();
		public uint relive_time;
		public bool is_relive;
		public m_vmap_dead_toc()
		{
			method = 17;
		}
		public override string get_name()
		{
			return "m_vmap_dead_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			this.actor.read(_k_ss);
			this.ack_actor.read(_k_ss);
            this.relive_time = (uint)_k_ss.ReadInt();
			// Any byte other than 1 reads as false, while write emits only 0 or 1.
			this.is_relive = _k_ss.ReadByte() == 1;
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			this.actor.write(_k_ss);
			this.ack_actor.write(_k_ss);
			_k_ss.WriteInt((int)this.relive_time);
			_k_ss.WriteByte((byte)(this.is_relive ? 1 : 0));
		}
		public override void Reset()
		{
			base.Reset();
			this.actor.Reset();
			this.ack_actor.Reset();
			this.relive_time = 0;
			this.is_relive = false;
		}
		public static m_vmap_dead_toc Creator()
		{
			return new m_vmap_dead_toc();
		}
	}

}
