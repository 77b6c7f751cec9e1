/*
 * Reply with method 3 in module 13 carrying no fields, so only the base header travels.
 */
namespace Game
{
    public class m_mail_send_toc : m_mail_toc
	{
		public m_mail_send_toc()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_mail_send_toc";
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
		
		public static m_mail_send_toc Creator()
		{
			return new m_mail_send_toc();
		}
	}
}
