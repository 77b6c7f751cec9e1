/*
 * Role request with method 12 that sends two 16-bit values, type and then group, after the
 * m_role_tos part. read, write and Reset all handle the fields in that same order.
 */
namespace Game
{
//协议名: m_role_convert_coin_tos

public class m_role_convert_coin_tos : m_role_tos
{
	public ushort type;
	public ushort group;

	public	m_role_convert_coin_tos()
	{
		method = 12;
	}

	public override string get_name()
	{
		return "m_role_convert_coin_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		// The cast keeps the low 16 bits of what ReadShort returns, which matches the 16-bit value
		// that write sends.
		type = (ushort)_k_ss.ReadShort();
		group = (ushort)_k_ss.ReadShort();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort((int)type);
		_k_ss.WriteShort((int)group);
	}

	public override void Reset()
	{
		base.Reset();
		type = 0;
		group = 0;
	}
	
	public static m_role_convert_coin_tos Creator()
	{
		return new m_role_convert_coin_tos();
	}
	
}
}
