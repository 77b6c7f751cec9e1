/*
 * Skill config rows are serialized field by field in a fixed order after the base fields, with
 * booleans stored as single bytes. Reset returns every field to its zero or empty default. The
 * stream order follows the field declarations, so read, write and Reset must all change together.
 */
namespace Game
{
public class f_skill : m_base
{
    public int		    id;           //数据id
    public string       name = "";    //名字
	public int		    next;         //后续数据id
	public int		    parent;       //父技能
	public int		    type;         //类型
	public string		resource = ""; //资源
	public bool		    keep_walk;    //保持运动
	public int		    score_lv;     //战斗力等级
	public int		    ap;           //消耗
	public int		    hp;           //消耗
	public int          min_hp;     //最小hp限制
	public int		    ack_cnt;      //造成光环伤害的次数
	public int		    max_ack_cnt;  //最大连击数量
	public int          req_ack_cnt;// 重置连击的技能id
	public bool		    ignore_ctl;     //免疫控制
	public bool		    speedup;      //加速
	public int          cast_time; //吟唱时间
	public int		    cd;           //冷却时间
	public int		    combo_intvl;  //连击间隔
	public int		    sel;          //选中的目标类型
	public double		shift;        //偏移

	public int		    func;         //技能作用
	public string		range = "";   //作用范围
	public double		distance;     //适用距离
	public double		mistake;      //最大误差
	public bool		    cont_move;    //可位移
	public int		    count;        //目标数量
	public string       desc = "";  //技能描述
    public string       tip = "";  //温馨提示

	public f_skill( )
	{

	}
	public override string get_name( )
	{
		return "f_skill";
	}
	/// <summary>
	/// Base data is consumed first. Each later read depends on the bytes before it, so one missing
	/// or reordered field shifts every value after it.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadInt();
		name = _k_ss.ReadString();
		next = _k_ss.ReadInt();
		parent = _k_ss.ReadInt();
		type = _k_ss.ReadInt();
		resource = _k_ss.ReadString();
		// A byte equal to 1 becomes true; 0 or any other value becomes false.
		keep_walk = _k_ss.ReadByte() == 1;
		score_lv = _k_ss.ReadInt();
		ap = _k_ss.ReadInt();
		hp = _k_ss.ReadInt();
		min_hp = _k_ss.ReadInt();
		ack_cnt = _k_ss.ReadInt();
		max_ack_cnt = _k_ss.ReadInt();
		req_ack_cnt = _k_ss.ReadInt();
		ignore_ctl = _k_ss.ReadByte() == 1;
		speedup = _k_ss.ReadByte() == 1;
		cast_time = _k_ss.ReadInt();
		cd = _k_ss.ReadInt();
		combo_intvl = _k_ss.ReadInt();
		sel = _k_ss.ReadInt();
		// Shift, distance and mistake are read as doubles; the numbers around them are integers.
		shift = _k_ss.ReadDouble();
		func = _k_ss.ReadInt();
		range = _k_ss.ReadString();
		distance = _k_ss.ReadDouble();
		mistake = _k_ss.ReadDouble();
		cont_move = _k_ss.ReadByte() == 1;
		count = _k_ss.ReadInt();
		desc = _k_ss.ReadString();
		tip = _k_ss.ReadString();
	}
	public override void write(ByteArray _k_ss)
	{
		// Writes the base fields first so the layout matches what read consumes.
		base.write(_k_ss);
		_k_ss.WriteInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteInt(next);
		_k_ss.WriteInt(parent);
		_k_ss.WriteInt(type);
		_k_ss.WriteString(resource);
		// True is written as 1 and false as 0, the values read turns back into booleans.
		_k_ss.WriteByte((byte)(keep_walk? 1:0));
		_k_ss.WriteInt(score_lv);
		_k_ss.WriteInt(ap);
		_k_ss.WriteInt(hp);
		_k_ss.WriteInt(min_hp);
		_k_ss.WriteInt(ack_cnt);
		_k_ss.WriteInt(max_ack_cnt);
		_k_ss.WriteInt(req_ack_cnt);
		_k_ss.WriteByte((byte)(ignore_ctl? 1:0));
		_k_ss.WriteByte((byte)(speedup? 1:0));
		_k_ss.WriteInt(cast_time);
		_k_ss.WriteInt(cd);
		_k_ss.WriteInt(combo_intvl);
		_k_ss.WriteInt(sel);
		_k_ss.WriteDouble(shift);
		_k_ss.WriteInt(func);
		_k_ss.WriteString(range);
		_k_ss.WriteDouble(distance);
		_k_ss.WriteDouble(mistake);
		_k_ss.WriteByte((byte)(cont_move? 1:0));
		_k_ss.WriteInt(count);
		_k_ss.WriteString(desc);
		_k_ss.WriteString(tip);
	}
	/// <summary>
	/// Clears every field, leaving strings empty rather than null so a following write has a value
	/// for each string.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		next = 0;
		parent = 0;
		type = 0;
		resource = "";
		keep_walk = false;
		score_lv = 0;
		ap = 0;
		hp = 0;
		min_hp = 0;
		ack_cnt = 0;
		max_ack_cnt = 0;
		req_ack_cnt = 0;
		ignore_ctl = false;
		speedup = false;
		cast_time = 0;
		cd = 0;
		combo_intvl = 0;
		sel = 0;
		shift = 0;
		func = 0;
		range = "";
		distance = 0;
		mistake = 0;
		cont_move = false;
		count = 0;
		desc = "";
		tip = "";
	}
}
}//Game
