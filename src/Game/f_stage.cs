/*
 * Holds one stage (rank tier) record and converts it to and from a ByteArray. read and write
 * handle the base fields first and then the same twelve fields in the same order, so the two must
 * be changed together or a record will not read back correctly. Reset puts every field back to the
 * same defaults as the field initialisers, so a used instance can be filled again.
 */
namespace Game {
	using sys = System;

	//段位
	public class f_stage : m_base {
		//id
		public int id = 0;
		//段位主名字
		public string name = "";
		//段位二级名字 青铜
		public string group_name = "";
		//最低星数字，1
		public int group = 0;
		//星的个数：如果3颗星，self.xp=1-3,4-6,7-9
		public int xp = 0;
		//段位位置
		public int reset_id = 0;
		//是否全服广播
		public bool broadcast = false;
		public int score = 0;
		public int ranking = 0;
		public int index = 0;
		public string bigicon = "";
		public string icon = "";

		public f_stage() {
		}

		public override string get_name() {
			return "f_stage";
		}

		/// <summary>
		/// Fields are read in exactly the order write emits them, with no length or tag checks, so
		/// adding or reordering a field shifts every later value.
		/// </summary>
		public override void read(ByteArray _k_ss) {
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			name = _k_ss.ReadString();
			group_name = _k_ss.ReadString();
			group = _k_ss.ReadInt();
			xp = _k_ss.ReadInt();
			reset_id = _k_ss.ReadInt();
			// Only a byte equal to 1 counts as true; 0 and any other value read as false.
			broadcast = _k_ss.ReadByte() == 1;
			score = _k_ss.ReadInt();
			ranking = _k_ss.ReadInt();
			index = _k_ss.ReadInt();
			bigicon = _k_ss.ReadString();
			icon = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss) {
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteString(group_name);
			_k_ss.WriteInt(group);
			_k_ss.WriteInt(xp);
			_k_ss.WriteInt(reset_id);
			// The flag is written as exactly 1 or 0, which read turns back into true or false.
			_k_ss.WriteByte((byte)(broadcast ? 1 : 0));
			_k_ss.WriteInt(score);
			_k_ss.WriteInt(ranking);
			_k_ss.WriteInt(index);
			_k_ss.WriteString(bigicon);
			_k_ss.WriteString(icon);
		}

		/// <summary>
		/// Clears the base fields first, then each field here to the value it has after
		/// construction.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.id = 0;
			this.name = "";
			this.group_name = "";
			this.group = 0;
			this.xp = 0;
			this.reset_id = 0;
			this.broadcast = false;
			this.score = 0;
			this.ranking = 0;
			this.index = 0;
			this.bigicon = "";
			this.icon = "";
		}
	}
}
