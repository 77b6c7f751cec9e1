/*
 * Request with method 3 in module 17 that carries no data beyond the base header.
 */
namespace Game
{
    public class m_match_leave_tos : m_match_tos
	{
		public m_match_leave_tos()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_match_leave_tos";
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
		
		public static m_match_leave_tos Creator()
		{
			return new m_match_leave_tos();
		}
	}
}
