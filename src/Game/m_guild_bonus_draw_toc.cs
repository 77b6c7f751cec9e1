/*
 * Message class with method number 21 and no fields of its own. read, write and Reset only defer
 * to m_guild_toc, and Creator returns a fresh instance.
 */
namespace Game
{
    public class m_guild_bonus_draw_toc : m_guild_toc
	{
		public m_guild_bonus_draw_toc()
		{
			this.method = 21;
		}
		
		public override string get_name()
		{
			return "m_guild_bonus_draw_toc";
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
		
		public static m_guild_bonus_draw_toc Creator()
		{
			return new m_guild_bonus_draw_toc();
		}
	}
}
