/*
 * Reply with method 2 in module 13 carrying a single p_mail. That object is read, written and
 * reset in place rather than replaced.
 */
namespace Game
{
    public class m_mail_set_toc : m_mail_toc
	{
		public p_mail mail = new p_mail();
		
		public m_mail_set_toc()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_mail_set_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			mail.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			mail.write(_k_ss);
		}

		public override void Reset()
		{
			base.Reset();					
			mail.Reset();
		}
		
		public static m_mail_set_toc Creator()
		{
			return new m_mail_set_toc();
		}
	}
}
