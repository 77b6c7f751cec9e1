/*
 * Reply with method 1, with module 24 set by m_sline_toc. It carries four single-byte fields,
 * used_set and intensify_e1 to intensify_e3, then a list of p_set records. The list is a 16-bit
 * count followed by each record, which serializes itself. read, write and Reset all list the bytes
 * before the list, and must stay in that order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
//协议名: m_sline_list_toc

public class m_sline_list_toc : m_sline_toc
{
	public byte used_set;
	public byte intensify_e1;
	public byte intensify_e2;
	public byte intensify_e3;
	public List<p_set> slines = new List<p_set>();

	public	m_sline_list_toc()
	{
		method = 1;
	}

	public override string get_name()
	{
		return "m_sline_list_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		used_set = (byte)_k_ss.ReadByte();
		intensify_e1 = (byte)_k_ss.ReadByte();
		intensify_e2 = (byte)_k_ss.ReadByte();
		intensify_e3 = (byte)_k_ss.ReadByte();
		// The count comes right after the four bytes. Records are appended to slines, so Reset
		// must clear the list before the instance is reused.
		int len = (int)_k_ss.ReadShort();
		for(int i=0;i<len;++i)
		{
			p_set var = new p_set();
			var.read(_k_ss);
			slines.Add(var);
		}
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(used_set);
		_k_ss.WriteByte(intensify_e1);
		_k_ss.WriteByte(intensify_e2);
		_k_ss.WriteByte(intensify_e3);
		_k_ss.WriteShort(slines.Count);
		for(int i=0;i<slines.Count;++i)
		{
			p_set var = slines[i];
			var.write(_k_ss);
		}
	}

	public override void Reset()
	{
		base.Reset();
		used_set = 0;
		intensify_e1 = 0;
		intensify_e2 = 0;
		intensify_e3 = 0;
		slines.Clear();
	}
	
	public static m_sline_list_toc Creator()
	{
		return new m_sline_list_toc();
	}
	
}
}
