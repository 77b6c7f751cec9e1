/*
 * Skin config rows are serialized in a fixed field order after the base fields, with the two skill
 * flags stored as single bytes. Reset returns all fields to their defaults.
 */
namespace Game
{
public class f_skin : m_base
{
	public int		    id;           //皮肤参数ID
	public string		name = "";    //皮肤名称
	public int		    lv;           //解锁等级
	public int		    carrer;       //解锁职业限制
	public int		    group;        //组进阶（皮肤组内只能进阶解锁顺序一样，根据皮肤id）
	public int		    convert;      //换色
	/// <summary>
	/// Kept here as a raw string; ConfigRoleSkin parses it into an integer array.
	/// </summary>
	public string		args = "";    //解锁相关
	public bool		    effect_skill;  //是否关联职业被动技能
	public bool		    effect_skill_icon;  //是否关联职业被动技能图标
	public string		show_img = "";  //显示图片(职业和皮肤组合)
	public int		    typeid;       //皮肤类型
	public string		desc = "";    //解锁描述
	public string		get_desc = "";  //获取方式描述

	public f_skin( )
	{

	}
	public override string get_name( )
	{
		return "f_skin";
	}
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		lv = _k_ss.ReadInt();
		carrer = _k_ss.ReadInt();
		group = _k_ss.ReadInt();
		convert = _k_ss.ReadInt();
		args = _k_ss.ReadString();
		// Each flag is true only when its byte equals 1.
		effect_skill = _k_ss.ReadByte() == 1;
		effect_skill_icon = _k_ss.ReadByte() == 1;
		show_img = _k_ss.ReadString();
		typeid = _k_ss.ReadInt();
		desc = _k_ss.ReadString();
		get_desc = _k_ss.ReadString();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteInt(lv);
		_k_ss.WriteInt(carrer);
		_k_ss.WriteInt(group);
		_k_ss.WriteInt(convert);
		_k_ss.WriteString(args);
		// Flags are written as 1 or 0 in the same position read expects.
		_k_ss.WriteByte((byte)(effect_skill? 1:0));
		_k_ss.WriteByte((byte)(effect_skill_icon? 1:0));
		_k_ss.WriteString(show_img);
		_k_ss.WriteInt(typeid);
		_k_ss.WriteString(desc);
		_k_ss.WriteString(get_desc);
	}
	/// <summary>
	/// Empties strings and zeroes numbers and flags so a reused instance holds none of an earlier
	/// row's values.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		lv = 0;
		carrer = 0;
		group = 0;
		convert = 0;
		args = "";
		effect_skill = false;
		effect_skill_icon = false;
		show_img = "";
		typeid = 0;
		desc = "";
		get_desc = "";
	}
}
}//Game
