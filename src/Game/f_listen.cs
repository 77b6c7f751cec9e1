/*
 * Describes one listen entry: an id, two argument strings, a count and a game_event string,
 * serialized in declaration order after the m_base data. f_party_item builds lists of these
 * through its create_f_listen hook and reads and writes each entry in turn, so any change to this
 * layout also changes the layout of every party item.
 */
namespace Game {
    public class f_listen : m_base {
        public int id;
        public string args = "";
        public string extra_args = "";
        public int cnt;
        public string game_event = "";
        public f_listen() {
        }
        public override string get_name() {
            return "f_listen";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            args = _k_ss.ReadString();
            extra_args = _k_ss.ReadString();
            cnt = _k_ss.ReadInt();
            game_event = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(args);
            _k_ss.WriteString(extra_args);
            _k_ss.WriteInt(cnt);
            _k_ss.WriteString(game_event);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            args = "";
            extra_args = "";
            cnt = 0;
            game_event = "";
        }
    }
}
