/*
 * Reply with method 4 in module 13 carrying one UInt32 id. The id is written as an int after the
 * base header and cast back on read.
 */
using System;

namespace Game
{
    public class m_mail_del_toc : m_mail_toc
	{
		public UInt32 id = 0;
		
		public m_mail_del_toc()
		{
			this.method = 4;
		}
		
		public override string get_name()
		{
			return "m_mail_del_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (UInt32)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteInt((int)id);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
		}
		
		public static m_mail_del_toc Creator()
		{
			return new m_mail_del_toc();
		}
	}
}
