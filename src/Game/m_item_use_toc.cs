/*
 * Reply with method 4 in module 10 carrying a 16-bit id and a list of p_wilditem. The layout is
 * the id, a WriteShort count, then each entry, and read consumes them in that order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_item_use_toc : m_item_toc
	{
		public UInt16 id = 0;
		public List<p_wilditem> items = new List<p_wilditem>();
		
		public m_item_use_toc()
		{
			this.method = 4;
		}
		
		public override string get_name()
		{
			return "m_item_use_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (UInt16)_k_ss.ReadShort();
			int items_ = _k_ss.ReadShort();
			for (int i = 0; i < items_; i++)
			{
				p_wilditem items__ = new p_wilditem();
				items__.read(_k_ss);
				items.Add(items__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteShort(id);
			_k_ss.WriteShort(items.Count);
			for (int i = 0; i < items.Count; i++)
			{
			    p_wilditem items_ = (p_wilditem)items[i];
				items_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();			
			id = 0;
			items.Clear();
		}
		
		public static m_item_use_toc Creator()
		{
			return new m_item_use_toc();
		}
	}
}
