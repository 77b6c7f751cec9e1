/*
 * Base for the role replies. Its constructor sets module 2 before each derived constructor adds
 * its method, and read, write and Reset only forward to the base.
 */
namespace Game
{
    public class m_role_toc : m_toc
    {
        public m_role_toc()
        {
            this.module = 2;
            
        }
        public override string get_name()
        {
            return "m_role_toc";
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
        public static m_role_toc Creator()
        {
            return new m_role_toc();
        }
    }
    
}
