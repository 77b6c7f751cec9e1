/*
 * A color config record: read and write handle the base fields, then id, name and rgb in that
 * order, so the two methods must change together. ConfigColor returns id as its config key.
 */
namespace Game
{
	public class f_color : m_base
	{
		public uint id;
		public string name = "";
		public string rgb = "";
		
		public f_color() : base() {
		}
		
		public override string get_name()
		{
			return "f_color";
		}
		
				
		public override void read(ByteArray _k_ss) {
			base.read(_k_ss);
				
			id = _k_ss.ReadUInt();
			name = _k_ss.ReadString();
			rgb = _k_ss.ReadString();
		}
		
		public override void write(ByteArray _k_ss) {
			base.write(_k_ss);
				
			_k_ss.WriteUInt(id);
			_k_ss.WriteString(name);
			_k_ss.WriteString(rgb);
		}
		
		public override void Reset ()
		{
			base.Reset ();
			
			id = 0;
			name = "";
			rgb = "";
		}
	}

}

/*以下是C#用到的代码*/
public class ConfigColor : Game.f_color, IConfig<uint>
{
	public uint GetKey()
	{
		return id;
	}
}
