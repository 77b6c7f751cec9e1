/*
 * Holds an unsigned id and a name string, read and written in that order after the m_base data and
 * reset to 0 and an empty string, so a cleared instance equals a newly built one.
 */
namespace Game {
    public class f_filter_name : m_base {
        public uint id;
        public string name = "";
        public f_filter_name() {
        }
        public override string get_name() {
            return "f_filter_name";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadUInt();
            name = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteUInt(id);
            _k_ss.WriteString(name);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            name = "";
        }
    }
}
