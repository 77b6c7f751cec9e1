/*
 * Payment list reply under method 1: a short count followed by that many p_pay records, each read
 * into a new object and appended, all after the pay base fields.
 */
using System.Collections.Generic;
namespace Game
{

    //支付列表返回
    public class m_pay_list_toc : m_pay_toc
    {
        /// <summary>
        /// Read appends to this list and only Reset empties it, so decode into a fresh or reset
        /// instance.
        /// </summary>
        public List<p_pay> pays = new List<p_pay>();
        public m_pay_list_toc()
        {
            this.method = 1;
        }
        public override string get_name()
        {
            return "m_pay_list_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            int _pays_length = _k_ss.ReadShort();
            for (int _pays_i = 0; _pays_i < _pays_length; _pays_i++)
            {
                p_pay _k_pay = new p_pay();
                _k_pay.read(_k_ss);
                pays.Add(_k_pay);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The count must come before the records so read knows when to stop. An empty list
            // writes just the count 0.
            _k_ss.WriteShort(pays.Count);
            int _pays_length = pays.Count;
            for (int _pays_i = 0; _pays_i < _pays_length; _pays_i++)
            {
                p_pay _k_pay = pays[_pays_i];
                _k_pay.write(_k_ss);
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.pays.Clear();
        }
        public static m_pay_list_toc Creator()
        {
            return new m_pay_list_toc();
        }
    }
    
}
