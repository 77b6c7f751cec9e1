/*
 * Holds one sound-table row, an int id and a resource name, and reads, writes and resets them
 * after the base class's own data, with read and write using the same order.
 */
namespace Game
{
	public class f_sounds : m_base
	{
		/// <summary> id </summary>
		public int id;
		/// <summary> 资源音效名 </summary>
		public string resource = "";

		public f_sounds()
		{
		}

		public override string get_name()
		{
			return "f_sounds";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = _k_ss.ReadInt();
			resource = _k_ss.ReadString();
		}

		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt(id);
			_k_ss.WriteString(resource);
		}

		public override void Reset()
		{
			base.Reset();
			id = 0;
			resource = "";
		}
	}
}
