/*
 * Reply with method 3 in module 17 carrying one UInt32 role_id. It is written as an int after the
 * base header and cast back to UInt32 on read.
 */
using System;

namespace Game
{
    public class m_match_leave_toc : m_match_toc
	{
		public UInt32 role_id = 0;
		
		public m_match_leave_toc()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_match_leave_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			role_id = (UInt32)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteInt((int)role_id);
		}

		public override void Reset()
		{
			base.Reset();			
			role_id = 0;
		}
		
		public static m_match_leave_toc Creator()
		{
			return new m_match_leave_toc();
		}
	}
}
