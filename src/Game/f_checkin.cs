/*
 * Holds one daily check-in row with a ymd string, an item number and two award strings, serialized
 * after the m_base data and reset to 0 and empty strings.
 */
namespace Game {
    public class f_checkin : m_base {
        public int item;
        public string ymd = "";
        public string awards = "";
        public string extra_awards = "";
        public f_checkin() {
        }
        public override string get_name() {
            return "f_checkin";
        }
        /// <summary>
        /// ymd is read before item even though item is declared first; the stream order is the one
        /// used in read and write, not the declaration order.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            ymd = _k_ss.ReadString();
            item = _k_ss.ReadInt();
            awards = _k_ss.ReadString();
            extra_awards = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteString(ymd);
            _k_ss.WriteInt(item);
            _k_ss.WriteString(awards);
            _k_ss.WriteString(extra_awards);
        }
        public override void Reset() {
            base.Reset();
            ymd = "";
            item = 0;
            awards = "";
            extra_awards = "";
        }
    }
}
