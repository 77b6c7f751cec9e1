/*
 * Request with method 3 in module 11 carrying one UInt32 id. The id is written as an int after the
 * base header and cast back on read.
 */
using System;

namespace Game
{
    public class m_mission_rece_tos : m_mission_tos
	{
		public UInt32 id = 0;
		
		public m_mission_rece_tos()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_mission_rece_tos";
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
		
		public static m_mission_rece_tos Creator()
		{
			return new m_mission_rece_tos();
		}
	}
}
