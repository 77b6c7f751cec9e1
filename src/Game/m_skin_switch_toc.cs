/*
 * Skin reply with method 4 that carries two bytes, carrer and lv, then a 16-bit id. This is the
 * same layout as m_skin_switch_tos. read and write must keep the three fields in this order.
 */
namespace Game
{
//协议名: m_skin_switch_toc

public class m_skin_switch_toc : m_skin_toc
{
	public byte carrer;
	public byte lv;
	public ushort id;

	public	m_skin_switch_toc()
	{
		method = 4;
	}

	public override string get_name()
	{
		return "m_skin_switch_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		carrer = (byte)_k_ss.ReadByte();
		lv = (byte)_k_ss.ReadByte();
		id = (ushort)_k_ss.ReadShort();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(carrer);
		_k_ss.WriteByte(lv);
		_k_ss.WriteShort((int)id);
	}

	public override void Reset()
	{
		base.Reset();
		carrer = 0;
		lv = 0;
		id = 0;
	}
	
	public static m_skin_switch_toc Creator()
	{
		return new m_skin_switch_toc();
	}
	
}
}
