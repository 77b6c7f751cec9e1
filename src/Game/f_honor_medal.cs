/*
 * Holds one honor medal level record (id, level, xp, point and desc) and moves it to and from a
 * ByteArray after the base fields. Reset returns it to defaults so the instance can be reused.
 */
using System;
using System.Collections.Generic;
using Game;
using m_int32 = System.Int32;
using m_ss_str=System.String;
using m_int8 =System.Byte;
using m_int64 =System.Int64;
using m_bool = System.Boolean;
using m_Double = System.Double;
using m_List_p = System.Collections.Generic.List<Game.p_key>;
namespace Game
{
		public class f_honor_medal:m_base
		{
			public int id;	//[Id]
			public int lv;
			public int xp;
			public int point;
			public m_ss_str desc;
			public override string get_name()
			{
				 return "f_honor_medal"; 
			}
			public f_honor_medal()
			{
					desc="";
			}

			/// <summary>
			/// Reads fields in exactly the order write emits them. Changing one order without the
			/// other shifts every later field in the stream.
			/// </summary>
			public override void read(ByteArray _k_ss)
			{
				 base.read(_k_ss);
				 id = _k_ss.ReadInt(); 
				 lv = _k_ss.ReadInt(); 
				 xp = _k_ss.ReadInt(); 
				 point = _k_ss.ReadInt(); 
				 desc = _k_ss.ReadString(); 
			}
			public override void write(ByteArray _k_ss)
			{
				 base.write(_k_ss);
				_k_ss.WriteInt( id);
				_k_ss.WriteInt( lv);
				_k_ss.WriteInt( xp);
				_k_ss.WriteInt( point);
				_k_ss.WriteString(desc);
			}
			/// <summary>
			/// Strings go back to empty rather than null, matching the constructor.
			/// </summary>
			public override void Reset()
			{
				 base.Reset();
				id=0;
				lv=0;
				xp=0;
				point=0;
				desc="";
			}
		}
		
}
