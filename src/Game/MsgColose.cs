/*
 * Request and response pair for method 5 of the fight messages: the request adds nothing to its
 * base, and the response adds one byte, ack_cnt, after the base data.
 */
using UnityEngine;

namespace Game
{
	public class m_fight_ack_cnt_tos: m_fight_tos
	{
		public m_fight_ack_cnt_tos()
		{
			method = 5;
		}
		
		public override string get_name()
		{
			return "m_fight_ack_cnt_tos";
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
		
		public static m_fight_ack_cnt_tos Creator()
		{
			return new m_fight_ack_cnt_tos();
		}
	}
	
	public class m_fight_ack_cnt_toc: m_fight_toc
	{
		public byte ack_cnt; //应答个数
		
		public m_fight_ack_cnt_toc()
		{
			method = 5;
		}
		
		public override string get_name()
		{
			return "m_fight_ack_cnt_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// A single byte, so the count ranges from 0 to 255, and write emits it in the same
			// position.
			ack_cnt = _k_ss.ReadByte();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(ack_cnt);
		}
		
		public override void Reset()
		{
			base.Reset();
			ack_cnt = 0;
		}
		
		public static m_fight_ack_cnt_toc Creator()
		{
			return new m_fight_ack_cnt_toc();
		}
	}
}
