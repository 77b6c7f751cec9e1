/*
 * Role reply with method 13 that carries a single byte, type, after the m_role_toc part. Reset
 * sets type back to 0.
 */
namespace Game
{
//协议名: m_role_type_toc

public class m_role_type_toc : m_role_toc
{
	public byte type;

	public	m_role_type_toc()
	{
		method = 13;
	}

	public override string get_name()
	{
		return "m_role_type_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		type = (byte)_k_ss.ReadByte();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(type);
	}

	public override void Reset()
	{
		base.Reset();
		type = 0;
	}
	
	public static m_role_type_toc Creator()
	{
		return new m_role_type_toc();
	}
	
}
}
