/*
 * Defines serializable record types that copy game data between public fields and a ByteArray
 * stream, one class per record. Every class overrides get_name to return its own class name, and
 * pairs read and write methods that handle the same fields in the same order, so the stream
 * carries no field names and only position identifies a value. read and write always handle the
 * base class first, then the class's own scalars, nested records and count-prefixed lists. Nested
 * records such as coin or race read and write themselves inline. Reset restores the initial field
 * values, and a static Creator returns a fresh instance.
 */
namespace Game
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A flat record of six unsigned 32-bit values with no lists or nested records, so its stream
	/// size is fixed once the base part is known.
	/// </summary>
	public class p_pay : m_base
	{
		public uint id = 0;
		public uint pay_id = 0;
		public uint pay_time = 0;		// 支付时间
		public uint rmb = 0;
		public uint gold = 0;
		public uint extra_gold = 0;

		public p_pay()
		{
		}

		public override string get_name()
		{
			return "p_pay";
		}

		public override void read(ByteArray _k_ss)
		{
			// The base fields come first in the stream, so every subclass layout starts with the
			// m_base layout; write at the top of its own method keeps the same order.
			base.read(_k_ss);
			// The unsigned fields travel through the signed int calls. In C#'s default unchecked
			// context the cast keeps the bit pattern, so a value above int.MaxValue is written as
			// a negative int and comes back as the same uint here.
			id = (uint)_k_ss.ReadInt();
			pay_id = (uint)_k_ss.ReadInt();
			pay_time = (uint)_k_ss.ReadInt();
			rmb = (uint)_k_ss.ReadInt();
			gold = (uint)_k_ss.ReadInt();
			extra_gold = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// This order must stay identical to read: moving one line shifts every later value
			// into the wrong field on the other side.
			_k_ss.WriteInt((int)id);
			_k_ss.WriteInt((int)pay_id);
			_k_ss.WriteInt((int)pay_time);
			_k_ss.WriteInt((int)rmb);
			_k_ss.WriteInt((int)gold);
			_k_ss.WriteInt((int)extra_gold);
		}

		public override void Reset()
		{
			base.Reset();
			// Sets every field back to its initializer value so that a pooled or reused instance
			// can be filled by the next read.
			id = 0;
			pay_id = 0;
			pay_time = 0;
			rmb = 0;
			gold = 0;
			extra_gold = 0;
		}

		/// <summary>
		/// The new modifier hides the inherited Creator, so which factory runs depends on the
		/// static type used at the call site: p_pay.Creator() builds a p_pay.
		/// </summary>
		public static new p_pay Creator()
		{
			return new p_pay();
		}
	}

	/// <summary>
	/// Holds one race's state together with a variable-length list of per-goal bytes that follows
	/// the fixed fields in the stream.
	/// </summary>
	public class p_race : m_base
	{
		public ushort id = 0;									// 赛事id
		public bool enable = false;								// 是否开启
		public byte last_stage_lv = 0;							// 最后一关的等级(无法进入的关卡不处于该状态开启状态)
		public ushort last_stage_xp = 0;						// 最后一关的经验(无法进入的关卡不处于该状态开启状态)
		public byte last_stage_recv = 0;						// 最后一关的领取(无法进入的关卡不处于该状态开启状态)
		public List<byte> goals = new List<byte> ();				// 记录关卡目标是否完成

		public p_race()
		{
		}

		public override string get_name()
		{
			return "p_race";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (ushort)_k_ss.ReadShort();
			// Only a byte equal to 1 becomes true, so 0, 2 or 255 all read as false, while write
			// emits only 0 or 1.
			enable = _k_ss.ReadByte() == 1;
			last_stage_lv = _k_ss.ReadByte();
			last_stage_xp = (ushort)_k_ss.ReadShort();
			last_stage_recv = _k_ss.ReadByte();
			// The count prefix drives the loop, so a count of zero or below reads no elements.
			// Elements are appended to goals without clearing it first, so reading into an
			// instance that already has goals leaves the old entries in front unless Reset runs
			// first.
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				byte _tmp_elem = _k_ss.ReadByte();
				goals.Add (_tmp_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(id);
			_k_ss.WriteByte((byte)(enable?1:0));
			_k_ss.WriteByte(last_stage_lv);
			_k_ss.WriteShort(last_stage_xp);
			_k_ss.WriteByte(last_stage_recv);
			// The element count goes out before the elements, which is the prefix that read's loop
			// consumes; an empty list writes just the count.
			_k_ss.WriteShort (goals.Count);
			for (int _j = 0; _j < goals.Count; _j++) {
				byte _tmp_elem = goals [_j];
				_k_ss.WriteByte (_tmp_elem);
			}
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			enable = false;
			last_stage_lv = 0;
			last_stage_xp = 0;
			last_stage_recv = 0;
			// Clear empties the existing list instead of replacing it, so any other reference to
			// this goals list also sees it empty.
			goals.Clear ();
		}

		public static new p_race Creator()
		{
			return new p_race();
		}
	}

	/// <summary>
	/// A ranking row whose stream layout is row, role_id, then two count-prefixed string lists,
	/// elements before args.
	/// </summary>
	public class p_rank_row : m_base
	{
		public ushort row = 0;
		public uint role_id = 0;								 // 角色ID
		public List<string> elements = new List<string>();	// 所有的元素列表
		public List<string> args = new List<string>();		// 附加的参数
		public p_rank_row()
		{
		}

		public override string get_name()
		{
			return "p_rank_row";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			row = (ushort)_k_ss.ReadShort();
			role_id = (uint)_k_ss.ReadInt();
			// Each list has its own count prefix read right before its items, so a row with 3
			// elements and 0 args reads count 3, three strings, then count 0 and no strings.
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				string _v_elem = _k_ss.ReadString();
				elements.Add(_v_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				string _v_elem = _k_ss.ReadString();
				args.Add(_v_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(row);
			_k_ss.WriteInt((int)role_id);
			// Counts come from the lists at write time, so whatever the lists hold is what the
			// reader's loops will expect.
			_k_ss.WriteShort(elements.Count);
			for(int _i = 0; _i < elements.Count; ++_i) {
				string _v_elem = elements[_i];
				_k_ss.WriteString(_v_elem);
			}
			_k_ss.WriteShort(args.Count);
			for(int _i = 0; _i < args.Count; ++_i) {
				string _v_elem = args[_i];
				_k_ss.WriteString(_v_elem);
			}
		}

		public override void Reset()
		{
			base.Reset();
			row = 0;
			role_id = 0;
			elements.Clear();
			args.Clear();
		}

		public static new p_rank_row Creator()
		{
			return new p_rank_row();
		}
	}
	/// <summary>
	/// Four unsigned currency amounts in fixed order; p_role embeds one of these and serializes it
	/// inline between its own fields.
	/// </summary>
	public class p_coin : m_base
	{
		public uint gold = 0;									// 金刚石
		public uint bgold = 0;									// 绑定金刚石
		public uint silver = 0;									// 夏洛币
		public uint bsilver = 0;								// 绑定夏洛币
		public p_coin()
		{
		}

		public override string get_name()
		{
			return "p_coin";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Read order gold, bgold, silver, bsilver must match write, since two of these sit
			// next to each other with the same type and a swap would go unnoticed at runtime.
			gold = (uint)_k_ss.ReadInt();
			bgold = (uint)_k_ss.ReadInt();
			silver = (uint)_k_ss.ReadInt();
			bsilver = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)gold);
			_k_ss.WriteInt((int)bgold);
			_k_ss.WriteInt((int)silver);
			_k_ss.WriteInt((int)bsilver);
		}

		public override void Reset()
		{
			base.Reset();
			gold = 0;
			bgold = 0;
			silver = 0;
			bsilver = 0;
		}

		public static new p_coin Creator()
		{
			return new p_coin();
		}
	}
	/// <summary>
	/// Three more unsigned counters that p_role serializes inline right after coin.
	/// </summary>
	public class p_coin_ex : m_base
	{
		public uint egg = 0;									// 宠物蛋数量
		public uint guildc = 0;									// 工会贡献值
		public uint badgec = 0;									// 徽章兑换值
		public p_coin_ex()
		{
		}

		public override string get_name()
		{
			return "p_coin_ex";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			egg = (uint)_k_ss.ReadInt();
			guildc = (uint)_k_ss.ReadInt();
			badgec = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)egg);
			_k_ss.WriteInt((int)guildc);
			_k_ss.WriteInt((int)badgec);
		}

		public override void Reset()
		{
			base.Reset();
			egg = 0;
			guildc = 0;
			badgec = 0;
		}

		public static new p_coin_ex Creator()
		{
			return new p_coin_ex();
		}
	}
	/// <summary>
	/// Full role record built on p_role_base: base fields first, then scalars mixed with four
	/// embedded records that read and write themselves at fixed points in the sequence.
	/// </summary>
	public class p_role : p_role_base
	{
		public uint xp = 0;										// 经验(软)
		public uint honor_xp = 0;								// 荣耀经验
		public uint vip_begs = 0;								// VIP开始时间
		public uint vip_ends = 0;								// VIP结束时间
		public uint first_pay_time = 0;							// 首次充值时间
		public ushort map_id = 0;									// 当前地图
		public ushort match_map_id = 0;							// 匹配的地图
		public uint guide_step = 0;									// 引导步骤	
		public byte social = 0;									// 社交屏蔽位
		public uint team_id = 0;								// 组队的ID
		public byte lottery_cnt = 0;							// 抽奖次数
		public string guide_pad = "";								// 特殊数据填充
		public string account_name = "";							// 帐户名
		public p_coin coin = new p_coin();							// 货币
		public p_coin_ex coin_ex = new p_coin_ex();						// 额外货币
		public p_carrer pcarrer = new p_carrer();					// 职业特征信息
		public p_race race = new p_race();							// 赛事

		public p_role()
		{
		}

		public override string get_name()
		{
			return "p_role";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Stream order is set by these calls, not by the field declarations above:
			// account_name comes first here even though it is declared late.
			account_name = _k_ss.ReadString();
			xp = (uint)_k_ss.ReadInt();
			honor_xp = (uint)_k_ss.ReadInt();
			vip_begs = (uint)_k_ss.ReadInt();
			vip_ends = (uint)_k_ss.ReadInt();
			first_pay_time = (uint)_k_ss.ReadInt();
			// coin and coin_ex consume their own bytes in place, so their layouts are part of this
			// record's layout; adding a field to p_coin changes where map_id is found.
			coin.read(_k_ss);
			coin_ex.read(_k_ss);
			map_id = (ushort)_k_ss.ReadShort();
			match_map_id = (ushort)_k_ss.ReadShort();
			guide_step = (uint)_k_ss.ReadInt();
			guide_pad = _k_ss.ReadString();
			social = _k_ss.ReadByte();
			pcarrer.read(_k_ss);
			// race.read appends to race.goals, and race is the same object across reads, so
			// reusing a p_role for a second read needs Reset first to avoid doubled goals.
			race.read(_k_ss);
			team_id = (uint)_k_ss.ReadInt();
			lottery_cnt = _k_ss.ReadByte();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(account_name);
			_k_ss.WriteInt((int)xp);
			_k_ss.WriteInt((int)honor_xp);
			_k_ss.WriteInt((int)vip_begs);
			_k_ss.WriteInt((int)vip_ends);
			_k_ss.WriteInt((int)first_pay_time);
			coin.write(_k_ss);
			coin_ex.write(_k_ss);
			_k_ss.WriteShort(map_id);
			_k_ss.WriteShort(match_map_id);
			_k_ss.WriteInt((int)guide_step);
			_k_ss.WriteString(guide_pad);
			_k_ss.WriteByte(social);
			// Nested write calls sit at the same positions as the nested read calls above; both
			// sequences have to change together.
			pcarrer.write(_k_ss);
			race.write(_k_ss);
			_k_ss.WriteInt((int)team_id);
			_k_ss.WriteByte(lottery_cnt);
		}

		public override void Reset()
		{
			base.Reset();
			account_name = "";
			xp = 0;
			honor_xp = 0;
			vip_begs = 0;
			vip_ends = 0;
			first_pay_time = 0;
			// Resets the embedded objects in place rather than creating new ones, so references
			// already held to coin, race and the others stay valid.
			coin.Reset();
			coin_ex.Reset();
			map_id = 0;
			match_map_id = 0;
			guide_step = 0;
			guide_pad = "";
			social = 0;
			pcarrer.Reset();
			race.Reset();
			team_id = 0;
			lottery_cnt = 0;
		}

		public static new p_role Creator()
		{
			return new p_role();
		}
	}

	/// <summary>
	/// Adds two unsigned timestamps after the p_role_base layout; nothing else in the record
	/// changes size.
	/// </summary>
	public class p_role_panel : p_role_base
	{
		public uint logout_time = 0;							// 登出时间
		public uint delete_time = 0;							// 删除时间戳

		public p_role_panel()
		{
		}

		public override string get_name()
		{
			return "p_role_panel";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			logout_time = (uint)_k_ss.ReadInt();
			delete_time = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)logout_time);
			_k_ss.WriteInt((int)delete_time);
		}

		public override void Reset()
		{
			base.Reset();
			logout_time = 0;
			delete_time = 0;
		}

		public static new p_role_panel Creator()
		{
			return new p_role_panel();
		}
	}
	/// <summary>
	/// A role view with a variable-length medal list in the middle of the stream, so every field
	/// after the list is found only after all medals are read.
	/// </summary>
	public class p_role_view : p_role_base
	{
		public uint vip_begs = 0;								// VIP开始时间
		public uint vip_ends = 0;								// VIP结束时间
		public uint distance = 0;								// 距离
		/// <summary>
		/// Unlike p_role's ushort map_id, this one is a single byte on the wire via ReadByte and
		/// WriteByte.
		/// </summary>
		public byte map_id = 0;									// 地图ID
		public uint attention = 0;								// 关注
		public uint fans = 0;									// 粉丝
		public string notename = "";								// 备注名
		public string guild_name = "";								// 帮派名称
		public List<p_honor_medal> honor_medals
			= new List<p_honor_medal>();				//战勋（代表角色战功等级序列）
		public bool online = true;								// 是否在线
		public p_role_view()
		{
		}

		public override string get_name()
		{
			return "p_role_view";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			vip_begs = (uint)_k_ss.ReadInt();
			vip_ends = (uint)_k_ss.ReadInt();
			// The stream order here is vip_begs, vip_ends, notename, distance, medals, map_id,
			// online, attention, fans, guild_name, which differs from the declaration order.
			notename = _k_ss.ReadString();
			distance = (uint)_k_ss.ReadInt();
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				// A new p_honor_medal is created for each counted entry and filled from the
				// stream, so the list ends up holding its own instances.
				p_honor_medal _tmp_elem = new p_honor_medal();
				_tmp_elem.read(_k_ss);
				honor_medals.Add(_tmp_elem);
			}
			map_id = _k_ss.ReadByte();
			// As elsewhere, only a byte of 1 reads as online; any other value reads as offline.
			online = _k_ss.ReadByte() == 1;
			attention = (uint)_k_ss.ReadInt();
			fans = (uint)_k_ss.ReadInt();
			guild_name = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)vip_begs);
			_k_ss.WriteInt((int)vip_ends);
			_k_ss.WriteString(notename);
			_k_ss.WriteInt((int)distance);
			// The medal count is written before the medals, and each medal then writes its own
			// layout, matching the loop in read.
			_k_ss.WriteShort(honor_medals.Count);
			for(int _i = 0; _i < honor_medals.Count; ++_i) {
				p_honor_medal _tmp_elem = honor_medals[_i];
				_tmp_elem.write(_k_ss);
			}
			_k_ss.WriteByte(map_id);
			_k_ss.WriteByte((byte)(online?1:0));
			_k_ss.WriteInt((int)attention);
			_k_ss.WriteInt((int)fans);
			_k_ss.WriteString(guild_name);
		}

		public override void Reset()
		{
			base.Reset();
			vip_begs = 0;
			vip_ends = 0;
			notename = "";
			distance = 0;
			honor_medals.Clear();
			map_id = 0;
			// Reset sets online back to true, the same as the initializer, so a cleared view
			// counts as online until the next read says otherwise.
			online = true;
			attention = 0;
			fans = 0;
			guild_name = "";
		}

		public static new p_role_view Creator()
		{
			return new p_role_view();
		}
	}
	/// <summary>
	/// A compact search result: a uint id, a string name, then three single-byte levels.
	/// </summary>
	public class p_search_role : m_base
	{
		public uint id = 0;										// 角色ID
		public string name = "";								// 角色的名称
		public byte lv = 0;										// 等级
		public byte stage_lv = 0;								// 闯关等级
		public byte honor_lv = 0;								// 战功等级
		public p_search_role()
		{
		}

		public override string get_name()
		{
			return "p_search_role";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			name = _k_ss.ReadString();
			lv = _k_ss.ReadByte();
			stage_lv = _k_ss.ReadByte();
			honor_lv = _k_ss.ReadByte();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteString(name);
			_k_ss.WriteByte(lv);
			_k_ss.WriteByte(stage_lv);
			_k_ss.WriteByte(honor_lv);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			name = "";
			lv = 0;
			stage_lv = 0;
			honor_lv = 0;
		}

		public static new p_search_role Creator()
		{
			return new p_search_role();
		}
	}
	/// <summary>
	/// Combat attributes stored as sixteen 16-bit unsigned values plus one float; move sits second
	/// in the stream after hp and ap, and the reader depends on that exact position.
	/// </summary>
	public class p_attr : m_base
	{
		public ushort hp = 0;									// 生命值
		public ushort ap = 0;									// 行动力
		public float move = 0;									// 移动系数
		public ushort ack = 0;									// 攻击力
		public ushort def = 0;									// 防御值
		public ushort avoid = 0;								// 闪避
		public ushort sub_def = 0;								// 反击时的防御值
		public ushort sub_avoid = 0;							// 反击时的闪避值
		public ushort crit = 0;									// 暴击
		public ushort crit_val = 0;								// 暴击对防御力的削弱值
		public ushort tenacity = 0;								// 韧性
		public ushort tenacity_val = 0;							// 韧性对暴击伤害的削弱值
		public ushort rotate = 0;								// 转化:0.01%为单位
		public ushort cure = 0;									// 治疗效果
		public ushort ack_freq = 0;								// 攻击频率
		public ushort sub_hurt = 0;								// 减免全场景的伤害比例: 万分比
		public p_attr()
		{
		}

		public override string get_name()
		{
			return "p_attr";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			hp = (ushort)_k_ss.ReadShort();
			ap = (ushort)_k_ss.ReadShort();
			// The only float in this record is read between two shorts, so the stream mixes value
			// widths, and the order of types matters as much as the order of fields.
			move = _k_ss.ReadFloat();
			ack = (ushort)_k_ss.ReadShort();
			def = (ushort)_k_ss.ReadShort();
			avoid = (ushort)_k_ss.ReadShort();
			sub_def = (ushort)_k_ss.ReadShort();
			sub_avoid = (ushort)_k_ss.ReadShort();
			crit = (ushort)_k_ss.ReadShort();
			crit_val = (ushort)_k_ss.ReadShort();
			tenacity = (ushort)_k_ss.ReadShort();
			tenacity_val = (ushort)_k_ss.ReadShort();
			rotate = (ushort)_k_ss.ReadShort();
			cure = (ushort)_k_ss.ReadShort();
			ack_freq = (ushort)_k_ss.ReadShort();
			sub_hurt = (ushort)_k_ss.ReadShort();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(hp);
			_k_ss.WriteShort(ap);
			_k_ss.WriteFloat(move);
			_k_ss.WriteShort(ack);
			_k_ss.WriteShort(def);
			_k_ss.WriteShort(avoid);
			_k_ss.WriteShort(sub_def);
			_k_ss.WriteShort(sub_avoid);
			_k_ss.WriteShort(crit);
			_k_ss.WriteShort(crit_val);
			_k_ss.WriteShort(tenacity);
			_k_ss.WriteShort(tenacity_val);
			_k_ss.WriteShort(rotate);
			_k_ss.WriteShort(cure);
			_k_ss.WriteShort(ack_freq);
			_k_ss.WriteShort(sub_hurt);
		}

		/// <summary>
		/// Every attribute, including the float move, returns to zero, the same as the
		/// initializers.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			hp = 0;
			ap = 0;
			move = 0;
			ack = 0;
			def = 0;
			avoid = 0;
			sub_def = 0;
			sub_avoid = 0;
			crit = 0;
			crit_val = 0;
			tenacity = 0;
			tenacity_val = 0;
			rotate = 0;
			cure = 0;
			ack_freq = 0;
			sub_hurt = 0;
		}

		public static new p_attr Creator()
		{
			return new p_attr();
		}
	}
	/// <summary>
	/// A small role status record: id, map byte, and a team flag stored as a 0 or 1 byte.
	/// </summary>
	public class p_role_ex : m_base
	{
		public uint id = 0;										// 角色ID
		public byte map_id = 0;									// 地图ID
		public bool team = false;								// 是否在组队中
		public p_role_ex()
		{
		}

		public override string get_name()
		{
			return "p_role_ex";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			map_id = _k_ss.ReadByte();
			team = _k_ss.ReadByte() == 1;
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte(map_id);
			_k_ss.WriteByte((byte)(team?1:0));
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			map_id = 0;
			team = false;
		}

		public static new p_role_ex Creator()
		{
			return new p_role_ex();
		}
	}
	/// <summary>
	/// A shop entry with one embedded p_wildcoin for the goods, followed by a count-prefixed list
	/// of p_wildcoin prices and a state byte at the end.
	/// </summary>
	public class p_shop_goods : m_base
	{
		public byte index = 0;									// 序号
		public p_wildcoin goods = new p_wildcoin();
		public List<p_wildcoin> coins = new List<p_wildcoin>();	// 价值
		public byte state = 0;									// 状态(0:正常 1:已购买)
		public p_shop_goods()
		{
		}

		public override string get_name()
		{
			return "p_shop_goods";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			index = _k_ss.ReadByte();
			// goods reads its own layout inline before the price count, so the count prefix comes
			// only after that embedded record.
			goods.read(_k_ss);
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				// Each price gets a new p_wildcoin filled from the stream, and coins is appended
				// to, so a reused instance needs Reset before the next read.
				p_wildcoin _tmp_elem = new p_wildcoin();
				_tmp_elem.read(_k_ss);
				coins.Add(_tmp_elem);
			}
			state = _k_ss.ReadByte();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(index);
			goods.write(_k_ss);
			_k_ss.WriteShort(coins.Count);
			for(int _i = 0; _i < coins.Count; ++_i) {
				p_wildcoin _tmp_elem = coins[_i];
				_tmp_elem.write(_k_ss);
			}
			_k_ss.WriteByte(state);
		}

		public override void Reset()
		{
			base.Reset();
			index = 0;
			// The embedded goods is reset in place while coins is cleared, which drops the price
			// objects the list held.
			goods.Reset();
			coins.Clear();
			state = 0;
		}

		public static new p_shop_goods Creator()
		{
			return new p_shop_goods();
		}
	}
	/// <summary>
	/// Skin entry: a ushort id and an unsigned timeout, written in that order.
	/// </summary>
	public class p_skin : m_base
	{
		public ushort id = 0;									// 皮肤模型ID
		public uint timeout = 0;								// 过期时间
		public p_skin()
		{
		}

		public override string get_name()
		{
			return "p_skin";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (ushort)_k_ss.ReadShort();
			timeout = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(id);
			_k_ss.WriteInt((int)timeout);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			timeout = 0;
		}

		public static new p_skin Creator()
		{
			return new p_skin();
		}
	}
	/// <summary>
	/// A named outfit slot with three separate count-prefixed ushort lists. Nothing here limits
	/// their lengths, and each list is written with whatever count it holds.
	/// </summary>
	public class p_set : m_base
	{
		public byte id = 0;										// 位置ID
		public string name = "";									// 搭配名称
		public List<ushort> e1 = new List<ushort>();			// 三个部位上装备的物品ID
		public List<ushort> e2 = new List<ushort>();			// 三个部位上装备的物品ID
		public List<ushort> e3 = new List<ushort>();			// 三个部位上装备的物品ID

		public p_set()
		{
		}

		public override string get_name()
		{
			return "p_set";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadByte();
			name = _k_ss.ReadString();
			// The three lists are read one after another, each with its own count, so e1 holding 2
			// items and e2 none reads count 2, two shorts, count 0, then e3's count.
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				ushort _tmp_elem = (ushort)_k_ss.ReadShort();
				e1.Add(_tmp_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				ushort _tmp_elem = (ushort)_k_ss.ReadShort();
				e2.Add(_tmp_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				ushort _tmp_elem = (ushort)_k_ss.ReadShort();
				e3.Add(_tmp_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(id);
			_k_ss.WriteString(name);
			// Write mirrors read list by list: count then items for e1, then e2, then e3.
			_k_ss.WriteShort(e1.Count);
			for(int _i = 0; _i < e1.Count; ++_i) {
				ushort _tmp_elem = e1[_i];
				_k_ss.WriteShort(_tmp_elem);
			}
			_k_ss.WriteShort(e2.Count);
			for(int _i = 0; _i < e2.Count; ++_i) {
				ushort _tmp_elem = e2[_i];
				_k_ss.WriteShort(_tmp_elem);
			}
			_k_ss.WriteShort(e3.Count);
			for(int _i = 0; _i < e3.Count; ++_i) {
				ushort _tmp_elem = e3[_i];
				_k_ss.WriteShort(_tmp_elem);
			}
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			name = "";
			e1.Clear();
			e2.Clear();
			e3.Clear();
		}

		public static new p_set Creator()
		{
			return new p_set();
		}
	}
	/// <summary>
	/// A social-list entry layered on p_role_base, with two boolean flags sent as bytes and a
	/// string note between the integer fields.
	/// </summary>
	public class p_social : p_role_base
	{
		public byte group = 0;									// 分组类型
		public byte map_id = 0;									// 地图ID
		public bool team = false;								// 是否在组队中
		public bool online = true;								// 是否在线
		public uint ctime = 0;									// 添加时间
		public string notename = "";								// 备注名
		public uint misc = 0;									//观战ID
		public uint attention = 0;								// 关注
		public uint fans = 0;									// 粉丝
		public p_social()
		{
		}

		public override string get_name()
		{
			return "p_social";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			group = _k_ss.ReadByte();
			map_id = _k_ss.ReadByte();
			// team and online each take one byte, and each is true only when that byte is exactly
			// 1.
			team = _k_ss.ReadByte() == 1;
			online = _k_ss.ReadByte() == 1;
			ctime = (uint)_k_ss.ReadInt();
			notename = _k_ss.ReadString();
			misc = (uint)_k_ss.ReadInt();
			attention = (uint)_k_ss.ReadInt();
			fans = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(group);
			_k_ss.WriteByte(map_id);
			_k_ss.WriteByte((byte)(team?1:0));
			_k_ss.WriteByte((byte)(online?1:0));
			_k_ss.WriteInt((int)ctime);
			_k_ss.WriteString(notename);
			_k_ss.WriteInt((int)misc);
			_k_ss.WriteInt((int)attention);
			_k_ss.WriteInt((int)fans);
		}

		public override void Reset()
		{
			base.Reset();
			group = 0;
			map_id = 0;
			team = false;
			// online resets to true, matching its initializer, while team resets to false.
			online = true;
			ctime = 0;
			notename = "";
			misc = 0;
			attention = 0;
			fans = 0;
		}

		public static new p_social Creator()
		{
			return new p_social();
		}
	}
	/// <summary>
	/// A role id paired with a single state byte; the meaning of the byte values is not decoded
	/// here.
	/// </summary>
	public class p_social_state : m_base
	{
		public uint id = 0;										// 角色ID
		public byte state = 0;									// 角色的状态
		public p_social_state()
		{
		}

		public override string get_name()
		{
			return "p_social_state";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			state = _k_ss.ReadByte();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte(state);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			state = 0;
		}

		public static new p_social_state Creator()
		{
			return new p_social_state();
		}
	}
	/// <summary>
	/// Nine strings in a fixed order with no other types, so the reader relies entirely on that
	/// order to tell them apart.
	/// </summary>
	public class p_device_info : m_base
	{
		public string did = "";									// 设备ID
		public string game_version = "";							// 当前游戏的版本号
		public string os = "";									// 操作系统(Windows, Mac, Android, IOS)
		public string os_version = "";							// 操作系统版本
		public string device_name = "";						// 机器名称
		public string device_type = "";							// 设备类型
		public string screen = "";								// 分辨率
		public string mno = "";									// IMEI or Mobile Device identification Number
		public string nm = "";									// 联网模式(0:2G 1:2.5G 2:3G 3:wifi 4:4G)
		public p_device_info()
		{
		}

		public override string get_name()
		{
			return "p_device_info";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// read and write list the strings in the same order; inserting a field means adding it
			// at the same position in both methods.
			did = _k_ss.ReadString();
			game_version = _k_ss.ReadString();
			os = _k_ss.ReadString();
			os_version = _k_ss.ReadString();
			device_name = _k_ss.ReadString();
			device_type = _k_ss.ReadString();
			screen = _k_ss.ReadString();
			mno = _k_ss.ReadString();
			nm = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(did);
			_k_ss.WriteString(game_version);
			_k_ss.WriteString(os);
			_k_ss.WriteString(os_version);
			_k_ss.WriteString(device_name);
			_k_ss.WriteString(device_type);
			_k_ss.WriteString(screen);
			_k_ss.WriteString(mno);
			_k_ss.WriteString(nm);
		}

		public override void Reset()
		{
			base.Reset();
			did = "";
			game_version = "";
			os = "";
			os_version = "";
			device_name = "";
			device_type = "";
			screen = "";
			mno = "";
			nm = "";
		}

		public static new p_device_info Creator()
		{
			return new p_device_info();
		}
	}
	/// <summary>
	/// A step byte followed by an unsigned timestamp.
	/// </summary>
	public class p_link_step : m_base
	{
		public byte step = 0;									// 步骤数
		public uint timestamp = 0;								// 时间戳
		public p_link_step()
		{
		}

		public override string get_name()
		{
			return "p_link_step";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			step = _k_ss.ReadByte();
			timestamp = (uint)_k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(step);
			_k_ss.WriteInt((int)timestamp);
		}

		public override void Reset()
		{
			base.Reset();
			step = 0;
			timestamp = 0;
		}

		public static new p_link_step Creator()
		{
			return new p_link_step();
		}
	}
	/// <summary>
	/// A team header followed by a count-prefixed member list, each member serialized with the
	/// p_role_base layout of p_team_mb.
	/// </summary>
	public class p_team : m_base
	{
		public uint id = 0;										// 队伍ID
		public byte state = 0;									// 队伍状态
		public byte map_id = 0;									// 当前地图ID
		public uint ctime = 0;									// 队伍创建时间
		public List<p_team_mb> mbs = new List<p_team_mb>();	// 队员成员
		public p_team()
		{
		}

		public override string get_name()
		{
			return "p_team";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			state = _k_ss.ReadByte();
			map_id = _k_ss.ReadByte();
			ctime = (uint)_k_ss.ReadInt();
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				// Each member is a new p_team_mb filled from the stream and appended to mbs, so
				// reading into a used instance requires Reset first.
				p_team_mb _tmp_elem = new p_team_mb();
				_tmp_elem.read(_k_ss);
				mbs.Add(_tmp_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte(state);
			_k_ss.WriteByte(map_id);
			_k_ss.WriteInt((int)ctime);
			_k_ss.WriteShort(mbs.Count);
			for(int _i = 0; _i < mbs.Count; ++_i) {
				p_team_mb _tmp_elem = mbs[_i];
				_tmp_elem.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			state = 0;
			map_id = 0;
			ctime = 0;
			mbs.Clear();
		}

		public static new p_team Creator()
		{
			return new p_team();
		}
	}
	/// <summary>
	/// A team summary with one embedded leader record. count is its own byte and is not derived
	/// from any list in this class.
	/// </summary>
	public class p_team_simple : m_base
	{
		public uint id = 0;										// 队伍id
		public byte map_id = 0;									// 当前地图ID
		public uint ctime = 0;									// 队伍创建时间
		public p_team_mb leader = new p_team_mb();				// 队长信息
		public byte count = 0;									// 当前队伍人数

		public p_team_simple()
		{
		}

		public override string get_name()
		{
			return "p_team_simple";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (uint)_k_ss.ReadInt();
			map_id = _k_ss.ReadByte();
			ctime = (uint)_k_ss.ReadInt();
			// leader reads its full p_role_base layout inline, so the count byte sits after the
			// whole leader record.
			leader.read(_k_ss);
			count = _k_ss.ReadByte();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
			_k_ss.WriteByte(map_id);
			_k_ss.WriteInt((int)ctime);
			leader.write(_k_ss);
			_k_ss.WriteByte(count);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			map_id = 0;
			ctime = 0;
			leader.Reset();
			count = 0;
		}

		public static new p_team_simple Creator()
		{
			return new p_team_simple();
		}
	}
	/// <summary>
	/// Adds no fields: read, write and Reset only defer to p_role_base, so its stream layout is
	/// exactly the base layout.
	/// </summary>
	public class p_team_mb : p_role_base
	{
		public p_team_mb()
		{
		}

		public override string get_name()
		{
			return "p_team_mb";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
		}

		public override void Reset()
		{
			base.Reset();
		}

		public static new p_team_mb Creator()
		{
			return new p_team_mb();
		}
	}
	/// <summary>
	/// Map data with a signed int id, unlike the uint ids elsewhere in this file, plus size,
	/// offsets and two count-prefixed lists: tile bytes and float heights.
	/// </summary>
	public class p_map_data : m_base
	{
		public int id = 0;										// 地图的ID
		public ushort width = 0;									// 宽度
		public ushort height = 0;									// 高度
		public float offsetx = 0;									// 成所地图的X偏移量
		public float offsetz = 0;									// 成所地图的Z偏移量
		public List<byte> tiles = new List<byte>();			// tiles数据
		public List<float> heights = new List<float>();		// 高度列表
		public p_map_data()
		{
		}

		public override string get_name()
		{
			return "p_map_data";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// id is already an int, so no cast is needed here or in write.
			id = _k_ss.ReadInt();
			width = (ushort)_k_ss.ReadShort();
			height = (ushort)_k_ss.ReadShort();
			offsetx = _k_ss.ReadFloat();
			offsetz = _k_ss.ReadFloat();
			// tiles and heights each carry their own count. The code does not tie these counts to
			// width or height, so whatever counts were written are what get read.
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				byte _tmp_elem = _k_ss.ReadByte();
				tiles.Add(_tmp_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				float _tmp_elem = _k_ss.ReadFloat();
				heights.Add(_tmp_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteShort(width);
			_k_ss.WriteShort(height);
			_k_ss.WriteFloat(offsetx);
			_k_ss.WriteFloat(offsetz);
			// tiles.Count is written first, then each byte, then heights.Count and each float, in
			// the same order as read.
			_k_ss.WriteShort(tiles.Count);
			for(int _i = 0; _i < tiles.Count; ++_i) {
				byte _tmp_elem = tiles[_i];
				_k_ss.WriteByte(_tmp_elem);
			}
			_k_ss.WriteShort(heights.Count);
			for(int _i = 0; _i < heights.Count; ++_i) {
				float _tmp_elem = heights[_i];
				_k_ss.WriteFloat(_tmp_elem);
			}
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			width = 0;
			height = 0;
			offsetx = 0;
			offsetz = 0;
			// Both lists are cleared in place, so a reused map reads fresh tiles and heights.
			tiles.Clear();
			heights.Clear();
		}

		public static new p_map_data Creator()
		{
			return new p_map_data();
		}
	}
	/// <summary>
	/// Extends p_map_data: the whole map layout, including tiles and heights, comes first in the
	/// stream, followed by three more count-prefixed record lists.
	/// </summary>
	public class p_map_data_total : p_map_data
	{
		public List<p_map_elem> elems = new List<p_map_elem>();
		public List<p_map_area> areas = new List<p_map_area>();
		/// <summary>
		/// points uses the same p_map_area type as areas, so the two lists share an element layout
		/// and are told apart only by their position in the stream.
		/// </summary>
		public List<p_map_area> points = new List<p_map_area>();
		public p_map_data_total()
		{
		}

		public override string get_name()
		{
			return "p_map_data_total";
		}

		public override void read(ByteArray _k_ss)
		{
			// base.read consumes every p_map_data field and list before the first count here, so a
			// change to p_map_data's layout moves where elems begins.
			base.read(_k_ss);
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				// Each element is a new p_map_elem read inline; like the other lists it appends,
				// so Reset has to come first when reusing an instance.
				p_map_elem _tmp_elem = new p_map_elem();
				_tmp_elem.read(_k_ss);
				elems.Add(_tmp_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				p_map_area _tmp_elem = new p_map_area();
				_tmp_elem.read(_k_ss);
				areas.Add(_tmp_elem);
			}
			for( int _cb = _k_ss.ReadShort(); _cb > 0; --_cb ) {
				p_map_area _tmp_elem = new p_map_area();
				_tmp_elem.read(_k_ss);
				points.Add(_tmp_elem);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// Counts and records go out in the same elems, areas, points order that read expects.
			_k_ss.WriteShort(elems.Count);
			for(int _i = 0; _i < elems.Count; ++_i) {
				p_map_elem _tmp_elem = elems[_i];
				_tmp_elem.write(_k_ss);
			}
			_k_ss.WriteShort(areas.Count);
			for(int _i = 0; _i < areas.Count; ++_i) {
				p_map_area _tmp_elem = areas[_i];
				_tmp_elem.write(_k_ss);
			}
			_k_ss.WriteShort(points.Count);
			for(int _i = 0; _i < points.Count; ++_i) {
				p_map_area _tmp_elem = points[_i];
				_tmp_elem.write(_k_ss);
			}
		}

		public override void Reset()
		{
			// base.Reset already clears tiles and heights, so after this call all five lists are
			// empty.
			base.Reset();
			elems.Clear();
			areas.Clear();
			points.Clear();
		}

		public static new p_map_data_total Creator()
		{
			return new p_map_data_total();
		}
	}
}
