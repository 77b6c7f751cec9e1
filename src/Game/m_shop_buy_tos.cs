/*
 * Shop request with method 2, with module 9 set by the m_shop_tos constructor. It sends a 16-bit
 * id and then a one-byte index. read and write keep that order.
 */
namespace Game
{
//协议名: m_shop_buy_tos

public class m_shop_buy_tos : m_shop_tos
{
	public ushort id;
	public byte index;

	public	m_shop_buy_tos()
	{
		method = 2;
	}

	public override string get_name()
	{
		return "m_shop_buy_tos";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = (ushort)_k_ss.ReadShort();
		index = (byte)_k_ss.ReadByte();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort((int)id);
		_k_ss.WriteByte(index);
	}

	public override void Reset()
	{
		base.Reset();
		id = 0;
		index = 0;
	}
	
	public static m_shop_buy_tos Creator()
	{
		return new m_shop_buy_tos();
	}
	
}
}
