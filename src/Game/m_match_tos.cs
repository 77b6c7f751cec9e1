/*
 * Base for module-17 requests built on m_tos. Its constructor sets module to 17 ahead of the
 * subclass method number.
 */
namespace Game
{
    public class m_match_tos : m_tos
	{
		public m_match_tos()
		{
			this.module = 17;
		}
		
		public override string get_name()
		{
			return "m_match_tos";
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
		
		public static m_match_tos Creator()
		{
			return new m_match_tos();
		}
	}
}
