/*
 * Reply with method 2 in module 11 carrying a UInt32 type followed by one p_mission. read and
 * write keep the type first, then the mission, which is filled and reset in place.
 */
using System;

namespace Game
{
    public class m_mission_set_toc : m_mission_toc
	{
		public UInt32 type = 0;
		public p_mission mission = new p_mission();
		
		public m_mission_set_toc()
		{
			this.method = 2;
		}
		
		public override string get_name()
		{
			return "m_mission_set_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			type = (UInt32)_k_ss.ReadInt();
			mission.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteInt((int)type);
			mission.write(_k_ss);
		}

		public override void Reset()
		{
			base.Reset();			
			type = 0;
			mission.Reset();
		}
		
		public static m_mission_set_toc Creator()
		{
			return new m_mission_set_toc();
		}
	}
}
