/*
 * Party list reply under method 1. After the party base fields it carries a short count and then
 * that many p_party records, each decoded into a new object by its own read.
 */
using System.Collections.Generic;
namespace Game
{

    //派对列表返回
    public class m_party_list_toc : m_party_toc
    {
        /// <summary>
        /// Read only appends to this list, so call Reset before reusing an instance or old parties
        /// remain ahead of the new ones.
        /// </summary>
        public List<p_party> partys = new List<p_party>();
        public m_party_list_toc()
        {
            this.method = 1;
        }
        public override string get_name()
        {
            return "m_party_list_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            int _partys_length = _k_ss.ReadShort();
            for (int _partys_i = 0; _partys_i < _partys_length; _partys_i++)
            {
                p_party _k_party = new p_party();
                _k_party.read(_k_ss);
                partys.Add(_k_party);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // For three parties the stream holds 3 and then the three records in list order.
            _k_ss.WriteShort(partys.Count);
            int _partys_length = partys.Count;
            for (int _partys_i = 0; _partys_i < _partys_length; _partys_i++)
            {
                p_party _k_party = partys[_partys_i];
                _k_party.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.partys.Clear();
        }
        public static m_party_list_toc Creator()
        {
            return new m_party_list_toc();
        }
    }
    
}
