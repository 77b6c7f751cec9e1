/*
 * Liveness reply under method 6: two unsigned 16-bit counters followed by a short-prefixed list of
 * p_liveness_state records, each of which reads and writes itself. Write puts the counters, then
 * the list count, then every entry in list order, and read consumes the same sequence after the
 * base fields.
 */
using System.Collections.Generic;
namespace Game
{

    //任务活跃度返回
    public class m_mission_liveness_toc : m_mission_toc
    {
        public ushort daily;
        public ushort total;
        /// <summary>
        /// Read appends to this list without clearing it, so a reused instance needs Reset first or
        /// earlier entries stay at the front.
        /// </summary>
        public List<p_liveness_state> liveness_states = new List<p_liveness_state>();
        public m_mission_liveness_toc()
        {
            this.method = 6;
        }
        public override string get_name()
        {
            return "m_mission_liveness_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.daily = (ushort)_k_ss.ReadShort();
            this.total = (ushort)_k_ss.ReadShort();
            // A count of zero or below skips the loop and leaves the list as it was.
            int _liveness_states_length = _k_ss.ReadShort();
            for (int _liveness_states_i = 0; _liveness_states_i < _liveness_states_length; _liveness_states_i++)
            {
                p_liveness_state _k_state = new p_liveness_state();
                _k_state.read(_k_ss);
                liveness_states.Add(_k_state);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(this.daily);
            _k_ss.WriteShort(this.total);
            // The count goes out before the entries so the reader knows how many p_liveness_state
            // records to parse. For two states the stream holds daily, total, 2, then the two
            // records.
            _k_ss.WriteShort(liveness_states.Count);
            int _liveness_states_length = liveness_states.Count;
            for (int _liveness_states_i = 0; _liveness_states_i < _liveness_states_length; _liveness_states_i++)
            {
                p_liveness_state _k_state = liveness_states[_liveness_states_i];
                _k_state.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.daily = (ushort)0;
            this.total = (ushort)0;
            this.liveness_states.Clear();
        }
        public static m_mission_liveness_toc Creator()
        {
            return new m_mission_liveness_toc();
        }
    }
    
}
