/*
 * Monster config rows round-trip through a byte stream field by field, base first, and
 * ConfigMonsterData keys them by id for lookup.
 */
namespace Game
{
public class f_monster : m_base
{
    public int		    id;           //怪物数据id
	public string		name = "";    //怪物名称
	public string		resource = "";  //怪物形象
	public int		    lv;           //等级
	public int		    group;        //左右阵营
	public double		scale;        //缩放比例

	public f_monster( )
	{

	}
	public override string get_name( )
	{
		return "f_monster";
	}
	/// <summary>
	/// The sequence here mirrors write; a field added to one side must be added at the same
	/// position on the other.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		resource = _k_ss.ReadString();
		lv = _k_ss.ReadInt();
		group = _k_ss.ReadInt();
		scale = _k_ss.ReadDouble();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteString(resource);
		_k_ss.WriteInt(lv);
		_k_ss.WriteInt(group);
		_k_ss.WriteDouble(scale);
	}
	/// <summary>
	/// Resets to the same empty defaults the field initializers give.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		resource = "";
		lv = 0;
		group = 0;
		scale = 0;
	}
}
}

public class ConfigMonsterData : Game.f_monster, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};
