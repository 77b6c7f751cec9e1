/*
 * Reply with method 1 in module 10 holding a list of p_item. The wire form is the base header, a
 * WriteShort count, then each item in list order. read rebuilds the list in that same order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_item_list_toc : m_item_toc
	{
		public List<p_item> items = new List<p_item>();
		
		public m_item_list_toc()
		{
			this.method = 1;
		}
		
		public override string get_name()
		{
			return "m_item_list_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int items_ = _k_ss.ReadShort();
			for (int i = 0; i < items_; i++)
			{
				p_item items__ = new p_item();
				items__.read(_k_ss);
				items.Add(items__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteShort(items.Count);
			for (int i = 0; i < items.Count; i++)
			{
			    p_item items_ = (p_item)items[i];
				items_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			// Clearing matters because read only adds items, so a reused instance would otherwise
			// keep the previous list.
			base.Reset();
			items.Clear();
		}
		
		public static m_item_list_toc Creator()
		{
			return new m_item_list_toc();
		}
	}
}
