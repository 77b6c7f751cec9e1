/*
 * Skin reply with method 1 that carries a list of p_skin records. The list is a 16-bit count
 * followed by each record, which serializes itself. An empty list sends only the count.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
//协议名: m_skin_list_toc

public class m_skin_list_toc : m_skin_toc
{
	public List<p_skin> skins = new List<p_skin>();

	public	m_skin_list_toc()
	{
		method = 1;
	}

	public override string get_name()
	{
		return "m_skin_list_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		// Records are added to skins without clearing it. Reset must run before a reused instance
		// reads again, or the old skins stay.
		int len = (int)_k_ss.ReadShort();
		for(int i=0;i<len;++i)
		{
			p_skin var = new p_skin();
			var.read(_k_ss);
			skins.Add(var);
		}
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort(skins.Count);
		for(int i=0;i<skins.Count;++i)
		{
			p_skin var = skins[i];
			var.write(_k_ss);
		}
	}

	public override void Reset()
	{
		base.Reset();
		skins.Clear();
	}
	
	public static m_skin_list_toc Creator()
	{
		return new m_skin_list_toc();
	}
	
}
}
