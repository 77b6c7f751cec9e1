/*
 * Pay reply under method 4 carrying a short-prefixed list of raw bytes. Write sends the count and
 * then each byte, and read appends that many bytes after the pay base fields.
 */
using System.Collections.Generic;
namespace Game
{

    public class m_pay_duo_toc : m_pay_toc
    {
        /// <summary>
        /// Read never clears this list, so Reset is needed before an instance is decoded again.
        /// </summary>
        public List<byte> duos = new List<byte>();
        public m_pay_duo_toc()
        {
            this.method = 4;
        }
        public override string get_name()
        {
            return "m_pay_duo_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // A count of 0 leaves the list unchanged, while a count of 3 makes the next three
            // bytes into three entries.
            int _duos_length = _k_ss.ReadShort();
            for (int _duos_i = 0; _duos_i < _duos_length; _duos_i++)
            {
                byte _k_duo = _k_ss.ReadByte();
                duos.Add(_k_duo);
            }
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(duos.Count);
            int _duos_length = duos.Count;
            for (int _duos_i = 0; _duos_i < _duos_length; _duos_i++)
            {
                byte _k_duo = duos[_duos_i];
                _k_ss.WriteByte(_k_duo);
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.duos.Clear();
        }
        public static m_pay_duo_toc Creator()
        {
            return new m_pay_duo_toc();
        }
    }
    
}
