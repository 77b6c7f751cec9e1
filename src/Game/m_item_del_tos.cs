/*
 * Request with method 3 in module 10 carrying a 16-bit id. write puts the id after the base
 * fields, and read gets it back through a cast to UInt16.
 */
using System;

namespace Game
{
    public class m_item_del_tos : m_item_tos
	{
		public UInt16 id = 0;
		
		public m_item_del_tos()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_item_del_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (UInt16)_k_ss.ReadShort();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteShort(id);
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
		}
		
		public static m_item_del_tos Creator()
		{
			return new m_item_del_tos();
		}
	}
}
