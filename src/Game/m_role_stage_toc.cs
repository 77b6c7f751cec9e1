/*
 * Role reply with method 15 that carries opsrc, then a one-byte lv, then xp after the m_role_toc
 * part. Unlike the method 16 reply, xp here is a 16-bit ushort. It is read with ReadShort and
 * written with WriteShort, so the value must stay at or below 65535.
 */
namespace Game
{
//协议名: m_role_stage_toc

public class m_role_stage_toc : m_role_toc
{
	public ushort opsrc;
	public byte lv;
	public ushort xp;

	public	m_role_stage_toc()
	{
		method = 15;
	}

	public override string get_name()
	{
		return "m_role_stage_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		opsrc = (ushort)_k_ss.ReadShort();
		lv = (byte)_k_ss.ReadByte();
		xp = (ushort)_k_ss.ReadShort();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort(opsrc);
		_k_ss.WriteByte(lv);
		_k_ss.WriteShort((int)xp);
	}

	public override void Reset()
	{
		base.Reset();
		opsrc = 0;
		lv = 0;
		xp = 0;
	}
	
	public static m_role_stage_toc Creator()
	{
		return new m_role_stage_toc();
	}
	
}
}
