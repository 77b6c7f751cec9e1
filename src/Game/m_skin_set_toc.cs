/*
 * Skin reply with method 2 that carries a nested p_skin followed by a 16-bit opsrc. The nested
 * skin is read first, so opsrc is found only after the skin's own fields. Reset clears skin in
 * place.
 */
namespace Game
{
//协议名: m_skin_set_toc

public class m_skin_set_toc : m_skin_toc
{
	public p_skin skin = new p_skin();
	public ushort opsrc;

	public	m_skin_set_toc()
	{
		method = 2;
	}

	public override string get_name()
	{
		return "m_skin_set_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		skin.read(_k_ss);
		opsrc = (ushort)_k_ss.ReadShort();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		skin.write(_k_ss);
		_k_ss.WriteShort(opsrc);
	}

	public override void Reset()
	{
		base.Reset();
		skin.Reset();
		opsrc = 0;
	}
	
	public static m_skin_set_toc Creator()
	{
		return new m_skin_set_toc();
	}
	
}
}
