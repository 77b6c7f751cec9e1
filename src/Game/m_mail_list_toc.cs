/*
 * Reply with method 1 in module 13 carrying two flags, clean and more, followed by a list of
 * p_mail. Each flag is one byte, and the list is a count followed by each mail. read and write
 * take the fields in that order.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class m_mail_list_toc : m_mail_toc
	{
		public bool clean = false;
		public bool more = false;
		public List<p_mail> mails = new List<p_mail>();
		
		public m_mail_list_toc()
		{
			this.method = 1;
		}
		
		public override string get_name()
		{
			return "m_mail_list_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Only a byte of exactly 1 becomes true. A byte of 0, 2 or any other value reads as
			// false, while write only ever emits 1 or 0.
			clean = (_k_ss.ReadByte() == 1);
			more = (_k_ss.ReadByte() == 1);
			int mails_ = _k_ss.ReadShort();
			for (int i = 0; i < mails_; i++)
			{
				p_mail mails__ = new p_mail();
				mails__.read(_k_ss);
				mails.Add(mails__);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);	
			_k_ss.WriteByte((byte)(clean == true ? 1 : 0));
			_k_ss.WriteByte((byte)(more == true ? 1 : 0));
			_k_ss.WriteShort(mails.Count);
			for (int i = 0; i < mails.Count; i++)
			{
			    p_mail mails_ = (p_mail)mails[i];
				mails_.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();			
			clean = false;
			more = false;
			mails.Clear();
		}
		
		public static m_mail_list_toc Creator()
		{
			return new m_mail_list_toc();
		}
	}
}
