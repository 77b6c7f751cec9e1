/*
 * Binary-serialized buff configuration row. read and write stream the fields in one fixed order,
 * and Reset restores every field to its default so the row can be reused. The two sequences must
 * stay identical field for field and type for type, or every later field is misread.
 */
namespace Game {
	public class f_buff : m_base {
		
		public int id;
		
		public string name = "";
		
		public string resource = "";
		
		public int group;
		
		public int level;
		
		public int damp;
		
		public bool clear;
		
		public bool interrupt;
		
		public bool interrupted;
		
		public bool good;
		
		public bool hurted;
		
		public bool acc;
		
		public int type;
		
		public double cnt;
		
		public int layer;
		
		public int skill;
		
		public double max_cnt;
		
		public bool visable;
		
		public bool tower;
		
		public string effects = "";
		
		public string spec_effects = "";
		
		public string bonus = "";
		
		public override string get_name()
		{
			return "f_buff";
		}
		
		public override void read(ByteArray _k_ss)
		{
			// The base class fields come first in the stream, ahead of id.
			base.read(_k_ss);
			this.id = _k_ss.ReadInt();
			this.name = _k_ss.ReadString();
			this.resource = _k_ss.ReadString();
			this.group = _k_ss.ReadInt();
			this.level = _k_ss.ReadInt();
			this.damp = _k_ss.ReadInt();
			// Booleans travel as one byte each. read treats only 1 as true; write emits 1 or 0.
			this.clear = _k_ss.ReadByte() == 1;
			this.interrupt = _k_ss.ReadByte() == 1;
			this.interrupted = _k_ss.ReadByte() == 1;
			this.good = _k_ss.ReadByte() == 1;
			this.hurted = _k_ss.ReadByte() == 1;
			this.acc = _k_ss.ReadByte() == 1;
			this.type = _k_ss.ReadInt();
			// cnt and max_cnt are doubles, unlike the neighbouring ints, so both sides must use
			// the double methods to keep later byte offsets aligned.
			this.cnt = _k_ss.ReadDouble();
			this.layer = _k_ss.ReadInt();
			this.skill = _k_ss.ReadInt();
			this.max_cnt = _k_ss.ReadDouble();
			this.visable = _k_ss.ReadByte() == 1;
			this.tower = _k_ss.ReadByte() == 1;
			// The three trailing strings end the record; effects is the string that ConfigBuff
			// searches for its flags.
			this.effects = _k_ss.ReadString();
			this.spec_effects = _k_ss.ReadString();
			this.bonus = _k_ss.ReadString();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(this.id);
			_k_ss.WriteString(this.name);
			_k_ss.WriteString(this.resource);
			_k_ss.WriteInt(this.group);
			_k_ss.WriteInt(this.level);
			_k_ss.WriteInt(this.damp);
			_k_ss.WriteByte(((byte)((this.clear ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.interrupt ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.interrupted ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.good ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.hurted ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.acc ? 1 : 0))));
			_k_ss.WriteInt(this.type);
			_k_ss.WriteDouble(this.cnt);
			_k_ss.WriteInt(this.layer);
			_k_ss.WriteInt(this.skill);
			_k_ss.WriteDouble(this.max_cnt);
			_k_ss.WriteByte(((byte)((this.visable ? 1 : 0))));
			_k_ss.WriteByte(((byte)((this.tower ? 1 : 0))));
			_k_ss.WriteString(this.effects);
			_k_ss.WriteString(this.spec_effects);
			_k_ss.WriteString(this.bonus);
		}
		
		public override void Reset()
		{
			// Base Reset runs first; each field then gets the same default as its initializer.
			base.Reset();
			this.id = 0;
			this.name = "";
			this.resource = "";
			this.group = 0;
			this.level = 0;
			this.damp = 0;
			this.clear = false;
			this.interrupt = false;
			this.interrupted = false;
			this.good = false;
			this.hurted = false;
			this.acc = false;
			this.type = 0;
			this.cnt = 0;
			this.layer = 0;
			this.skill = 0;
			this.max_cnt = 0;
			this.visable = false;
			this.tower = false;
			this.effects = "";
			this.spec_effects = "";
			this.bonus = "";
		}
	}
}
