/*
 * Race info reply under method 1 that carries one p_race record, decoded and encoded by the record
 * itself after the race base fields.
 */
namespace Game
{

    //请求本服活动信息协议返回
    public class m_race_info_toc : m_race_toc
    {
        public p_race race = new p_race();
        public m_race_info_toc()
        {
            this.method = 1;
        }
        public override string get_name()
        {
            return "m_race_info_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            race.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            race.write(_k_ss);
        }
        public override void Reset()
        {
            base.Reset();
            // The record is reset in place, so the same object is refilled on the next read.
            this.race.Reset();
        }
        public static m_race_info_toc Creator()
        {
            return new m_race_info_toc();
        }
    }
    
}
