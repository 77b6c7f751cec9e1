/*
 * Base class for skin replies. Its constructor sets module 18 before each derived constructor
 * assigns method. The other overrides only call m_toc.
 */
namespace Game
{
//协议名: m_skin_toc

public class m_skin_toc : m_toc
{
	public	m_skin_toc()
	{
		module = 18;
	}

	public override string get_name()
	{
		return "m_skin_toc";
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
	
	public static m_skin_toc Creator()
	{
		return new m_skin_toc();
	}
	
}
}
