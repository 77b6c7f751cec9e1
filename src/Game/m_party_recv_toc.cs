/*
 * Party reward reply under method 2 carrying a p_party record and then an item byte. The party
 * comes before the item, the reverse of the field declarations, and the sender must use the same
 * order.
 */
namespace Game
{

    //请求领取奖励返回
    public class m_party_recv_toc : m_party_toc
    {
        public byte item;
        /// <summary>
        /// Read refills this object in place, and Reset clears it in place rather than replacing
        /// it.
        /// </summary>
        public p_party party = new p_party();
        public m_party_recv_toc()
        {
            this.method = 2;
        }
        public override string get_name()
        {
            return "m_party_recv_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            party.read(_k_ss);
            this.item = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            party.write(_k_ss);
            _k_ss.WriteByte(this.item);
        }
        public override void Reset()
        {
            base.Reset();
            this.party.Reset();
            this.item = (byte)0;
        }
        public static m_party_recv_toc Creator()
        {
            return new m_party_recv_toc();
        }
    }
    
}
