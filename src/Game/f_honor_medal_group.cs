/*
 * Holds one honor medal group record (id, name, type, args, extra_args, cnt and desc) and
 * serializes it to and from a ByteArray after the base fields. read, write and Reset must cover
 * the same fields in the same order, so a field added to one must be added to all three. The
 * constructor and Reset keep every string non-null.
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
		public class f_honor_medal_group:m_base
		{
			public int id;	//[Id]
			public m_ss_str name;
			public int type;
			public m_ss_str args;
			public m_ss_str extra_args;
			public int cnt;
			public m_ss_str desc;
			public override string get_name()
			{
				 return "f_honor_medal_group"; 
			}
			public f_honor_medal_group()
			{
					name="";
					args="";
					extra_args="";
					desc="";
			}

			/// <summary>
			/// The field order here is the wire layout: an int, a string, an int, two strings, an
			/// int, then a string.
			/// </summary>
			public override void read(ByteArray _k_ss)
			{
				 base.read(_k_ss);
				 id = _k_ss.ReadInt(); 
				 name = _k_ss.ReadString(); 
				 type = _k_ss.ReadInt(); 
				 args = _k_ss.ReadString(); 
				 extra_args = _k_ss.ReadString(); 
				 cnt = _k_ss.ReadInt(); 
				 desc = _k_ss.ReadString(); 
			}
			public override void write(ByteArray _k_ss)
			{
				 base.write(_k_ss);
				_k_ss.WriteInt( id);
				_k_ss.WriteString(name);
				_k_ss.WriteInt( type);
				_k_ss.WriteString(args);
				_k_ss.WriteString(extra_args);
				_k_ss.WriteInt( cnt);
				_k_ss.WriteString(desc);
			}
			public override void Reset()
			{
				 base.Reset();
				id=0;
				name="";
				type=0;
				args="";
				extra_args="";
				cnt=0;
				desc="";
			}
		}
		
}
