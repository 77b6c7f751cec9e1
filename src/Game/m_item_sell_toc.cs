/*
 * Reply with method 5 in module 10 with no payload of its own. read, write and Reset defer
 * entirely to m_item_toc.
 */
namespace Game
{
    public class m_item_sell_toc : m_item_toc
	{
		public m_item_sell_toc()
		{
			this.method = 5;
		}
		
		public override string get_name()
		{
			return "m_item_sell_toc";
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
		
		public static m_item_sell_toc Creator()
		{
			return new m_item_sell_toc();
		}
	}
}
