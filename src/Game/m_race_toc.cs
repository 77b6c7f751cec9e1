/*
 * Base for the race replies. The constructor sets module 21, derived constructors then add a
 * method, and the serialization overrides only forward to the underlying base.
 */
namespace Game
{
    public class m_race_toc : m_toc
    {
        public m_race_toc()
        {
            this.module = 21;
            
        }
        public override string get_name()
        {
            return "m_race_toc";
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
        public static m_race_toc Creator()
        {
            return new m_race_toc();
        }
    }
    
}
