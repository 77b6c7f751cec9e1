/*
 * Request with method 5 in module 13 holding a list of UInt32 ids. It uses the same layout as
 * m_mail_ask_toc: a count, then each id as an int.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_mail_ask_tos : m_mail_tos
	{
		public List<UInt32> ids = new List<UInt32>();
		
		public m_mail_ask_tos()
		{
			this.method = 5;
		}
		
		public override string get_name()
		{
			return "m_mail_ask_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int ids_ = _k_ss.ReadShort();
			for (int i = 0; i < ids_; i++)
			{
				UInt32 ids__ = (UInt32)_k_ss.ReadInt();
				ids.Add(ids__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteShort(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
			    UInt32 ids_ = (UInt32)ids[i];
				_k_ss.WriteInt((int)ids_);
			}
		}

		public override void Reset()
		{
			base.Reset();
			ids.Clear();
		}
		
		public static m_mail_ask_tos Creator()
		{
			return new m_mail_ask_tos();
		}
	}
}
