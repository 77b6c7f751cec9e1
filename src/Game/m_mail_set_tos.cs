/*
 * Request with method 2 in module 13 carrying two UInt32 values, id then type. Each is sent as an
 * int, and read casts them back to UInt32 in the same order.
 */
using System;

namespace Game
{
    public class m_mail_set_tos : m_mail_tos
	{
		public UInt32 id = 0;
		public UInt32 type = 0;
		
		public m_mail_set_tos()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_mail_set_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (UInt32)_k_ss.ReadInt();
			type = (UInt32)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteInt((int)id);
			_k_ss.WriteInt((int)type);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
			type = 0;
		}
		
		public static m_mail_set_tos Creator()
		{
			return new m_mail_set_tos();
		}
	}
}
