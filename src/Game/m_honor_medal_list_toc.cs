/*
 * Reply with method 1 in module 12 holding a list of p_honor_medal records. write emits the list
 * count with WriteShort and then each record. read takes that count and builds that many records
 * in the same order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_honor_medal_list_toc : m_honor_toc
	{
		public List<p_honor_medal> honor_medals = new List<p_honor_medal>();
		
		public m_honor_medal_list_toc()
		{
			this.method = 1;
		}
		
		public override string get_name()
		{
			return "m_honor_medal_list_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int honor_medals_ = _k_ss.ReadShort();
			for (int i = 0; i < honor_medals_; i++)
			{
				p_honor_medal honor_medals__ = new p_honor_medal();
				honor_medals__.read(_k_ss);
				honor_medals.Add(honor_medals__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteShort(honor_medals.Count);
			for (int i = 0; i < honor_medals.Count; i++)
			{
			    p_honor_medal honor_medals_ = (p_honor_medal)honor_medals[i];
				honor_medals_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			// read appends with Add rather than replacing the list, so Reset must run before an
			// instance is read again, or old medals stay in the list.
			base.Reset();
			honor_medals.Clear();
		}
		
		public static m_honor_medal_list_toc Creator()
		{
			return new m_honor_medal_list_toc();
		}
	}
}
