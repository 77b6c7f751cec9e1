/*
 * Race info request under method 1 with an empty body. Every override forwards to the race base,
 * so the request shares module 21 with the reply.
 */
namespace Game
{

    //请求本服活动信息协议
    public class m_race_info_tos : m_race_tos
    {
        public m_race_info_tos()
        {
            this.method = 1;
            
        }
        public override string get_name()
        {
            return "m_race_info_tos";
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
        public static m_race_info_tos Creator()
        {
            return new m_race_info_tos();
        }
    }
    
}
