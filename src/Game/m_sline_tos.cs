/*
 * Base class for requests in module 24. It sets module, and derived constructors then assign
 * method. The other overrides only call m_tos.
 */
namespace Game
{
//协议名: m_sline_tos

public class m_sline_tos : m_tos
{
	public	m_sline_tos()
	{
		module = 24;
	}

	public override string get_name()
	{
		return "m_sline_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
	}

	public override void Reset()
	{
		base.Reset();
	}
	
	public static m_sline_tos Creator()
	{
		return new m_sline_tos();
	}
	
}
}
