/*
 * Request with method 2 in module 11 carrying a 16-bit type and an args string. write sends the
 * type with WriteShort and then the string, and read takes them back in that order.
 */
using System;

namespace Game
{
    public class m_mission_set_tos : m_mission_tos
	{
		public UInt16 type = 0;
		public string args = "";
		
		public m_mission_set_tos()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_mission_set_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			type = (UInt16)_k_ss.ReadShort();
			args = _k_ss.ReadString();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteShort(type);
			_k_ss.WriteString(args);
		}

		public override void Reset()
		{
			base.Reset();			
			type = 0;
			args = "";
		}
		
		public static m_mission_set_tos Creator()
		{
			return new m_mission_set_tos();
		}
	}
}
