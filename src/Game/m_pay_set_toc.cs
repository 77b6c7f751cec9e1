/*
 * Set-pay-type reply under method 2 carrying one p_pay record, which decodes and encodes itself
 * after the pay base fields.
 */
namespace Game
{

    //请求设置支付类型返回
    public class m_pay_set_toc : m_pay_toc
    {
        public p_pay pay = new p_pay();
        public m_pay_set_toc()
        {
            this.method = 2;
        }
        public override string get_name()
        {
            return "m_pay_set_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            pay.read(_k_ss);
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            pay.write(_k_ss);
        }
        public override void Reset()
        {
            base.Reset();
            // The record is cleared in place, not replaced, so any outside reference to it also
            // sees the reset.
            this.pay.Reset();
        }
        public static m_pay_set_toc Creator()
        {
            return new m_pay_set_toc();
        }
    }
    
}
