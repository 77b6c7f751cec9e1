/*
 * Party list request under method 1 with no body beyond the party base. Read, write and Reset pass
 * straight to that base.
 */
namespace Game
{

    //客户端请求派对列表
    public class m_party_list_tos : m_party_tos
    {
        public m_party_list_tos()
        {
            this.method = 1;
            
        }
        public override string get_name()
        {
            return "m_party_list_tos";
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
        public static m_party_list_tos Creator()
        {
            return new m_party_list_tos();
        }
    }
    
}
