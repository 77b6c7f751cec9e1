/*
 * Stores one intensify row of int settings, rate, ai_rate, count, punish, drop and score, around
 * two attribute strings, and copies it through a ByteArray after the m_base data. read and write
 * share one field order, and Reset clears all nine fields to 0 or an empty string.
 */
namespace Game {
    public class f_intensify : m_base {
        public int id;
        public int rate;
        public int ai_rate;
        public int count;
        public int punish;
        public string ack_attrs = "";
        public string def_attrs = "";
        public int drop;
        public int score;
        public f_intensify() {
        }
        public override string get_name() {
            return "f_intensify";
        }
        /// <summary>
        /// The strings ack_attrs and def_attrs come after punish and before drop; keeping this
        /// position in both read and write is what lets drop and score land in the right fields.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            rate = _k_ss.ReadInt();
            ai_rate = _k_ss.ReadInt();
            count = _k_ss.ReadInt();
            punish = _k_ss.ReadInt();
            ack_attrs = _k_ss.ReadString();
            def_attrs = _k_ss.ReadString();
            drop = _k_ss.ReadInt();
            score = _k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteInt(rate);
            _k_ss.WriteInt(ai_rate);
            _k_ss.WriteInt(count);
            _k_ss.WriteInt(punish);
            _k_ss.WriteString(ack_attrs);
            _k_ss.WriteString(def_attrs);
            _k_ss.WriteInt(drop);
            _k_ss.WriteInt(score);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            rate = 0;
            ai_rate = 0;
            count = 0;
            punish = 0;
            ack_attrs = "";
            def_attrs = "";
            drop = 0;
            score = 0;
        }
    }
}
