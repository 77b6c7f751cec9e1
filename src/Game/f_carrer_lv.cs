/*
 * Stores one career level row, an id, a name, an experience value and an image number, and copies
 * it to or from a ByteArray after the m_base data, with read and write keeping the same four-field
 * order.
 */
namespace Game {
    public class f_carrer_lv : m_base {
        public int id;
        public string name = "";
        public int xp;
        public int image;
        public f_carrer_lv() {
        }
        public override string get_name() {
            return "f_carrer_lv";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            name = _k_ss.ReadString();
            xp = _k_ss.ReadInt();
            image = _k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(name);
            _k_ss.WriteInt(xp);
            _k_ss.WriteInt(image);
        }
        /// <summary>
        /// name goes back to an empty string rather than null, matching its field initializer.
        /// </summary>
        public override void Reset() {
            base.Reset();
            id = 0;
            name = "";
            xp = 0;
            image = 0;
        }
    }
}
