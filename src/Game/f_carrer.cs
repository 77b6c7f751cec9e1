/*
 * Career config rows serialize to and from a byte stream after the base fields: scalar fields
 * first, then a counted list of skill entries, then the attack fields. Reset restores defaults and
 * empties the list. A virtual factory creates each skill entry, so a subclass can substitute its
 * own entry type.
 */
using System.Collections.Generic;


namespace Game
{
public class f_carrer : m_base
{
    public uint                id;           //数据id
	public string		    name = "";    //名字
	public bool		        extend;       //域基础职业
	public int		        typeid;       //职业类型
	public string		    coins = "";   //消费
	public string		    returns = "";  //返还
	public string		    resource = "";  //外形
	public int		        attr_id;      //属性基因组
	public int		        grow_attr_id;  //成长基因组
	public string		    defaultWeapon = "";  //瞄准时默认显示武器
	public List<f_carrer_skill> skills = new List<f_carrer_skill>();
	public string		    aps = "";     //攻击动作组

	public int              ap_mode;      //攻击模式
	public string		    view_player = "";  //入场私人位置偏移

	public f_carrer( )
	{

	}
	public override string get_name( )
	{
		return "f_carrer";
	}
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadUInt();
		name = _k_ss.ReadString();
		// Booleans travel as one byte; only the value 1 reads as true, and any other byte reads as
		// false.
		extend = _k_ss.ReadByte() == 1;
		typeid = _k_ss.ReadInt();
		coins = _k_ss.ReadString();
		returns = _k_ss.ReadString();
		resource = _k_ss.ReadString();
		attr_id = _k_ss.ReadInt();
		grow_attr_id = _k_ss.ReadInt();
		defaultWeapon = _k_ss.ReadString();
		// A short count comes before the entries, and a count of zero or less adds nothing.
		// Entries are appended to the existing list, so reading into an instance that was not
		// reset keeps its earlier skills too.
		for (int _k_ik_1=_k_ss.ReadShort(); _k_ik_1>0; _k_ik_1--)
		{
			f_carrer_skill _k_iv_1 = this.create_f_carrer_skill();
			_k_iv_1.read(_k_ss);
			this.skills.Add(_k_iv_1);
		}
		aps = _k_ss.ReadString();
		ap_mode = _k_ss.ReadInt();
		view_player = _k_ss.ReadString();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteUInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteByte((byte)(extend? 1:0));
		_k_ss.WriteInt(typeid);
		_k_ss.WriteString(coins);
		_k_ss.WriteString(returns);
		_k_ss.WriteString(resource);
		_k_ss.WriteInt(attr_id);
		_k_ss.WriteInt(grow_attr_id);
		_k_ss.WriteString(defaultWeapon);
		// The count is written before the entries so read knows how many to consume.
		_k_ss.WriteShort((int)this.skills.Count);
		for (int _k_ik_2=0; _k_ik_2<this.skills.Count; _k_ik_2++)
		{
			f_carrer_skill _k_iv_2 = this.skills[_k_ik_2];
			_k_iv_2.write(_k_ss);
		}
		_k_ss.WriteString(aps);
		_k_ss.WriteInt(ap_mode);
		_k_ss.WriteString(view_player);
	}
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		extend = false;
		typeid = 0;
		coins = "";
		returns = "";
		resource = "";
		attr_id = 0;
		grow_attr_id = 0;
		defaultWeapon = "";
		this.skills.Clear();
		aps = "";
		ap_mode = 0;
		view_player = "";
	}

	public virtual f_carrer_skill create_f_carrer_skill()
	{
		return new f_carrer_skill();
	}
}
}//Game
