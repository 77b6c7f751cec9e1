/*
 * Pay result reply under method 3 holding a single flag, coded as one byte after the pay base
 * fields.
 */
namespace Game
{

    public class m_pay_result_toc : m_pay_toc
    {
        public bool result;
        public m_pay_result_toc()
        {
            this.method = 3;
        }
        public override string get_name()
        {
            return "m_pay_result_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // Only the byte 1 counts as true; 0, 2 or any other value reads as false.
            this.result = _k_ss.ReadByte() == 1;
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The flag is written as exactly 1 or 0, so a value written here reads back unchanged.
            _k_ss.WriteByte((byte)(this.result ? 1 : 0));
        }
        public override void Reset()
        {
            base.Reset();
            this.result = false;
        }
        public static m_pay_result_toc Creator()
        {
            return new m_pay_result_toc();
        }
    }
    
}
