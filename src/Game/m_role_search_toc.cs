/*
 * Role reply with method 9 that carries a list of p_search_role records. Each record reads and
 * writes itself after a 16-bit count. The list fills in wire order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
//协议名: m_role_search_toc

public class m_role_search_toc : m_role_toc
{
	public List<p_search_role> roles = new List<p_search_role>();

	public	m_role_search_toc()
	{
		method = 9;
	}

	public override string get_name()
	{
		return "m_role_search_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		// This loop appends to roles. Reset must run before the instance is reused, or search
		// results from an earlier read remain at the front of the list.
		int len = (int)_k_ss.ReadShort();
		for(int i=0;i<len;++i)
		{
			p_search_role var = new p_search_role();
			var.read(_k_ss);
			roles.Add(var);
		}
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort(roles.Count);
		for(int i=0;i<roles.Count;++i)
		{
			p_search_role var = roles[i];
			var.write(_k_ss);
		}
	}

	public override void Reset()
	{
		base.Reset();
		roles.Clear();
	}
	
	public static m_role_search_toc Creator()
	{
		return new m_role_search_toc();
	}
	
}
}
