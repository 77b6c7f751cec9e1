/*
 * System info reply under method 7 holding one settings string after the role base fields. Its
 * layout matches the settings request, which uses the same method code in module 2.
 */
namespace Game
{

    /// <summary>
    /// 系统信息 脚本版本号 和改变数据 [m_system_info_toc]
    /// </summary>
    public class m_role_system_info_toc : m_role_toc
    {
        public string settings = "";
        public m_role_system_info_toc()
        {
            this.method = 7;
        }
        public override string get_name()
        {
            return "m_role_system_info_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.settings = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(this.settings);
        }
        public override void Reset()
        {
            base.Reset();
            // Reset clears the string to empty, matching a new instance.
            this.settings = "";
        }
        public static m_role_system_info_toc Creator()
        {
            return new m_role_system_info_toc();
        }
    }
    
}
