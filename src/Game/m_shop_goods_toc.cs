/*
 * Shop reply with method 1 that carries id, then a goods list, then ends. The list is a 16-bit
 * count followed by each p_shop_goods record, which serializes itself. ends comes after the list,
 * so the list must be read in full before ends can be reached.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
//协议名: m_shop_goods_toc

public class m_shop_goods_toc : m_shop_toc
{
	public ushort id;
	public List<p_shop_goods> goods = new List<p_shop_goods>();
	public uint ends;

	public	m_shop_goods_toc()
	{
		method = 1;
	}

	public override string get_name()
	{
		return "m_shop_goods_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = (ushort)_k_ss.ReadShort();
		// goods is appended to, not replaced. Reset clears it, and must run before the instance is
		// reused for another read.
		int len = (int)_k_ss.ReadShort();
		for(int i=0;i<len;++i)
		{
			p_shop_goods var = new p_shop_goods();
			var.read(_k_ss);
			goods.Add(var);
		}
		// ends comes right after the last goods record. With zero goods, it follows the count
		// directly.
		ends = (uint)_k_ss.ReadInt();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort((int)id);
		_k_ss.WriteShort(goods.Count);
		for(int i=0;i<goods.Count;++i)
		{
			p_shop_goods var = goods[i];
			var.write(_k_ss);
		}
		_k_ss.WriteInt((int)ends);
	}

	public override void Reset()
	{
		base.Reset();
		id = 0;
		goods.Clear();
		ends = 0;
	}
	
	public static m_shop_goods_toc Creator()
	{
		return new m_shop_goods_toc();
	}
	
}
}
