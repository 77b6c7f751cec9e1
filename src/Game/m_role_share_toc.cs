/*
 * Role reply with method 18 that carries two 32-bit counters, daily_share and then total_share.
 */
namespace Game
{
//协议名: m_role_share_toc

public class m_role_share_toc : m_role_toc
{
	public uint daily_share;
	public uint total_share;

	public	m_role_share_toc()
	{
		method = 18;
	}

	public override string get_name()
	{
		return "m_role_share_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		// These values are read as signed ints and cast to uint, which keeps their bits. write
		// reverses the cast.
		daily_share = (uint)_k_ss.ReadInt();
		total_share = (uint)_k_ss.ReadInt();
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt((int)daily_share);
		_k_ss.WriteInt((int)total_share);
	}

	public override void Reset()
	{
		base.Reset();
		daily_share = 0;
		total_share = 0;
	}
	
	public static m_role_share_toc Creator()
	{
		return new m_role_share_toc();
	}
	
}
}
