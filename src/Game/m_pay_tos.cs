/*
 * Base for the pay requests, fixing module 20 in its constructor so each derived request pairs it
 * with its own method code. Serialization is left to the base.
 */
namespace Game
{
    public class m_pay_tos : m_tos
    {
        public m_pay_tos()
        {
            this.module = 20;
            
        }
        public override string get_name()
        {
            return "m_pay_tos";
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
        public static m_pay_tos Creator()
        {
            return new m_pay_tos();
        }
    }
    
}
