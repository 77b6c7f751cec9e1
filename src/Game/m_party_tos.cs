/*
 * Base for the party requests, setting module 8 in its constructor. Derived constructors run after
 * it and add a method code, so each request ends up with both.
 */
namespace Game
{
    public class m_party_tos : m_tos
    {
        public m_party_tos()
        {
            this.module = 8;
            
        }
        public override string get_name()
        {
            return "m_party_tos";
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
        public static m_party_tos Creator()
        {
            return new m_party_tos();
        }
    }
    
}
