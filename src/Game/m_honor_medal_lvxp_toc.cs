/*
 * Reply with method 2 in module 12 carrying one p_honor_medal, which is read and written in place
 * after the base header. Reset clears that same object instead of replacing it.
 */
namespace Game
{
    public class m_honor_medal_lvxp_toc : m_honor_toc
	{
		public p_honor_medal honor_medal = new p_honor_medal();
		
		public m_honor_medal_lvxp_toc()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_honor_medal_lvxp_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			honor_medal.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			honor_medal.write(_k_ss);
		}

		public override void Reset()
		{
			base.Reset();					
			honor_medal.Reset();
		}
		
		public static m_honor_medal_lvxp_toc Creator()
		{
			return new m_honor_medal_lvxp_toc();
		}
	}
}
