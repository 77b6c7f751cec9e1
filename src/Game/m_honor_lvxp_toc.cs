/*
 * Reply with method 3 in module 12, the module number coming from m_honor_toc. It carries a byte
 * lv and a uint xp after the base header. read and write handle lv then xp in the same order, so
 * the two stay in step.
 */
namespace Game
{
    public class m_honor_lvxp_toc : m_honor_toc
	{
		public byte lv = 0;
		public uint xp = 0;
		
		public m_honor_lvxp_toc()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_honor_lvxp_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			lv = _k_ss.ReadByte();
			xp = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteByte(lv);
			_k_ss.WriteInt((int)xp);
		}

		public override void Reset()
		{
			base.Reset();			
			lv = 0;
			xp = 0;
		}
		
		public static m_honor_lvxp_toc Creator()
		{
			return new m_honor_lvxp_toc();
		}
	}
}
