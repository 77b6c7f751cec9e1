/*
 * Pairs an id and a count with a coins string, serialized in that order after the m_base data;
 * Reset sets both numbers to 0 and coins to an empty string, matching a new instance.
 */
namespace Game {
    public class f_cnt : m_base {
        public int id;
        public int cnt;
        public string coins = "";
        public f_cnt() {
        }
        public override string get_name() {
            return "f_cnt";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            cnt = _k_ss.ReadInt();
            coins = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteInt(cnt);
            _k_ss.WriteString(coins);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            cnt = 0;
            coins = "";
        }
    }
}
