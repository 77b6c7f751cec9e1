/*
 * Request under method 4 with no body of its own. Read, write and Reset defer to the role base, so
 * only the module and method codes identify it.
 */
namespace Game
{

    /// <summary>
    /// GM回复
    /// </summary>
    public class m_role_gm_reply_tos : m_role_tos
    {
        public m_role_gm_reply_tos()
        {
            this.method = 4;
            
        }
        public override string get_name()
        {
            return "m_role_gm_reply_tos";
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
        public static m_role_gm_reply_tos Creator()
        {
            return new m_role_gm_reply_tos();
        }
    }
    
}
