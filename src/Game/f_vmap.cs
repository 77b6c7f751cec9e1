/*
 * Map config rows are serialized to and from a byte stream: scalar fields, then two counted lists
 * of level and stage entries, then the guild level last. Reset empties both lists and restores
 * defaults. Virtual factories create each list element, so a subclass can supply its own entry
 * types.
 */
using System.Collections.Generic;

namespace Game
{
public class f_vmap : m_base
{
    public uint                id;           //地图id
	public string		    name = "";    //地图名称
	public int		        group;        //地图组id
	public int		        mission_group;  //任务组
	public string		    coins = "";   //消费
	public string		    time = "";    //限制时长
	public int		        max_role;     //最大玩家数量
	public int		        intvl;        //资源产出间隔
	public int		        timeo;        //限时限次
	public int		        res_intvl;    //授权重置间隔
	public bool		        reset;        //开启线程相同情况下是否重置超时计时
	public bool		        req_relive;   //重生授权
	public bool		        join;         //是否存在队伍副本
	public string		    team = "";    //队伍参数{id,规格}
	public int		        team_stage;   //需要过关数量
	public List<f_vmap_lv> lv = new List<f_vmap_lv>();
	public List<f_vmap_stage> stage = new List<f_vmap_stage>();
	public int		        count;        //副本数量
	public int		        create_role;  //出生位置
	public int		        nearby;       //一轮多次
	public int              guild_ln;   // 公会地图等级

	public f_vmap( )
	{

	}
	public override string get_name( )
	{
		return "f_vmap";
	}
	/// <summary>
	/// The stream order differs from the declaration order: count, create_role and nearby come
	/// before the two lists, and guild_ln follows them. Write keeps the same order.
	/// </summary>
	public override void read(ByteArray _k_ss)
	{
		base.read(_k_ss);
		id = _k_ss.ReadUInt();
		name = _k_ss.ReadString();
		group = _k_ss.ReadInt();
		mission_group = _k_ss.ReadInt();
		coins = _k_ss.ReadString();
		time = _k_ss.ReadString();
		max_role = _k_ss.ReadInt();
		intvl = _k_ss.ReadInt();
		timeo = _k_ss.ReadInt();
		res_intvl = _k_ss.ReadInt();
		// Each of the three flags is one byte, true only when it equals 1.
		reset = _k_ss.ReadByte() == 1;
		req_relive = _k_ss.ReadByte() == 1;
		join = _k_ss.ReadByte() == 1;
		team = _k_ss.ReadString();
		team_stage = _k_ss.ReadInt();
		count = _k_ss.ReadInt();
		create_role = _k_ss.ReadInt();
		nearby = _k_ss.ReadInt();
		// A short count comes before each list, and a count of zero or less adds no entries.
		// Entries are appended, so reading into an instance that was not reset keeps any earlier
		// ones.
		for (int _k_ik_1=_k_ss.ReadShort(); _k_ik_1>0; _k_ik_1--)
		{
			f_vmap_lv _k_iv_1 = this.create_f_vmap_lv();
			_k_iv_1.read(_k_ss);
			this.lv.Add(_k_iv_1);
		}
		// The stage list starts right after the last level entry, so every level entry must
		// consume exactly its own bytes.
		for (int _k_ik_2=_k_ss.ReadShort(); _k_ik_2>0; _k_ik_2--)
		{
			f_vmap_stage _k_iv_2 = this.create_f_vmap_stage();
			_k_iv_2.read(_k_ss);
			this.stage.Add(_k_iv_2);
		}
		guild_ln = _k_ss.ReadInt();
	}
	public override void write(ByteArray _k_ss)
	{
		base.write(_k_ss);
		_k_ss.WriteUInt(id);
		_k_ss.WriteString(name);
		_k_ss.WriteInt(group);
		_k_ss.WriteInt(mission_group);
		_k_ss.WriteString(coins);
		_k_ss.WriteString(time);
		_k_ss.WriteInt(max_role);
		_k_ss.WriteInt(intvl);
		_k_ss.WriteInt(timeo);
		_k_ss.WriteInt(res_intvl);
		_k_ss.WriteByte((byte)(reset? 1:0));
		_k_ss.WriteByte((byte)(req_relive? 1:0));
		_k_ss.WriteByte((byte)(join? 1:0));
		_k_ss.WriteString(team);
		_k_ss.WriteInt(team_stage);
		_k_ss.WriteInt(count);
		_k_ss.WriteInt(create_role);
		_k_ss.WriteInt(nearby);
		// Each list is written as its count followed by its entries in list order.
		_k_ss.WriteShort((int)this.lv.Count);
		for (int _k_ik_3=0; _k_ik_3<this.lv.Count; _k_ik_3++)
		{
			f_vmap_lv _k_iv_3 = this.lv[_k_ik_3];
			_k_iv_3.write(_k_ss);
		}
		_k_ss.WriteShort((int)this.stage.Count);
		for (int _k_ik_4=0; _k_ik_4<this.stage.Count; _k_ik_4++)
		{
			f_vmap_stage _k_iv_4 = this.stage[_k_ik_4];
			_k_iv_4.write(_k_ss);
		}
		_k_ss.WriteInt(guild_ln);
	}
	public override void Reset()
	{
		base.Reset();
		id = 0;
		name = "";
		group = 0;
		mission_group = 0;
		coins = "";
		time = "";
		max_role = 0;
		intvl = 0;
		timeo = 0;
		res_intvl = 0;
		reset = false;
		req_relive = false;
		join = false;
		team = "";
		team_stage = 0;
		count = 0;
		create_role = 0;
		nearby = 0;
		this.lv.Clear();
		this.stage.Clear();
		guild_ln = 0;
	}

	/// <summary>
	/// Called once per entry during read; overriding it lets a subclass fill its lists with derived
	/// entry types.
	/// </summary>
	public virtual f_vmap_lv create_f_vmap_lv()
	{
		return new f_vmap_lv();
	}
	public virtual f_vmap_stage create_f_vmap_stage()
	{
		return new f_vmap_stage();
	}
}
}//Game
