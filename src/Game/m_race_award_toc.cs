/*
 * Race award reply under method 2 that adds no fields, so its body is whatever the race base
 * writes.
 */
namespace Game
{

    //领取协议返回
    public class m_race_award_toc : m_race_toc
    {
        public m_race_award_toc()
        {
            this.method = 2;
        }
        public override string get_name()
        {
            return "m_race_award_toc";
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
        /// <summary>
        /// Returns a new reply on each call with method 2 set.
        /// </summary>
        public static m_race_award_toc Creator()
        {
            return new m_race_award_toc();
        }
    }
    
}
