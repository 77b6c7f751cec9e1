/*
 * Ranking reply under method 1: an unsigned 16-bit id, a short-prefixed list of p_rank_row
 * entries, then one more p_rank_row for the self field, all after the rank base fields. Read and
 * write walk these in exactly that order, so the self row always comes after the last list entry.
 */
using System.Collections.Generic;
namespace Game
{

    //请求排行榜
    public class m_rank_list_toc : m_rank_toc
    {
        public ushort id;
        /// <summary>
        /// Read appends rows without clearing, so Reset must run before an instance is reused.
        /// </summary>
        public List<p_rank_row> rows = new List<p_rank_row>();
        public p_rank_row self = new p_rank_row();
        public m_rank_list_toc()
        {
            this.method = 1;
        }
        public override string get_name()
        {
            return "m_rank_list_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = (ushort)_k_ss.ReadShort();
            int _rows_length = _k_ss.ReadShort();
            for (int _rows_i = 0; _rows_i < _rows_length; _rows_i++)
            {
                p_rank_row _k_row = new p_rank_row();
                _k_row.read(_k_ss);
                rows.Add(_k_row);
            }
            // This row is read only after the loop, so with a count of 2 the third row in the
            // stream lands here.
            self.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(this.id);
            _k_ss.WriteShort(rows.Count);
            int _rows_length = rows.Count;
            for (int _rows_i = 0; _rows_i < _rows_length; _rows_i++)
            {
                p_rank_row _k_row = rows[_rows_i];
                _k_row.write(_k_ss);
            }
            self.write(_k_ss);
        }

        public override void Reset()
        {
            base.Reset();
            this.id = (ushort)0;
            this.rows.Clear();
            this.self.Reset();
        }
        public static m_rank_list_toc Creator()
        {
            return new m_rank_list_toc();
        }
    }
    
}
