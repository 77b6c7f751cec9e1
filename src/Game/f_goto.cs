/*
 * Holds one goto entry (id, type, icon and game event name) and moves it to and from a ByteArray
 * on top of the m_base fields. read and write take the base fields first and then these four in
 * the same order, so the two methods must change together; Reset restores the defaults so an
 * instance can be reused.
 */
using Game;

namespace Game {
    public class f_goto : m_base {
        public int id;
        public int type;
        public string icon = "";
        public string game_event = "";

        public f_goto() {
        }

        public override string get_name() {
            return "f_goto";
        }

        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            type = _k_ss.ReadInt();
            icon = _k_ss.ReadString();
            game_event = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteInt(type);
            _k_ss.WriteString(icon);
            _k_ss.WriteString(game_event);
        }

        public override void Reset() {
            base.Reset();
            id = 0;
            type = 0;
            icon = "";
            game_event = "";
        }

    }
}
