/*
 * Serializable honor-level record: read and write handle the base fields first, then id, xp, coins
 * and extra_coins, and Reset restores these defaults.
 */
namespace Game
{
	public class f_honor : m_base
	{
		public int id;
		public int xp;
		public string coins = "";
		public string extra_coins = "";
		public f_honor()
		{
		}

		override public string get_name()
		{
			return "f_honor";
		}

		/// <summary>
		/// Field order must match write exactly, or every later field is read from the wrong bytes.
		/// </summary>
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			xp = _k_ss.ReadInt();
			coins = _k_ss.ReadString();
			extra_coins = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteInt(xp);
			_k_ss.WriteString(coins);
			_k_ss.WriteString(extra_coins);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			xp = 0;
			coins = "";
			extra_coins = "";
		}
	}
}
