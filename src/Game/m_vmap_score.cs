/*
 * Defines a score request with no fields of its own and a reply under method 23 that carries a top
 * flag and five 32-bit unsigned values. The reply fields are read and written in declaration
 * order, one byte for is_top and one int per uint, so adding or moving a field changes the layout
 * for both sides.
 */
using System.Net.Sockets;

namespace Game
{
	public class m_vmap_score_tos : m_vmap_tos
	{
		public m_vmap_score_tos()
		{
			method = 23;
		}
		public override string get_name()
		{
			return "m_vmap_score_tos";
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
		public static m_vmap_score_tos Creator()
		{
			return new m_vmap_score_tos();
		}
	}

	public class m_vmap_score_toc : m_vmap_toc
	{
		public bool is_top;
		public uint ranking;
		public uint score;
		public uint silver;
		public uint xp;
		public uint carrer_xp;
		public m_vmap_score_toc()
		{
			method = 23;
		}
		public override string get_name()
		{
			return "m_vmap_score_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Only a byte equal to 1 gives true.
			this.is_top = _k_ss.ReadByte() == 1;
            // Each uint passes through ReadInt and an unchecked cast, so its 32 bits survive:
            // 3000000000 arrives as a negative int and becomes 3000000000 again.
            this.ranking = (uint)_k_ss.ReadInt();
            this.score = (uint)_k_ss.ReadInt();
            this.silver = (uint)_k_ss.ReadInt();
            this.xp = (uint)_k_ss.ReadInt();
            this.carrer_xp = (uint)_k_ss.ReadInt();
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte((byte)(this.is_top ? 1 : 0));
			_k_ss.WriteInt((int)this.ranking);
			_k_ss.WriteInt((int)this.score);
			_k_ss.WriteInt((int)this.silver);
			_k_ss.WriteInt((int)this.xp);
			_k_ss.WriteInt((int)this.carrer_xp);
		}
		public override void Reset()
		{
			base.Reset();
			this.is_top = false;
			this.ranking = 0;
			this.score = 0;
			this.silver = 0;
			this.xp = 0;
			this.carrer_xp = 0;
		}
		public static m_vmap_score_toc Creator()
		{
			return new m_vmap_score_toc();
		}
	}

}
