/*
 * Pairs an int id with a coins string, serialized in that order after the m_base data and cleared
 * to 0 and an empty string by Reset.
 */
namespace Game {
    public class f_race_award : m_base {
        // 编号
        public int id;
        // 奖励
        public string coins = "";
        public f_race_award() {
        }
        public override string get_name() {
            return "f_race_award";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            coins = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(coins);
        }
        /// <summary>
        /// coins is reset to an empty string rather than null, matching its field initializer.
        /// </summary>
        public override void Reset() {
            base.Reset();
            id = 0;
            coins = "";
        }
    }
}
