/*
 * Skin request with method 1 and no fields of its own. It only calls m_skin_tos.
 */
namespace Game
{
//协议名: m_skin_list_tos

public class m_skin_list_tos : m_skin_tos
{
	public	m_skin_list_tos()
	{
		method = 1;
	}

	public override string get_name()
	{
		return "m_skin_list_tos";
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
	
	public static m_skin_list_tos Creator()
	{
		return new m_skin_list_tos();
	}
	
}
}
