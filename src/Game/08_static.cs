/*
 * Static pickup object config rows are serialized to and from a byte stream in a fixed order after
 * the base fields. Reset returns them to defaults for reuse, and ConfigStaticData keys each row by
 * id.
 */
namespace Game
{
public class f_static : m_base
{
    public int		    id;           //静态数据id
    public string		name = "";    //静态名称
    public string		resource = "";  //静态物件形象
    public string		pick_effect = "";  //拾取动作
    public int		    pick_sound;   //拾取音效
    public int		    effect_type;  //拾取后的效果类型
    public string		effect_val = "";  //拾取后的效果参数
    public int		    refresh;      //刷新时间
	public f_static( ) 
	{

	}
	public override string get_name( )
	{
		return "f_static";
	}
	/// <summary>
	/// Strings and integers interleave here, so a reader must follow this exact order; the pick
	/// effect string comes before the integer sound and type.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		resource = _k_ss.ReadString();
		pick_effect = _k_ss.ReadString();
		pick_sound = _k_ss.ReadInt();
		effect_type = _k_ss.ReadInt();
		effect_val = _k_ss.ReadString();
		refresh = _k_ss.ReadInt();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteString(resource);
		_k_ss.WriteString(pick_effect);
		_k_ss.WriteInt(pick_sound);
		_k_ss.WriteInt(effect_type);
		_k_ss.WriteString(effect_val);
		_k_ss.WriteInt(refresh);
	}
	/// <summary>
	/// Zeroes numbers and empties strings so a reused instance carries no old values.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		resource = "";
		pick_effect = "";
		pick_sound = 0;
		effect_type = 0;
		effect_val = "";
		refresh = 0;
	}
}
}

public class ConfigStaticData : Game.f_static, IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
};
