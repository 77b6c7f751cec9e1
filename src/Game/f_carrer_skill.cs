/*
 * Describes one career skill row: an id, a double volume, two strings and five int buff values,
 * serialized through ByteArray in a fixed order behind the m_base data. read and write list the
 * fields identically, interleaving ints, a double and strings, so each field only lands correctly
 * if every type before it matches. Reset brings all of them back to 0 or an empty string.
 */
namespace Game {
    public class f_carrer_skill : m_base {
        public int id;
        public double volume;
        public string skills = "";
        public int move_buff;
        public int stand_buff;
        public int ready_buff;
        public string defaultBuff = "";
        public int part_buff;
        public int full_buff;
        public f_carrer_skill() {
        }
        public override string get_name() {
            return "f_carrer_skill";
        }
        /// <summary>
        /// The two strings, skills and defaultBuff, sit between the numeric fields rather than at
        /// the end, so a reader must follow this exact sequence; each value is found only by its
        /// position in the stream.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            volume = _k_ss.ReadDouble();
            skills = _k_ss.ReadString();
            move_buff = _k_ss.ReadInt();
            stand_buff = _k_ss.ReadInt();
            ready_buff = _k_ss.ReadInt();
            defaultBuff = _k_ss.ReadString();
            part_buff = _k_ss.ReadInt();
            full_buff = _k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteDouble(volume);
            _k_ss.WriteString(skills);
            _k_ss.WriteInt(move_buff);
            _k_ss.WriteInt(stand_buff);
            _k_ss.WriteInt(ready_buff);
            _k_ss.WriteString(defaultBuff);
            _k_ss.WriteInt(part_buff);
            _k_ss.WriteInt(full_buff);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            volume = 0;
            skills = "";
            move_buff = 0;
            stand_buff = 0;
            ready_buff = 0;
            defaultBuff = "";
            part_buff = 0;
            full_buff = 0;
        }
    }
}
