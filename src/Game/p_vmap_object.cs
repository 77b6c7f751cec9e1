/*
 * Serializes a map object, holding an id, a tile position with direction, and a state byte, to and
 * from a ByteArray. The base fields go first, then the fields in a fixed order. Reset clears the
 * object for reuse, and Creator builds a fresh instance.
 */
namespace Game
{
    /// <summary>
    /// 角色的基础信息模型
    /// </summary>
    public class p_vmap_object : m_base
    {
        public uint id;
        public p_tile_dir pos = new p_tile_dir();
        public byte state;
    

        public p_vmap_object()
        {
        }

        public override string get_name()
        {
            return "p_vmap_object";
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            // The uint id is written as an int, and read casts it back, so ids above int.MaxValue
            // wrap to negative on the wire and then restore. Read must keep the same field order
            // as write.
            _k_ss.WriteInt((int)id);
            pos.write(_k_ss);
            _k_ss.WriteByte(state);
        }
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = (uint)_k_ss.ReadInt();
            pos.read(_k_ss);
            state = _k_ss.ReadByte();
        }


        public override void Reset()
        {
            base.Reset();
            this.id = 0;
            this.pos.Reset();
            this.state = 0;
        }

        public static p_vmap_object Creator()
        {
            return new p_vmap_object();
        }
    }


}
