/*
 * Coin table row with id, name, capacity and type, read from and written to a ByteArray field by
 * field; CoinData adds GetKey so the row can be keyed by id.
 */
namespace Game
{
public class f_coin :m_base 
{
        public string name = "";
        public uint id = 0;
        public uint capacity = 0;
        public int typeid = 0;

        public f_coin ()
        {

        }

        public override string get_name ()
        {
                return "f_coin";
        }

        public override void read (ByteArray _k_ss)
        {
                base.read (_k_ss);
                // Fields are read in stream order with no tags, so read and write must list id,
                // name, capacity and typeid in the same sequence or every later field shifts.
                id = _k_ss.ReadUInt ();
                name = _k_ss.ReadString ();
                capacity = _k_ss.ReadUInt ();
                typeid = _k_ss.ReadInt ();
        }

        public override void write (ByteArray _k_ss)
        {
                base.write (_k_ss);
                _k_ss.WriteUInt (id);
                _k_ss.WriteString (name);
                _k_ss.WriteUInt (capacity);
                _k_ss.WriteInt (typeid);
        }

        public override void Reset ()
        {
                base.Reset ();
                id = 0;
                name = "";
                capacity = 0;
                typeid = 0;
        }
}
}

public class CoinData : Game.f_coin, IConfig<uint>
{
        public uint GetKey ()
        {
                return id;
        }
}
