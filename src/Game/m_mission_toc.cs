/*
 * Base for module-11 replies. Its constructor sets module to 11 before a subclass sets its method.
 */
namespace Game
{
    public class m_mission_toc : m_toc
	{
		public m_mission_toc()
		{
			this.module = 11;
		}
		
		public override string get_name()
		{
			return "m_mission_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
		}

		public override void Reset()
		{
			base.Reset();
		}
		
		public static m_mission_toc Creator()
		{
			return new m_mission_toc();
		}
	}
}
