/*
 * Reward-claim reply under method 7 holding a single byte id, so only ids 0 to 255 fit. The id is
 * read and written after the mission base fields.
 */
namespace Game
{

    //请求领取奖励返回
    public class m_mission_liveness_recv_toc : m_mission_toc
    {
        public byte id;
        
        public m_mission_liveness_recv_toc()
        {
            this.method = 7;
            
        }
        public override string get_name()
        {
            return "m_mission_liveness_recv_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // One byte is read with no cast, unlike the uint ids of the cancel and commit
            // messages, which take a whole int.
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
        public static m_mission_liveness_recv_toc Creator()
        {
            return new m_mission_liveness_recv_toc();
        }
    }
    
}
