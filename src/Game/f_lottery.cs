/*
 * Holds one lottery row: an id, a group number, a coins string, a count and a packets string, read
 * and written in that order after the m_base data.
 */
namespace Game {
    public class f_lottery : m_base {
        public int id;
        public int group;
        public string coins = "";
        public int count;
        public string packets = "";
        public f_lottery() {
        }
        public override string get_name() {
            return "f_lottery";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            group = _k_ss.ReadInt();
            coins = _k_ss.ReadString();
            count = _k_ss.ReadInt();
            packets = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteInt(group);
            _k_ss.WriteString(coins);
            _k_ss.WriteInt(count);
            _k_ss.WriteString(packets);
        }
        /// <summary>
        /// Every field returns to 0 or an empty string, the same values a new instance starts with,
        /// so a reset object can be filled by read again.
        /// </summary>
        public override void Reset() {
            base.Reset();
            id = 0;
            group = 0;
            coins = "";
            count = 0;
            packets = "";
        }
    }
}
