/*
 * Role reply with method 17 that carries one string, name. The field starts as "" and Reset sets
 * it back to "". This keeps name non-null until a read assigns it.
 */
namespace Game
{
//协议名: m_role_sync_toc

public class m_role_sync_toc : m_role_toc
{
	public string name = "";

	public	m_role_sync_toc()
	{
		method = 17;
	}

	public override string get_name()
	{
		return "m_role_sync_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		name = _k_ss.ReadString();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteString(name);
	}

	public override void Reset()
	{
		base.Reset();
		name = "";
	}
	
	public static m_role_sync_toc Creator()
	{
		return new m_role_sync_toc();
	}
	
}
}
