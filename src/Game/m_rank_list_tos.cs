/*
 * Ranking request under method 1 sending one unsigned 16-bit id after the rank base fields. The
 * reply carries an id of the same type first in its body.
 */
namespace Game
{
    //请求排行榜
    public class m_rank_list_tos : m_rank_tos
    {
        public ushort id;
        public m_rank_list_tos()
        {
            this.method = 1;
        }
        public override string get_name()
        {
            return "m_rank_list_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            // The cast to ushort turns a negative short from the stream, such as -1, into 65535.
            this.id = (ushort)_k_ss.ReadShort();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteShort(this.id);
        }
        public override void Reset()
        {
            base.Reset();
            this.id = (ushort)0;
        }
        public static m_rank_list_tos Creator()
        {
            return new m_rank_list_tos();
        }
    }
    
}
