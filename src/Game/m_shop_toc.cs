/*
 * Base class for shop replies. Its constructor sets module 9, and derived constructors run after
 * it to set method. Every override only calls m_toc.
 */
namespace Game
{
//协议名: m_shop_toc

public class m_shop_toc : m_toc
{
	public	m_shop_toc()
	{
		module = 9;
	}

	public override string get_name()
	{
		return "m_shop_toc";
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
	
	public static m_shop_toc Creator()
	{
		return new m_shop_toc();
	}
	
}
}
