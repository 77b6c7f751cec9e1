/*
 * Request under method 8 that sends the cdkey string after the role base fields.
 */
namespace Game
{

    /// <summary>
    /// 请求礼包码
    /// </summary>
    public class m_role_cdkey_tos : m_role_tos
    {
        /// <summary>
        /// The string starts empty, the same value Reset sets, so new and reset instances write the
        /// same bytes.
        /// </summary>
        public string cdkey = "";
        
        public m_role_cdkey_tos()
        {
            this.method = 8;
            
        }
        public override string get_name()
        {
            return "m_role_cdkey_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.cdkey = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(this.cdkey);
        }
        public override void Reset()
        {
            base.Reset();
            this.cdkey = "";
        }
        public static m_role_cdkey_tos Creator()
        {
            return new m_role_cdkey_tos();
        }
    }
    
}
