/*
 * Race award request under method 2 with no fields of its own. Read, write and Reset only call
 * through to the race base, which sets module 21.
 */
namespace Game
{

    //客户端领取协议
    public class m_race_award_tos : m_race_tos
    {
        public m_race_award_tos()
        {
            this.method = 2;
            
        }
        public override string get_name()
        {
            return "m_race_award_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
        }
        public override void Reset()
        {
            base.Reset();
        }
        public static m_race_award_tos Creator()
        {
            return new m_race_award_tos();
        }
    }
    
}
