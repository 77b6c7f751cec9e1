/*
 * Request with method 3 in module 13 carrying a receiver id, three strings (rece_name, subject and
 * content) and a list of p_widecoin. write emits them in declaration order, the list as a count
 * then each entry, and read consumes them identically.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_mail_send_tos : m_mail_tos
	{
		public UInt32 rece_id = 0;
		public string rece_name = "";
		public string subject = "";
		public string content = "";
		public List<p_widecoin> items = new List<p_widecoin>();
		
		public m_mail_send_tos()
		{
			this.method = 3;
		}
		
		public override string get_name()
		{
			return "m_mail_send_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The order of these reads matches write field by field. Swapping any two strings here
			// would silently mix up names, subjects and contents, since all three share one type.
			rece_id = (UInt32)_k_ss.ReadInt();
			rece_name = _k_ss.ReadString();
			subject = _k_ss.ReadString();
			content = _k_ss.ReadString();
			int items_ = _k_ss.ReadShort();
			for (int i = 0; i < items_; i++)
			{
				p_widecoin items__ = new p_widecoin();
				items__.read(_k_ss);
				items.Add(items__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);		
			_k_ss.WriteInt((int)rece_id);
			_k_ss.WriteString(rece_name);
			_k_ss.WriteString(subject);
			_k_ss.WriteString(content);
			_k_ss.WriteShort(items.Count);
			for (int i = 0; i < items.Count; i++)
			{
			    p_widecoin items_ = (p_widecoin)items[i];
				items_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();			
			rece_id = 0;
			rece_name = "";
			subject = "";
			content = "";
			items.Clear();
		}
		
		public static m_mail_send_tos Creator()
		{
			return new m_mail_send_tos();
		}
	}
}
