/*
 * Holds one party row: an id, a times count, two lists of f_listen entries named conds and takes,
 * and coins and desc strings. Each list goes on the stream as a short count followed by that many
 * f_listen records, and read builds entries through the virtual create_f_listen so a subclass can
 * supply its own f_listen type. read appends to the lists instead of replacing them, so an
 * instance must be Reset before it is read again.
 */
using System.Collections.Generic;

namespace Game {
    public class f_party_item : m_base {
        public int id;
        public int times;
        public List<f_listen> conds = new List<f_listen>();
        public List<f_listen> takes = new List<f_listen>();
        public string coins = "";
        public string desc = "";
        public f_party_item() {
        }
        public override string get_name() {
            return "f_party_item";
        }
        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            times = _k_ss.ReadInt();
            // A count of zero or below makes this loop run no times, leaving conds as it was.
            for (int condCount = _k_ss.ReadShort(), i = 0; i < condCount; i++) {
                f_listen func = create_f_listen();
                func.read(_k_ss);
                this.conds.Add(func);
            }
            for (int takeCount = _k_ss.ReadShort(), j = 0; j < takeCount; j++) {
                f_listen func = create_f_listen();
                func.read(_k_ss);
                this.takes.Add(func);
            }
            coins = _k_ss.ReadString();
            desc = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteInt(times);
            // The count is written with WriteShort to match the ReadShort in read, so each list
            // size must fit that width to round-trip.
            _k_ss.WriteShort(conds.Count);
            for (int i = 0; i < conds.Count; i++) {
                f_listen func = conds[i];
                func.write(_k_ss);
            }
            _k_ss.WriteShort(takes.Count);
            for (int ii = 0; ii < takes.Count; ii++) {
                f_listen func = takes[ii];
                func.write(_k_ss);
            }
            _k_ss.WriteString(coins);
            _k_ss.WriteString(desc);
        }
        public override void Reset() {
            base.Reset();
            id = 0;
            times = 0;
            conds.Clear();
            takes.Clear();
            coins = "";
            desc = "";
        }
        public virtual f_listen create_f_listen() {
            return new f_listen();
        }
    }
}
