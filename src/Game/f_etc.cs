/*
 * Row of the etc table holding a string key and a string value; ConfigEtc returns the key as its
 * lookup key.
 */
namespace Game
{
public class f_etc :m_base 
{
        public string key = "";
        public string value = "";

        public f_etc ()
        {

        }

        public override string get_name ()
        {
                return "f_etc";
        }

        public override void read (ByteArray _k_ss)
        {
                base.read (_k_ss);
                // The key comes before the value in the stream, and write keeps the same order so
                // rows round-trip.
                key = _k_ss.ReadString ();
                value = _k_ss.ReadString ();
        }

        public override void write (ByteArray _k_ss)
        {
                base.write (_k_ss);
                _k_ss.WriteString (key);
                _k_ss.WriteString (value);
        }

        public override void Reset ()
        {
                base.Reset ();
                key = "";
                value = "";
        }
}
}

public class ConfigEtc : Game.f_etc, IConfig<string>
{
        public string GetKey ()
        {
                return key;
        }
}
