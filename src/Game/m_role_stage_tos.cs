/*
 * Role request with method 15 and no fields of its own. Every override only calls m_role_tos.
 */
namespace Game
{
//协议名: m_role_stage_tos

public class m_role_stage_tos : m_role_tos
{
	public	m_role_stage_tos()
	{
		method = 15;
	}

	public override string get_name()
	{
		return "m_role_stage_tos";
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
	
	public static m_role_stage_tos Creator()
	{
		return new m_role_stage_tos();
	}
	
}
}
