/*
 * Attribute-name row made of an int id and a name, serialised in that order; ConfigAttrName
 * exposes id as its key.
 */
namespace Game
{
public class f_attr_id :m_base 
{
        public int id = 0;
        public string name = "";

        public f_attr_id ()
        {

        }

        public override string get_name ()
        {
                return "f_attr_id";
        }

        public override void read (ByteArray _k_ss)
        {
                base.read (_k_ss);
                // The id must be read before the name, matching the write order below.
                id = _k_ss.ReadInt ();
                name = _k_ss.ReadString ();
        }

        public override void write (ByteArray _k_ss)
        {
                base.write (_k_ss);
                _k_ss.WriteInt (id);
                _k_ss.WriteString (name);
        }

        public override void Reset ()
        {
                base.Reset ();
                // Restoring the defaults lets a pooled row start empty.
                id = 0;
                name = "";
        }
}
}

public class ConfigAttrName : Game.f_attr_id, IConfig<int>
{
        public int GetKey ()
        {
                return id;
        }
}
