/*
 * Reward-claim request under method 7. It sends one byte id after the base fields and mirrors the
 * reply's layout exactly.
 */
namespace Game
{

    //客户端请求领取奖励
    public class m_mission_liveness_recv_tos : m_mission_tos
    {
        /// <summary>
        /// Only values 0 to 255 can be carried, since the wire form is a single byte.
        /// </summary>
        public byte id;
        
        public m_mission_liveness_recv_tos()
        {
            this.method = 7;
            
        }
        public override string get_name()
        {
            return "m_mission_liveness_recv_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = _k_ss.ReadByte();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteByte(this.id);
        }
        public override void Reset()
        {
            base.Reset();
            this.id = (byte)0;
        }
        public static m_mission_liveness_recv_tos Creator()
        {
            return new m_mission_liveness_recv_tos();
        }
    }
    
}
