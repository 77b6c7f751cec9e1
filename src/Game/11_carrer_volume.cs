/*
 * Per-level volume and rotation config rows are serialized in a fixed order after the base fields,
 * and ConfigCarrerVolumeData keys each row by its id and level together.
 */
namespace Game
{
public class f_carrer_volume : m_base
{
    public int		    id;           //数据id
    public int		    lv;           //等级
    public double		volume;       //体积
    public double		rotate;       //转身速度
    public double		half_rotate;  //半身转身速度
    public double		full_rotate;  //半身全身度

	public f_carrer_volume( )
	{

	}
	public override string get_name( )
	{
		return "f_carrer_volume";
	}
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		lv = _k_ss.ReadInt();
		volume = _k_ss.ReadDouble();
		rotate = _k_ss.ReadDouble();
		half_rotate = _k_ss.ReadDouble();
		full_rotate = _k_ss.ReadDouble();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteInt(lv);
		_k_ss.WriteDouble(volume);
		_k_ss.WriteDouble(rotate);
		_k_ss.WriteDouble(half_rotate);
		_k_ss.WriteDouble(full_rotate);
	}
	public override void Reset()
	{
		base.Reset();
		id = 0;
		lv = 0;
		volume = 0;
		rotate = 0;
		half_rotate = 0;
		full_rotate = 0;
	}
}
}

public class ConfigCarrerVolumeData : Game.f_carrer_volume, IConfig<string>
{
    /// <summary>
    /// Joins id and level with an underscore, so id 3 at level 2 gives the key "3_2"; one id can
    /// thus hold a separate row for each level.
    /// </summary>
    public string GetKey()
    {
        return this.id + "_" + this.lv;
    }
};
