/*
 * Role request with method 10 that sends a one-byte opsrc followed by a 32-bit role_id. read and
 * write keep this order.
 */
namespace Game
{
//协议名: m_role_view_tos

public class m_role_view_tos : m_role_tos
{
	public byte opsrc;
	public uint role_id;

	public	m_role_view_tos()
	{
		method = 10;
	}

	public override string get_name()
	{
		return "m_role_view_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		opsrc = (byte)_k_ss.ReadByte();
		// The int read is cast to uint, which keeps the bits. This mirrors the cast to int in
		// write.
		role_id = (uint)_k_ss.ReadInt();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(opsrc);
		_k_ss.WriteInt((int)role_id);
	}

	public override void Reset()
	{
		base.Reset();
		opsrc = 0;
		role_id = 0;
	}
	
	public static m_role_view_tos Creator()
	{
		return new m_role_view_tos();
	}
	
}
}
