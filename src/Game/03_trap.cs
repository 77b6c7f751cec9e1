/*
 * Trap config rows are serialized to and from a byte stream in a fixed field order after the base
 * fields. Reset returns them to defaults, and ConfigTrapData keys each row by id.
 */
namespace Game
{
public class f_trap : m_base
{
    public int		    id;           //陷阱数据id


		public string		name = "";    //陷阱名称
		public string		resource = "";  //陷阱形象
		public int		    attrid;       //属性组
		public int		    percent;      //伤害比例
		public double		intvl;        //间隔频率
		public double		scale;        //体积缩放
		public string		skills = "";  //技能数据

	public f_trap( ) 
	{

	}
	public override string get_name( )
	{
		return "f_trap";
	}
	/// <summary>
	/// The interval and scale are read as doubles between the integer percent and the skills
	/// string; write must keep this exact sequence.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		resource = _k_ss.ReadString();
		attrid = _k_ss.ReadInt();
		percent = _k_ss.ReadInt();
		intvl = _k_ss.ReadDouble();
		scale = _k_ss.ReadDouble();
		skills = _k_ss.ReadString();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteString(resource);
		_k_ss.WriteInt(attrid);
		_k_ss.WriteInt(percent);
		_k_ss.WriteDouble(intvl);
		_k_ss.WriteDouble(scale);
		_k_ss.WriteString(skills);
	}
	/// <summary>
	/// Clears every field so the instance can be reused.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		resource = "";
		attrid = 0;
		percent = 0;
		intvl = 0;
		scale = 0;
		skills = "";
	}
}
}

public class ConfigTrapData : Game.f_trap, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};
