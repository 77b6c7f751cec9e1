/*
 * Describes one item configuration record: ids, grouping, level bounds, sale and usage flags, and
 * text fields such as name, icon, effects and attrs. read and write move every field through a
 * ByteArray in one fixed order, after the base class's own fields. Reset puts each field back to
 * zero, false or an empty string.
 */
namespace Game
{
	public class f_item : m_base
	{
		public int id;
		public int color;
		public int sort_group;
		public int group;
		public int subgroup;
		public int overlap;
		public int lv;
		public int min_lv;
		public int max_lv;
		public int vip_lv;
		public bool bsell;
		public bool can_sell;
		public bool auto_use;
		public string name = "";
		public string icon = "";
		public string game_event = "";
		public string sell = "";
		public string effects = "";
		public string attrs = "";
		public string desc = "";

		public override string get_name()
		{
			return "f_item";
		}

		/// <summary>
		/// Fields are consumed in exactly the order write emits them. Adding or moving a field on
		/// one side only shifts every later value, and the rest of the record is misread.
		/// </summary>
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			name = _k_ss.ReadString();
			icon = _k_ss.ReadString();
			color = _k_ss.ReadInt();
			sort_group = _k_ss.ReadInt();
			group = _k_ss.ReadInt();
			subgroup = _k_ss.ReadInt();
			game_event = _k_ss.ReadString();
			overlap = _k_ss.ReadInt();
			lv = _k_ss.ReadInt();
			min_lv = _k_ss.ReadInt();
			max_lv = _k_ss.ReadInt();
			vip_lv = _k_ss.ReadInt();
			// Each flag takes one byte. Only 1 counts as true, so 0, 2 or any other byte reads as
			// false.
			bsell = _k_ss.ReadByte() == 1;
			can_sell = _k_ss.ReadByte() == 1;
			sell = _k_ss.ReadString();
			auto_use = _k_ss.ReadByte() == 1;
			effects = _k_ss.ReadString();
			attrs = _k_ss.ReadString();
			desc = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteString(icon);
			_k_ss.WriteInt(color);
			_k_ss.WriteInt(sort_group);
			_k_ss.WriteInt(group);
			_k_ss.WriteInt(subgroup);
			_k_ss.WriteString(game_event);
			_k_ss.WriteInt(overlap);
			_k_ss.WriteInt(lv);
			_k_ss.WriteInt(min_lv);
			_k_ss.WriteInt(max_lv);
			_k_ss.WriteInt(vip_lv);
			_k_ss.WriteByte((byte)(bsell ? 1 : 0));
			_k_ss.WriteByte((byte)(can_sell ? 1 : 0));
			_k_ss.WriteString(sell);
			_k_ss.WriteByte((byte)(auto_use ? 1 : 0));
			_k_ss.WriteString(effects);
			_k_ss.WriteString(attrs);
			_k_ss.WriteString(desc);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			name = "";
			icon = "";
			color = 0;
			sort_group = 0;
			group = 0;
			subgroup = 0;
			game_event = "";
			overlap = 0;
			lv = 0;
			min_lv = 0;
			max_lv = 0;
			vip_lv = 0;
			bsell = false;
			can_sell = false;
			sell = "";
			auto_use = false;
			effects = "";
			attrs = "";
			desc = "";
		}
	}
}
