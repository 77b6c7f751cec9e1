/*
 * Search request under method 9 sending an unsigned id and then a name string after the role base
 * fields. Read must take them in the same order.
 */
namespace Game
{
    public class m_role_search_tos : m_role_tos
    {
        public uint id;
        public string name = "";
        public m_role_search_tos()
        {
            this.method = 9;
        }
        public override string get_name()
        {
            return "m_role_search_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // An id above 2147483647 travels as a negative int, and the uint cast restores it on
            // read.
            this.id = (uint)_k_ss.ReadInt();
            this.name = _k_ss.ReadString();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt((int)this.id);
            _k_ss.WriteString(this.name);
        }
        public override void Reset()
        {
            base.Reset();
            this.id = (uint)0;
            this.name = "";
        }
        public static m_role_search_tos Creator()
        {
            return new m_role_search_tos();
        }
    }
    
}
