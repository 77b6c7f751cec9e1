/*
 * Commit request under method 4 with one uint id. Write emits the base fields and then the id, and
 * read must consume them in that same order or the id picks up base bytes.
 */
namespace Game
{

    //客户端请求提交任务
    public class m_mission_commit_tos : m_mission_tos
    {
        public uint id;
        
        public m_mission_commit_tos()
        {
            this.method = 4;
            
        }
        public override string get_name()
        {
            return "m_mission_commit_tos";
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = (uint)_k_ss.ReadInt();
        }
        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt((int)this.id);
        }
        public override void Reset()
        {
            base.Reset();
            this.id = (uint)0;
        }
        /// <summary>
        /// Each call builds a fresh instance with method 4 already set.
        /// </summary>
        public static m_mission_commit_tos Creator()
        {
            return new m_mission_commit_tos();
        }
    }
    
}
