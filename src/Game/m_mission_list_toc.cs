/*
 * Reply with method 1 in module 11 holding a list of p_mission. It is written as a WriteShort
 * count followed by each mission, and read rebuilds the list in that order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_mission_list_toc : m_mission_toc
	{
		public List<p_mission> missions = new List<p_mission>();
		
		public m_mission_list_toc()
		{
			this.method = 1;
		}
		
		public override string get_name()
		{
			return "m_mission_list_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int missions_ = _k_ss.ReadShort();
			for (int i = 0; i < missions_; i++)
			{
				p_mission missions__ = new p_mission();
				missions__.read(_k_ss);
				missions.Add(missions__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteShort(missions.Count);
			for (int i = 0; i < missions.Count; i++)
			{
			    p_mission missions_ = (p_mission)missions[i];
				missions_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();
			missions.Clear();
		}
		
		public static m_mission_list_toc Creator()
		{
			return new m_mission_list_toc();
		}
	}
}
