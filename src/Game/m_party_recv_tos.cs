/*
 * Party reward request under method 2 sending an unsigned 16-bit id and then an item byte, after
 * the party base fields.
 */
namespace Game
{

    //客户端请求领取奖励
    public class m_party_recv_tos : m_party_tos
    {
        public ushort id;
        public byte item;
        
        public m_party_recv_tos()
        {
            this.method = 2;
            
        }
        public override string get_name()
        {
            return "m_party_recv_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The short is cast to ushort bit for bit, so -1 on the wire becomes 65535.
            this.id = (ushort)_k_ss.ReadShort();
            this.item = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The id leaves before the item, matching the order read uses.
            _k_ss.WriteShort(this.id);
            _k_ss.WriteByte(this.item);
        }
        public override void Reset()
        {
            base.Reset();
            this.id = (ushort)0;
            this.item = (byte)0;
        }
        public static m_party_recv_tos Creator()
        {
            return new m_party_recv_tos();
        }
    }
    
}
