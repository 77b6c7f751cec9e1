/*
 * Request with method 5 in module 10 carrying a list of p_widecoin entries. The list is written as
 * a count followed by each entry, and read mirrors that order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_item_sell_tos : m_item_tos
	{
		public List<p_widecoin> items = new List<p_widecoin>();
		
		public m_item_sell_tos()
		{
			this.method = 5;
		}
		
		public override string get_name()
		{
			return "m_item_sell_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The count fixes how many p_widecoin entries are read, so a count of 0 leaves the
			// list as it was and reads nothing further.
			int items_ = _k_ss.ReadShort();
			for (int i = 0; i < items_; i++)
			{
				p_widecoin items__ = new p_widecoin();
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
			    p_widecoin items_ = (p_widecoin)items[i];
				items_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();
			items.Clear();
		}
		
		public static m_item_sell_tos Creator()
		{
			return new m_item_sell_tos();
		}
	}
}
