/*
 * Skin reply with method 5 that carries a 16-bit id. Module 18 comes from the m_skin_toc
 * constructor, which runs first.
 */
namespace Game
{
//协议名: m_skin_buy_toc

public class m_skin_buy_toc : m_skin_toc
{
	public ushort id;

	public	m_skin_buy_toc()
	{
		method = 5;
	}

	public override string get_name()
	{
		return "m_skin_buy_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = (ushort)_k_ss.ReadShort();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort((int)id);
	}

	public override void Reset()
	{
		base.Reset();
		id = 0;
	}
	
	public static m_skin_buy_toc Creator()
	{
		return new m_skin_buy_toc();
	}
	
}
}
