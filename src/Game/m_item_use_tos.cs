/*
 * Request with method 4 in module 10 carrying a 16-bit id and a 32-bit cnt. write sends the id
 * with WriteShort and then cnt with WriteInt, and read takes them in the same order.
 */
using System;

namespace Game
{
    public class m_item_use_tos : m_item_tos
	{
		public UInt16 id = 0;
		public UInt32 cnt = 0;
		
		public m_item_use_tos()
		{
			this.method = 4;
		}
		
		public override string get_name()
		{
			return "m_item_use_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (UInt16)_k_ss.ReadShort();
			cnt = (UInt32)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteShort(id);
			_k_ss.WriteInt((int)cnt);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
			cnt = 0;
		}
		
		public static m_item_use_tos Creator()
		{
			return new m_item_use_tos();
		}
	}
}
