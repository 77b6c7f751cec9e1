/*
 * Role reply with method 11 that carries four numbers after the m_role_toc part. read and write
 * handle them in the same order: opsrc, type, cnt, tol_cnt. Any change to one method must be
 * matched in the other.
 */
namespace Game
{
//协议名: m_role_coin_toc

public class m_role_coin_toc : m_role_toc
{
	public ushort opsrc;
	public ushort type;
	public int cnt;
	public uint tol_cnt;

	public	m_role_coin_toc()
	{
		method = 11;
	}

	public override string get_name()
	{
		return "m_role_coin_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		opsrc = (ushort)_k_ss.ReadShort();
		type = (ushort)_k_ss.ReadShort();
		cnt = (int)_k_ss.ReadInt();
		// write casts tol_cnt to int and this line casts it back to uint. The bits are kept, so a
		// value above int.MaxValue arrives unchanged.
		tol_cnt = (uint)_k_ss.ReadInt();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteShort(opsrc);
		_k_ss.WriteShort((int)type);
		_k_ss.WriteInt(cnt);
		_k_ss.WriteInt((int)tol_cnt);
	}

	public override void Reset()
	{
		base.Reset();
		opsrc = 0;
		type = 0;
		cnt = 0;
		tol_cnt = 0;
	}
	
	public static m_role_coin_toc Creator()
	{
		return new m_role_coin_toc();
	}
	
}
}
