

/*
 * Holds one liveness config row (id, liveness threshold, month and awards text) and moves it to
 * and from a ByteArray after the base fields. read must pull the fields in exactly the order write
 * emits them.
 */
namespace Game
{
	public class f_liveness : m_base
	{
		public int id = 0;
		public int liveness = 0;
		public string month = "";
		public string awards = "";
		
		public f_liveness()
		{
		}
		
		public override string get_name()
		{
			return "f_liveness";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			month = _k_ss.ReadString();
			id = _k_ss.ReadInt();
			liveness = _k_ss.ReadInt();
			awards = _k_ss.ReadString();
			return;
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(month);
			_k_ss.WriteInt(id);
			_k_ss.WriteInt(liveness);
			_k_ss.WriteString(awards);
			return;
		}
		
		public override void Reset()
		{
			base.Reset();
			this.month = "";
			this.id = 0;
			this.liveness = 0;
			this.awards = "";
			return;
		}
	}
}
