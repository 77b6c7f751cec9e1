/*
 * Keeps a ymd string and an awards string for one row, reading and writing the two in that order
 * after the m_base data. Reset clears both to empty strings, matching a newly built instance.
 */
namespace Game {
    public class f_checkin_acc : m_base {
        public string ymd = "";
        public string awards = "";
        public f_checkin_acc() {
        }
        public override string get_name() {
            return "f_checkin_acc";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            ymd = _k_ss.ReadString();
            awards = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteString(ymd);
            _k_ss.WriteString(awards);
        }
        public override void Reset() {
            base.Reset();
            ymd = "";
            awards = "";
        }
    }
}
