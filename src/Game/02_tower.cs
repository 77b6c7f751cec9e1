/*
 * Tower config rows are read from and written to a byte stream in one fixed field order after the
 * base fields, and Reset restores each field's default. ConfigTowerData keys each row by its id.
 */
namespace Game
{
public class f_tower : m_base
{
    public int		    id;           //塔数编号
	public string		name = "";    //塔显名字
	public string		resource = "";  //塔模型
	public int		    group;        //塔组
	public int		    lv;           //塔等级
	public string		next = "";    //后续塔编号
	public int		    flag;         //分支标记
	public string		default_buff = "";  //默认buff
	public double		scale;        //缩放
	public f_tower( ) 
	{

	}
	public override string get_name( )
	{
		return "f_tower";
	}
	/// <summary>
	/// Base fields are read first, then each field in the same order write uses; changing one side
	/// without the other shifts every later value.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		resource = _k_ss.ReadString();
		group = _k_ss.ReadInt();
		lv = _k_ss.ReadInt();
		next = _k_ss.ReadString();
		flag = _k_ss.ReadInt();
		default_buff = _k_ss.ReadString();
		scale = _k_ss.ReadDouble();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteString(resource);
		_k_ss.WriteInt(group);
		_k_ss.WriteInt(lv);
		_k_ss.WriteString(next);
		_k_ss.WriteInt(flag);
		_k_ss.WriteString(default_buff);
		_k_ss.WriteDouble(scale);
	}
	/// <summary>
	/// Strings go back to empty rather than null, matching the initial values.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		resource = "";
		group = 0;
		lv = 0;
		next = "";
		flag = 0;
		default_buff = "";
		scale = 0;
	}
}
}

public class ConfigTowerData : Game.f_tower, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};
