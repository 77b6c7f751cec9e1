/*
 * Settings request under method 7 that packs all settings into one string sent after the role base
 * fields. It shares method 7 with the system info reply in the same module.
 */
namespace Game
{

    /// <summary>
    /// 设置请求
    /// 1:声音
    /// 2:推送
    /// 3:合服领取
    /// 4:合服领取(旧的)
    /// 5:一键强化
    /// </summary>
    public class m_role_setting_tos : m_role_tos
    {
        public string settings = "";
        
        public m_role_setting_tos()
        {
            this.method = 7;
            
        }
        public override string get_name()
        {
            return "m_role_setting_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.settings = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // Only this one string follows the base fields, so the whole settings payload travels
            // in it.
            _k_ss.WriteString(this.settings);
        }
        public override void Reset()
        {
            base.Reset();
            this.settings = "";
        }
        public static m_role_setting_tos Creator()
        {
            return new m_role_setting_tos();
        }
    }
    
}
