/*
 * Guide step request under method 5 sending one unsigned step number after the role base fields.
 */
namespace Game
{

    /// <summary>
    /// 新手引导步骤请求
    /// </summary>
    public class m_role_guide_step_tos : m_role_tos
    {
        public uint step;
        
        public m_role_guide_step_tos()
        {
            this.method = 5;
            
        }
        public override string get_name()
        {
            return "m_role_guide_step_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.step = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The uint goes out as an int bit for bit, so step 4294967295 is written as -1 and
            // read back as 4294967295.
            _k_ss.WriteInt((int)this.step);
        }
        public override void Reset()
        {
            base.Reset();
            this.step = (uint)0;
        }
        public static m_role_guide_step_tos Creator()
        {
            return new m_role_guide_step_tos();
        }
    }
    
}
