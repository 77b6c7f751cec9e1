/*
 * Commit reply under method 4, carrying one uint id behind the mission base fields. Its field
 * layout matches the cancel reply and differs only in the method code set here.
 */
namespace Game
{

    //提交任务返回
    public class m_mission_commit_toc : m_mission_toc
    {
        public uint id;
        
        public m_mission_commit_toc()
        {
            this.method = 4;
            
        }
        public override string get_name()
        {
            return "m_mission_commit_toc";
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
            // Reset puts the id back to 0 after the base reset, so a reused instance starts from
            // the same state as a new one.
            this.id = (uint)0;
        }
        public static m_mission_commit_toc Creator()
        {
            return new m_mission_commit_toc();
        }
    }
    
}
