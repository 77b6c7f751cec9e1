

/*
 * Holds one mission group row (id, name, cnt and a conds string) and reads or writes it after the
 * base fields. Both directions use the same fixed order: id, name, cnt, conds.
 */
namespace Game
{
	public class f_mission_group : m_base
	{
		public int id = 0;
		public string name = "";
		public int cnt = 0;
		public string conds = "";
		
		public f_mission_group()
		{
		}
		
		public override string get_name()
		{
			return "f_mission_group";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			name = _k_ss.ReadString();
			cnt = _k_ss.ReadInt();
			conds = _k_ss.ReadString();
			return;
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteInt(cnt);
			_k_ss.WriteString(conds);
			return;
		}
		
		/// <summary>
		/// Restores the same defaults the field initializers give.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.id = 0;
			this.name = "";
			this.cnt = 0;
			this.conds = "";
			return;
		}
	}
}
