/*
 * Holds one row of combat attribute values, an unsigned id followed by sixteen double stats, and
 * moves it to and from a ByteArray stream. read and write walk the same fields in the same order,
 * each after letting the m_base part handle its own data first. That shared order is what lets a
 * record produced by write come back unchanged through read. Reset zeroes every field after
 * resetting the base, so one instance can be reused for the next row.
 */
namespace Game {
    public class f_attr : m_base {
        // 编号
        public uint id;
        // 生命
        public double hp;
        // 耐力
        public double ap;
        // 速度
        public double move;
        // 攻击
        public double ack;
        // 防御
        public double def;
        // 闪避
        public double avoid;
        // 减伤
        public double sub_def;
        // 免闪
        public double sub_avoid;
        // 暴击率
        public double crit;
        // 暴击伤害
        public double crit_val;
        // 韧性
        public double tenacity;
        // 韧性抵抗
        public double tenacity_val;
        // 旋刃
        public double rotate;
        // 回复
        public double cure;
        // 攻速
        public double ack_freq;
        // 常减伤
        public double sub_hurt;
        public f_attr() {
        }
        public override string get_name() {
            return "f_attr";
        }
        /// <summary>
        /// Fields are consumed strictly in stream order: the base data, then id as an unsigned int,
        /// then the sixteen doubles from hp through sub_hurt. Inserting, removing or reordering a
        /// field here without the same change in write shifts every later value into the wrong
        /// stat.
        /// </summary>
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadUInt();
            hp = _k_ss.ReadDouble();
            ap = _k_ss.ReadDouble();
            move = _k_ss.ReadDouble();
            ack = _k_ss.ReadDouble();
            def = _k_ss.ReadDouble();
            avoid = _k_ss.ReadDouble();
            sub_def = _k_ss.ReadDouble();
            sub_avoid = _k_ss.ReadDouble();
            crit = _k_ss.ReadDouble();
            crit_val = _k_ss.ReadDouble();
            tenacity = _k_ss.ReadDouble();
            tenacity_val = _k_ss.ReadDouble();
            rotate = _k_ss.ReadDouble();
            cure = _k_ss.ReadDouble();
            ack_freq = _k_ss.ReadDouble();
            sub_hurt = _k_ss.ReadDouble();
        }
        /// <summary>
        /// Mirrors read field for field, so the two methods must always be edited together.
        /// </summary>
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteUInt(id);
            _k_ss.WriteDouble(hp);
            _k_ss.WriteDouble(ap);
            _k_ss.WriteDouble(move);
            _k_ss.WriteDouble(ack);
            _k_ss.WriteDouble(def);
            _k_ss.WriteDouble(avoid);
            _k_ss.WriteDouble(sub_def);
            _k_ss.WriteDouble(sub_avoid);
            _k_ss.WriteDouble(crit);
            _k_ss.WriteDouble(crit_val);
            _k_ss.WriteDouble(tenacity);
            _k_ss.WriteDouble(tenacity_val);
            _k_ss.WriteDouble(rotate);
            _k_ss.WriteDouble(cure);
            _k_ss.WriteDouble(ack_freq);
            _k_ss.WriteDouble(sub_hurt);
        }
        /// <summary>
        /// Every stat returns to 0, the same value a freshly constructed instance holds.
        /// </summary>
        public override void Reset() {
            base.Reset();
            id = 0;
            hp = 0;
            ap = 0;
            move = 0;
            ack = 0;
            def = 0;
            avoid = 0;
            sub_def = 0;
            sub_avoid = 0;
            crit = 0;
            crit_val = 0;
            tenacity = 0;
            tenacity_val = 0;
            rotate = 0;
            cure = 0;
            ack_freq = 0;
            sub_hurt = 0;
        }
    }
}
