/*
 * Describes one role level row as six integers and copies it to and from a ByteArray after the
 * fields that m_base handles. read and write use the same fixed order, id, xp, stage_xp, image,
 * score, relive_intvl, which is not the order the fields are declared in. Both methods must
 * therefore change together, or a written row reads back into the wrong fields. Reset sets every
 * field back to zero.
 */
namespace Game
{
    public class f_lv : m_base
    {
        public int id;
        public int image;
        public int relive_intvl; // 原地复活cd
        public int score;
        public int stage_xp;
        public int xp;

        public override string get_name()
        {
            return "f_lv";
        }

        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = _k_ss.ReadInt();
            this.xp = _k_ss.ReadInt();
            this.stage_xp = _k_ss.ReadInt();
            this.image = _k_ss.ReadInt();
            this.score = _k_ss.ReadInt();
            this.relive_intvl = _k_ss.ReadInt();
        }

        public override void Reset()
        {
            base.Reset();
            this.id = 0;
            this.xp = 0;
            this.stage_xp = 0;
            this.image = 0;
            this.score = 0;
            this.relive_intvl = 0;
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(this.id);
            _k_ss.WriteInt(this.xp);
            _k_ss.WriteInt(this.stage_xp);
            _k_ss.WriteInt(this.image);
            _k_ss.WriteInt(this.score);
            _k_ss.WriteInt(this.relive_intvl);
        }
    }
}
