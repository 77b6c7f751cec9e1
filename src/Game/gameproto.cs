/*
 * Defines config records that copy themselves to and from a ByteArray one field at a time. The
 * base fields come first, then each field in declaration order. Lists are written as a short count
 * followed by each element, which serializes itself. read and write must keep the same order, or
 * every later field is misaligned. Reset returns all fields to their defaults and empties the
 * lists so an instance can be reused. The create_ factories are virtual so a subclass can supply
 * its own element type.
 */
namespace Game {

		/// <summary>
		/// f_party
		/// </summary>
		#region f_party
		public class f_party : m_base {
			/// <summary>
			/// id
			/// </summary>
			public int id = 0;
			/// <summary>
			/// 标题
			/// </summary>
			public string title = "";
			/// <summary>
			/// 说明
			/// </summary>
			public string content = "";
			/// <summary>
			/// 显示条件
			/// </summary>
			public string show_conds = "";
			/// <summary>
			/// 显示时间
			/// </summary>
			public string show_datetime = "";
			/// <summary>
			/// 刷新时间
			/// </summary>
			public string refresh_datetime = "";
			/// <summary>
			/// 奖励组
			/// </summary>
			public int item_group = 0;
			/// <summary>
			/// 奖励组参数
			/// </summary>
			public string item_args = "";
			/// <summary>
			/// 活动项
			/// </summary>
			public System.Collections.Generic.List<f_party_item> items = new System.Collections.Generic.List<f_party_item>();
			/// <summary>
			/// 邮件通知ID
			/// </summary>
			public int mail_id = 0;
			/// <summary>
			/// 领取渠道
			/// </summary>
			public int opsrc = 0;
			public f_party() {
			}
			/// <summary>
			/// Matches the table name that PartyDataMgr passes to ReadBinaryConfigs.
			/// </summary>
			public override string get_name() {
				return "f_party";
			}
			/// <summary>
			/// read appends to items and does not clear it, so reading into a used instance keeps
			/// the old elements unless Reset is called first.
			/// </summary>
			public override void read (ByteArray _k_ss) {
				base.read(_k_ss);
				id = _k_ss.ReadInt();
				title = _k_ss.ReadString();
				content = _k_ss.ReadString();
				show_conds = _k_ss.ReadString();
				show_datetime = _k_ss.ReadString();
				refresh_datetime = _k_ss.ReadString();
				item_group = _k_ss.ReadInt();
				item_args = _k_ss.ReadString();
				// The element count comes first, so the loop knows how many elements follow.
				int _items_len = _k_ss.ReadShort();
				for (int i=0;i<_items_len;i++) {
					// Elements come from the virtual factory, so a subclass can read its own item
					// type.
					f_party_item e = create_f_party_item();
					e.read(_k_ss);
					items.Add(e);
				}
				mail_id = _k_ss.ReadInt();
				opsrc = _k_ss.ReadInt();
			}
			/// <summary>
			/// Writes fields in exactly the order read expects them.
			/// </summary>
			public override void write (ByteArray _k_ss) {
				base.write(_k_ss);
				_k_ss.WriteInt(id);
				_k_ss.WriteString(title);
				_k_ss.WriteString(content);
				_k_ss.WriteString(show_conds);
				_k_ss.WriteString(show_datetime);
				_k_ss.WriteString(refresh_datetime);
				_k_ss.WriteInt(item_group);
				_k_ss.WriteString(item_args);
				// The count is written before the elements, mirroring read.
				_k_ss.WriteShort(items.Count);
				for (int i=0;i<items.Count;i++) {
					f_party_item e = items[i];
					e.write(_k_ss);
				}
				_k_ss.WriteInt(mail_id);
				_k_ss.WriteInt(opsrc);
			}
			/// <summary>
			/// Clears the list in place rather than replacing it.
			/// </summary>
			public override void Reset() {
				base.Reset();
				id = 0;
				title = "";
				content = "";
				show_conds = "";
				show_datetime = "";
				refresh_datetime = "";
				item_group = 0;
				item_args = "";
				items.Clear();
				mail_id = 0;
				opsrc = 0;
			}
			public virtual f_party_item create_f_party_item() {
				return new f_party_item();
			}
		}
		#endregion

		/// <summary>
		/// f_pay
		/// </summary>
		#region f_pay
		public class f_pay : m_base {
			public int id = 0;
			public string name = "";
			public int group = 0;
			public string icon = "";
			public int rmb = 0;
			public string ios = "";
			public double exchange = 0d;
			public int gold = 0;
			public string extra_coins = "";
			public int duo = 0;
			public int packet = 0;
			public string desc = "";
			public System.Collections.Generic.List<f_pay_tip> tips = new System.Collections.Generic.List<f_pay_tip>();
			public f_pay() {
			}
			public override string get_name() {
				return "f_pay";
			}
			/// <summary>
			/// The field order here must stay identical to write below.
			/// </summary>
			public override void read (ByteArray _k_ss) {
				base.read(_k_ss);
				id = _k_ss.ReadInt();
				name = _k_ss.ReadString();
				group = _k_ss.ReadInt();
				icon = _k_ss.ReadString();
				rmb = _k_ss.ReadInt();
				ios = _k_ss.ReadString();
				// exchange is the one double field, so it uses ReadDouble and WriteDouble.
				exchange = _k_ss.ReadDouble();
				gold = _k_ss.ReadInt();
				extra_coins = _k_ss.ReadString();
				duo = _k_ss.ReadInt();
				packet = _k_ss.ReadInt();
				desc = _k_ss.ReadString();
				// tips uses the same short-count-then-elements scheme as f_party.items.
				int _tips_len = _k_ss.ReadShort();
				for (int i=0;i<_tips_len;i++) {
					f_pay_tip e = create_f_pay_tip();
					e.read(_k_ss);
					tips.Add(e);
				}
			}
			/// <summary>
			/// Mirrors read field for field.
			/// </summary>
			public override void write (ByteArray _k_ss) {
				base.write(_k_ss);
				_k_ss.WriteInt(id);
				_k_ss.WriteString(name);
				_k_ss.WriteInt(group);
				_k_ss.WriteString(icon);
				_k_ss.WriteInt(rmb);
				_k_ss.WriteString(ios);
				_k_ss.WriteDouble(exchange);
				_k_ss.WriteInt(gold);
				_k_ss.WriteString(extra_coins);
				_k_ss.WriteInt(duo);
				_k_ss.WriteInt(packet);
				_k_ss.WriteString(desc);
				_k_ss.WriteShort(tips.Count);
				for (int i=0;i<tips.Count;i++) {
					f_pay_tip e = tips[i];
					e.write(_k_ss);
				}
			}
			/// <summary>
			/// Restores every field to the value it was declared with.
			/// </summary>
			public override void Reset() {
				base.Reset();
				id = 0;
				name = "";
				group = 0;
				icon = "";
				rmb = 0;
				ios = "";
				exchange = 0d;
				gold = 0;
				extra_coins = "";
				duo = 0;
				packet = 0;
				desc = "";
				tips.Clear();
			}
			/// <summary>
			/// Virtual so a subclass can supply its own tip type.
			/// </summary>
			public virtual f_pay_tip create_f_pay_tip() {
				return new f_pay_tip();
			}
		}
		#endregion
}
