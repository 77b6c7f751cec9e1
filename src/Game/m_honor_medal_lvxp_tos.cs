/*
 * Request with method 2 in module 12 that has no fields of its own. Every call passes straight to
 * m_honor_tos.
 */
namespace Game
{
    public class m_honor_medal_lvxp_tos : m_honor_tos
	{
		public m_honor_medal_lvxp_tos()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_honor_medal_lvxp_tos";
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
		
		public static m_honor_medal_lvxp_tos Creator()
		{
			return new m_honor_medal_lvxp_tos();
		}
	}
}
