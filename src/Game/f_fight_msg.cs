/*
 * Holds one row of the fight-message table and moves it to and from a ByteArray. read and write
 * handle the same ten fields in the same order, after the base class's own data, so a record
 * written by write is read back field for field by read. Reset returns every field to the values
 * the declarations give.
 */
namespace Game
{
	public class f_fight_msg : m_base
	{
		/// <summary> id </summary>
		public int id;
		/// <summary> 战斗提示名称 </summary>
		public string name = "";
		/// <summary> 类型：1、字体，2、特效 </summary>
		public int type;
		/// <summary> 重复播放次数 </summary>
		public int cnt;
		/// <summary> 图片，资源标识 </summary>
		public string icon = "";
		/// <summary> 特效 </summary>
		public string effect = "";
		/// <summary> 是否分享特效：1、分享 </summary>
		public int share;
		/// <summary> 分享特效 </summary>
		public string share_effect = "";
		/// <summary> 特效时间 </summary>
		public double effect_time;
		/// <summary> 提示顺序 </summary>
		public int sort;

		public f_fight_msg()
		{
		}

		public override string get_name()
		{
			return "f_fight_msg";
		}

		public override void read(ByteArray _k_ss)
		{
			// The base class reads first, so its data comes before id in the stream; any change to
			// this field order must be made in write as well.
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			name = _k_ss.ReadString();
			type = _k_ss.ReadInt();
			cnt = _k_ss.ReadInt();
			icon = _k_ss.ReadString();
			effect = _k_ss.ReadString();
			share = _k_ss.ReadInt();
			share_effect = _k_ss.ReadString();
			// effect_time is the only double, so both sides must use the 8-byte double calls for
			// it.
			effect_time = _k_ss.ReadDouble();
			sort = _k_ss.ReadInt();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteInt(type);
			_k_ss.WriteInt(cnt);
			_k_ss.WriteString(icon);
			_k_ss.WriteString(effect);
			_k_ss.WriteInt(share);
			_k_ss.WriteString(share_effect);
			_k_ss.WriteDouble(effect_time);
			_k_ss.WriteInt(sort);
		}

		public override void Reset()
		{
			// These values match the field initializers, so a reset record equals a new one apart
			// from what base.Reset does.
			base.Reset();
			id = 0;
			name = "";
			type = 0;
			cnt = 0;
			icon = "";
			effect = "";
			share = 0;
			share_effect = "";
			effect_time = 0;
			sort = 0;
		}
	}
}
