/*
 * Role request with method 20 that sends a list of role ids. The list goes out as a 16-bit count
 * followed by one 32-bit int per id. An empty list sends only the count.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
//协议名: m_role_ex_tos

public class m_role_ex_tos : m_role_tos
{
	public List<uint> roles = new List<uint>();

	public	m_role_ex_tos()
	{
		method = 20;
	}

	public override string get_name()
	{
		return "m_role_ex_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		// Entries are appended to roles, so a reused instance needs Reset first. Otherwise the ids
		// from an earlier read stay in front of the new ones.
		int len = (int)_k_ss.ReadShort();
		for(int i=0;i<len;++i)
		{
			uint var = (uint)_k_ss.ReadInt();
			roles.Add(var);
		}
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort(roles.Count);
		for(int i=0;i<roles.Count;++i)
		{
			uint var = roles[i];
			_k_ss.WriteInt((int)var);
		}
	}

	public override void Reset()
	{
		base.Reset();
		roles.Clear();
	}
	
	public static m_role_ex_tos Creator()
	{
		return new m_role_ex_tos();
	}
	
}
}
