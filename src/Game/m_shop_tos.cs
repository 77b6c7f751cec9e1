/*
 * Base class for shop requests. It sets module 9 before each derived constructor sets its method,
 * and otherwise only calls m_tos.
 */
namespace Game
{
//协议名: m_shop_tos

public class m_shop_tos : m_tos
{
	public	m_shop_tos()
	{
		module = 9;
	}

	public override string get_name()
	{
		return "m_shop_tos";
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
	
	public static m_shop_tos Creator()
	{
		return new m_shop_tos();
	}
	
}
}
