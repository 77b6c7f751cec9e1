/*
 * Serializes one record of five scalar fields and two child lists to and from a ByteArray, after
 * the base class's own fields. read and write walk the fields in the same order. Each list is sent
 * as a short count followed by its elements, so the two methods must change together. Reset
 * returns the object to its starting values so it can be read again.
 */
using System.Collections.Generic;
namespace Game
{
    public class f_sline : m_base
    {
        public f_sline()
        {
        }
        public override string get_name() { return "f_sline"; }
        public override void read(ByteArray _k_ss)
        {
            // Base fields come first on the wire; moving this call would shift every field read
            // after it.
            base.read(_k_ss);
            {
                this.id = _k_ss.ReadInt();
            }
            {
                this.name = _k_ss.ReadString();
            }
            {
                this.icon = _k_ss.ReadString();
            }
            {
                this.lv = _k_ss.ReadInt();
            }
            {
                this.badge = _k_ss.ReadInt();
            }
            {
                // The count is read as a short. Each element is built by the virtual factory and
                // reads its own bytes, so the element layout belongs to f_sline_slot.
                int _k2_len = _k_ss.ReadShort();
                for (int _k2_i = 0; _k2_i < _k2_len; _k2_i++)
                {
                    f_sline_slot _k2_n;
                    _k2_n = create_f_sline_slot();
                    _k2_n.read(_k_ss);
                    this.slots.Add(_k2_n);
                }
            }
            {
                // This list uses the same count-prefixed layout as slots and follows them
                // directly, so it can be parsed only after every slot has been read.
                int _k2_len = _k_ss.ReadShort();
                for (int _k2_i = 0; _k2_i < _k2_len; _k2_i++)
                {
                    f_sline_intensify _k2_n;
                    _k2_n = create_f_sline_intensify();
                    _k2_n.read(_k_ss);
                    this.intensify.Add(_k2_n);
                }
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            {
                _k_ss.WriteInt(this.id);
            }
            {
                _k_ss.WriteString(this.name);
            }
            {
                _k_ss.WriteString(this.icon);
            }
            {
                _k_ss.WriteInt(this.lv);
            }
            {
                _k_ss.WriteInt(this.badge);
            }
            {
                // Mirrors the read side: the count as a short, then each element writes itself in
                // list order.
                _k_ss.WriteShort(this.slots.Count);
                for (int _k2_i = 0; _k2_i < this.slots.Count; _k2_i++)
                {
                    f_sline_slot _k2_n = this.slots[_k2_i];
                    _k2_n.write(_k_ss);
                }
            }
            {
                _k_ss.WriteShort(this.intensify.Count);
                for (int _k2_i = 0; _k2_i < this.intensify.Count; _k2_i++)
                {
                    f_sline_intensify _k2_n = this.intensify[_k2_i];
                    _k2_n.write(_k_ss);
                }
            }
        }
        public override void Reset()
        {
            // The lists are cleared in place rather than replaced, so any outside reference to
            // them sees them emptied.
            base.Reset();
			{
                id = 0;
            }
			{
                name = "";
            }
			{
                icon = "";
            }
			{
                lv = 0;
            }
			{
                badge = 0;
            }
			{
                slots.Clear();
            }
			{
                intensify.Clear();
            }
        }
        /// <summary>
        /// 归属套装专精ID
        /// </summary>
        public int id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name = "";
        /// <summary>
        /// 图标
        /// </summary>
        public string icon = "";
        /// <summary>
        /// 开启等级
        /// </summary>
        public int lv;
        /// <summary>
        /// 专精徽章子类ID
        /// </summary>
        public int badge;
        /// <summary>
        /// 可镶嵌数量
        /// </summary>
        public List<f_sline_slot> slots = new List<f_sline_slot>();
        /// <summary>
        /// 强化条件
        /// </summary>
        public List<f_sline_intensify> intensify = new List<f_sline_intensify>();
		/// <summary>
		/// Virtual, so a subclass can supply a derived element type; read calls it once per
		/// element.
		/// </summary>
		public virtual f_sline_slot create_f_sline_slot()
		{
			return new f_sline_slot();
		}
		public virtual f_sline_intensify create_f_sline_intensify()
		{
			return new f_sline_intensify();
		}
    }
}
