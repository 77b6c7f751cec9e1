/*
 * Pairs an id with a buff id, serialized as two integers after the base fields and keyed by id in
 * ConfigBuffShow.
 */
namespace Game
{
public class f_buffshow : m_base
{
    public int		    id;           //作用标识
    public int		    buff_id;      //效果id

	public f_buffshow( )
	{

	}
	public override string get_name( )
	{
		return "f_buffshow";
	}
	/// <summary>
	/// The order must match write: id first, then buff id.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		buff_id = _k_ss.ReadInt();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteInt(buff_id);
	}
	public override void Reset()
	{
		base.Reset();
		id = 0;
		buff_id = 0;
	}
}
}

public class ConfigBuffShow : Game.f_buffshow, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};
