/*
 * Reply with method 1 in module 17 carrying a byte id and a UInt32 time. write sends the id first,
 * then the time as an int, and read takes them back in that order.
 */
using System;

namespace Game
{
    public class m_match_info_toc : m_match_toc
	{
		public byte id = 0;
		public UInt32 time = 0;
		
		public m_match_info_toc()
		{
			this.method = 1;
		}
		
		public override string get_name()
		{
			return "m_match_info_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadByte();
			time = (UInt32)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteByte(id);
			_k_ss.WriteInt((int)time);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
			time = 0;
		}
		
		public static m_match_info_toc Creator()
		{
			return new m_match_info_toc();
		}
	}
}
