/*
 * Role reply with method 19 that carries a one-byte vip_lv followed by two 32-bit values, vip_begs
 * and vip_ends. The 32-bit values are sent as ints and cast back to uint on read, so their bits
 * are kept.
 */
namespace Game
{
//协议名: m_role_vip_toc

public class m_role_vip_toc : m_role_toc
{
	public byte vip_lv;
	public uint vip_begs;
	public uint vip_ends;

	public	m_role_vip_toc()
	{
		method = 19;
	}

	public override string get_name()
	{
		return "m_role_vip_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		vip_lv = (byte)_k_ss.ReadByte();
		vip_begs = (uint)_k_ss.ReadInt();
		vip_ends = (uint)_k_ss.ReadInt();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(vip_lv);
		_k_ss.WriteInt((int)vip_begs);
		_k_ss.WriteInt((int)vip_ends);
	}

	public override void Reset()
	{
		base.Reset();
		vip_lv = 0;
		vip_begs = 0;
		vip_ends = 0;
	}
	
	public static m_role_vip_toc Creator()
	{
		return new m_role_vip_toc();
	}
	
}
}
