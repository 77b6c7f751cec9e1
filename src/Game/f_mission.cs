/*
 * Holds one mission definition and serializes it after the base fields, with conds written as a
 * short count followed by each f_listen entry. read and write must keep the same field order
 * because the stream carries no field names. Reset returns every field to its default and empties
 * conds in place.
 */
using System.Collections.Generic;


namespace Game
{
	public class f_mission : m_base
	{
		public int id = 0;
		public string name = "";
		public int type = 0;
		public int big_group = 0;
		public int min_lv = 0;
		public int max_lv = 0;
		public int vip_lv = 0;
		public string subs = "";
		public int lv = 0;
		public string prev = "";
		public string next = "";
		public List<f_listen> conds = new List<f_listen>();
		public string coins = "";
		public string game_goto = "";
		public string desc = "";
		
		public f_mission()
		{
		}
		
		public override string get_name()
		{
			return "f_mission";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			name = _k_ss.ReadString();
			type = _k_ss.ReadInt();
			big_group = _k_ss.ReadInt();
			min_lv = _k_ss.ReadInt();
			max_lv = _k_ss.ReadInt();
			vip_lv = _k_ss.ReadInt();
			subs = _k_ss.ReadString();
			lv = _k_ss.ReadInt();
			prev = _k_ss.ReadString();
			next = _k_ss.ReadString();
			{
				// The prefix is a short count, so read loops that many times, building each entry
				// through create_f_listen and adding it to conds.
				var __conds_count = _k_ss.ReadShort();
				for (int i=0;i<__conds_count;++i)
				{
					f_listen _conds_1 = create_f_listen();
					_conds_1.read(_k_ss);
					conds.Add(_conds_1);
				}
			}
			coins = _k_ss.ReadString();
			game_goto = _k_ss.ReadString();
			desc = _k_ss.ReadString();
			return;
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteInt(type);
			_k_ss.WriteInt(big_group);
			_k_ss.WriteInt(min_lv);
			_k_ss.WriteInt(max_lv);
			_k_ss.WriteInt(vip_lv);
			_k_ss.WriteString(subs);
			_k_ss.WriteInt(lv);
			_k_ss.WriteString(prev);
			_k_ss.WriteString(next);
			{
				var list = conds;
				var __conds_count = list.Count;
				// The count is written as a short to match ReadShort on the read side, so conds
				// must stay within the short range to round-trip.
				_k_ss.WriteShort(__conds_count);
				for (int i=0;i<__conds_count;++i)
				{
					f_listen _conds_1 = list[i];
					_conds_1.write(_k_ss);
				}
			}
			_k_ss.WriteString(coins);
			_k_ss.WriteString(game_goto);
			_k_ss.WriteString(desc);
			return;
		}
		
		public override void Reset()
		{
			base.Reset();
			this.id = 0;
			this.name = "";
			this.type = 0;
			this.big_group = 0;
			this.min_lv = 0;
			this.max_lv = 0;
			this.vip_lv = 0;
			this.subs = "";
			this.lv = 0;
			this.prev = "";
			this.next = "";
			this.conds.Clear();
			this.coins = "";
			this.game_goto = "";
			this.desc = "";
			return;
		}
		
		/// <summary>
		/// Virtual so a subclass can make read produce a derived listener type for each cond entry.
		/// </summary>
		public virtual f_listen create_f_listen()
		{
			return new f_listen();
		}
	}
}
