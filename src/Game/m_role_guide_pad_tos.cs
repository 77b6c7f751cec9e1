/*
 * Request under method 6 sending the guide_pad string after the role base fields. The string
 * starts empty and Reset empties it again, so a new and a reset instance encode alike.
 */
namespace Game
{
    public class m_role_guide_pad_tos : m_role_tos
    {
        public string guide_pad = "";
        public m_role_guide_pad_tos()
        {
            this.method = 6;
        }
        public override string get_name()
        {
            return "m_role_guide_pad_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.guide_pad = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteString(this.guide_pad);
        }
        public override void Reset()
        {
            base.Reset();
            this.guide_pad = "";
        }
        public static m_role_guide_pad_tos Creator()
        {
            return new m_role_guide_pad_tos();
        }
    }
    
}
