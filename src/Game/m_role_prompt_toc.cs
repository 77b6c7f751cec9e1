/*
 * Prompt reply under method 2 carrying one content string after the role base fields. Read and
 * write handle that single string, and Reset restores the empty default.
 */
namespace Game
{
    public class m_role_prompt_toc : m_role_toc
    {
        public string content = "";
        public m_role_prompt_toc()
        {
            this.method = 2;
        }
        public override string get_name()
        {
            return "m_role_prompt_toc";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.content = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(this.content);
        }
        public override void Reset()
        {
            base.Reset();
            this.content = "";
        }
        public static m_role_prompt_toc Creator()
        {
            return new m_role_prompt_toc();
        }
    }
    
}
