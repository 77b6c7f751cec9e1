/*
 * Request with method 2 in module 17 carrying a one-byte id. Its layout matches m_match_enter_toc
 * exactly.
 */
namespace Game
{
    public class m_match_enter_tos : m_match_tos
	{
		public byte id = 0;
		
		public m_match_enter_tos()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_match_enter_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadByte();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteByte(id);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
		}
		
		public static m_match_enter_tos Creator()
		{
			return new m_match_enter_tos();
		}
	}
}
