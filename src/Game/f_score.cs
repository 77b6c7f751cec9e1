/*
 * Describes one score row, two integers followed by two doubles, and copies it to and from a
 * ByteArray after m_base's own fields. read and write share the order id, score, volume,
 * camera_dist, so a stream written here reads back field for field. Reset zeroes all four.
 */
namespace Game
{
    public class f_score : m_base
    {
        public double camera_dist;
        public int id;
        public int score;
        public double volume;

        public override string get_name()
        {
            return "f_score";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = _k_ss.ReadInt();
            this.score = _k_ss.ReadInt();
            this.volume = _k_ss.ReadDouble();
            this.camera_dist = _k_ss.ReadDouble();
        }

        public override void Reset()
        {
            base.Reset();
            this.id = 0;
            this.score = 0;
            this.volume = 0d;
            this.camera_dist = 0d;
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(this.id);
            _k_ss.WriteInt(this.score);
            _k_ss.WriteDouble(this.volume);
            _k_ss.WriteDouble(this.camera_dist);
        }
    }
}
