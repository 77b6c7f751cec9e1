/*
 * Unlike most rows here its id is a string, so read and write move both id and coins as strings,
 * in that order after the m_base data, and Reset clears both to empty strings.
 */
namespace Game {
    public class f_livenesss_coin : m_base {
        public string id = "";
        public string coins = "";
        public f_livenesss_coin() {
        }
        public override string get_name() {
            return "f_livenesss_coin";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadString();
            coins = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteString(id);
            _k_ss.WriteString(coins);
        }
        public override void Reset() {
            base.Reset();
            id = "";
            coins = "";
        }
    }
}
