/*
 * Carries the choices for a new role, an unsigned id, a name and unsigned career, race and sex
 * values, and round-trips them through ByteArray after the m_base data.
 */
namespace Game {
    public class f_create_role : m_base {
        public uint id;
        public string name = "";
        public uint career;
        public uint race;
        public uint sex;
        public f_create_role() {
        }
        public override string get_name() {
            return "f_create_role";
        }
        /// <summary>
        /// The name string sits between id and career, so the three unsigned values after it are
        /// only read correctly once the string has been fully consumed.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadUInt();
            name = _k_ss.ReadString();
            career = _k_ss.ReadUInt();
            race = _k_ss.ReadUInt();
            sex = _k_ss.ReadUInt();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteUInt(id);
            _k_ss.WriteString(name);
            _k_ss.WriteUInt(career);
            _k_ss.WriteUInt(race);
            _k_ss.WriteUInt(sex);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            name = "";
            career = 0;
            race = 0;
            sex = 0;
        }
    }
}
