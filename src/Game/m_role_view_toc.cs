/*
 * Role reply with method 10 that carries an opsrc byte and then a nested p_role_view. The nested
 * object is created once with the message, and read fills it in place.
 */
namespace Game
{
//协议名: m_role_view_toc

public class m_role_view_toc : m_role_toc
{
	public byte opsrc;
	public p_role_view role = new p_role_view();

	public	m_role_view_toc()
	{
		method = 10;
	}

	public override string get_name()
	{
		return "m_role_view_toc";
	}
	
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		opsrc = (byte)_k_ss.ReadByte();
		role.read(_k_ss);
	}
	
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteByte(opsrc);
		role.write(_k_ss);
	}

	public override void Reset()
	{
		base.Reset();
		opsrc = 0;
		// role is kept and reset rather than replaced, so any code holding this reference sees it
		// cleared.
		role.Reset();
	}
	
	public static m_role_view_toc Creator()
	{
		return new m_role_view_toc();
	}
	
}
}
