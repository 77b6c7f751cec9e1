/*
 * Stores one payment tip row: an id, title, icon, label and name strings, an int type, then data
 * and tip strings. read and write move these eight fields in that same order after the m_base
 * data, and Reset puts each back to 0 or an empty string.
 */
namespace Game {
    public class f_pay_tip : m_base {
        public int id;
        public string title = "";
        public string icon = "";
        public string label = "";
        public string name = "";
        public int type;
        public string data = "";
        public string tip = "";
        public f_pay_tip() {
        }
        public override string get_name() {
            return "f_pay_tip";
        }
        /// <summary>
        /// Only id and type are numbers, the first and sixth fields; every other field is a string,
        /// so moving type to another position would shift all the strings after it.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            title = _k_ss.ReadString();
            icon = _k_ss.ReadString();
            label = _k_ss.ReadString();
            name = _k_ss.ReadString();
            type = _k_ss.ReadInt();
            data = _k_ss.ReadString();
            tip = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(title);
            _k_ss.WriteString(icon);
            _k_ss.WriteString(label);
            _k_ss.WriteString(name);
            _k_ss.WriteInt(type);
            _k_ss.WriteString(data);
            _k_ss.WriteString(tip);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            title = "";
            icon = "";
            label = "";
            name = "";
            type = 0;
            data = "";
            tip = "";
        }
    }
}
