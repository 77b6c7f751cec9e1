/*
 * Describes one packet entry: an item type, a type id and a count plus odds, spare_odds and
 * ext_attrs strings, moved through ByteArray after the m_base data.
 */
namespace Game {
    public class f_packet_item : m_base {
        public int type;
        public int typeid;
        public int cnt;
        public string odds = "";
        public string spare_odds = "";
        public string ext_attrs = "";
        public f_packet_item() {
        }
        public override string get_name() {
            return "f_packet_item";
        }
        /// <summary>
        /// The stream starts with the two odds strings and only then the three ints, unlike the
        /// declaration order, and ext_attrs comes last; write and Reset follow the same sequence,
        /// so all three must change together.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            odds = _k_ss.ReadString();
            spare_odds = _k_ss.ReadString();
            type = _k_ss.ReadInt();
            typeid = _k_ss.ReadInt();
            cnt = _k_ss.ReadInt();
            ext_attrs = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteString(odds);
            _k_ss.WriteString(spare_odds);
            _k_ss.WriteInt(type);
            _k_ss.WriteInt(typeid);
            _k_ss.WriteInt(cnt);
            _k_ss.WriteString(ext_attrs);
        }
        public override void Reset() {
            base.Reset();
            odds = "";
            spare_odds = "";
            type = 0;
            typeid = 0;
            cnt = 0;
            ext_attrs = "";
        }
    }
}
