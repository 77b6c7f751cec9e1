/*
 * Holds an unsigned id, a name, a level, a broadcast flag and a rece_tips string, serialized in
 * that order after the m_base data and cleared by Reset.
 */
namespace Game {
    public class f_opsrc : m_base {
        public uint id;
        public string name = "";
        public int lv;
        public bool broadcast;
        public string rece_tips = "";
        public f_opsrc() {
        }
        public override string get_name() {
            return "f_opsrc";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadUInt();
            name = _k_ss.ReadString();
            lv = _k_ss.ReadInt();
            // The flag is stored as one byte; only the value 1 becomes true, so any other byte,
            // such as 0 or 2, reads as false.
            broadcast = _k_ss.ReadByte() == 1;
            rece_tips = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteUInt(id);
            _k_ss.WriteString(name);
            _k_ss.WriteInt(lv);
            // write always emits 1 or 0, so a flag it wrote reads back unchanged.
            _k_ss.WriteByte((byte)(broadcast ? 1 : 0));
            _k_ss.WriteString(rece_tips);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            name = "";
            lv = 0;
            broadcast = false;
            rece_tips = "";
        }
    }
}
