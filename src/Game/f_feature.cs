/*
 * Network record for one feature entry, serialized field by field through ByteArray after the base
 * class's data. read and write visit the same fields in the same order with matching int and
 * string calls. Any field added to one must be added at the same position in the other, or the
 * stream goes out of step. Reset returns every field to its initializer value.
 */
namespace Game
{
    public class f_feature : m_base
    {
        public int id = 0;
        public string name = "";
        public int type = 0;
        public string mapped = "";
        public string shop = "";
        public string returns = "";
        public int typeid = 0;
        public string desc = "";
        public string theme_color = "";

        public override string get_name()
        {
            return "f_feature";
        }

        public override void read(ByteArray _k_ss)
        {
            // Base data comes first in both read and write, keeping the two symmetric.
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            name = _k_ss.ReadString();
            type = _k_ss.ReadInt();
            mapped = _k_ss.ReadString();
            shop = _k_ss.ReadString();
            returns = _k_ss.ReadString();
            typeid = _k_ss.ReadInt();
            desc = _k_ss.ReadString();
            theme_color = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(name);
            _k_ss.WriteInt(type);
            _k_ss.WriteString(mapped);
            _k_ss.WriteString(shop);
            _k_ss.WriteString(returns);
            _k_ss.WriteInt(typeid);
            _k_ss.WriteString(desc);
            _k_ss.WriteString(theme_color);
        }

        public override void Reset()
        {
            // The values match the field initializers, so a reset object equals a new one.
            base.Reset();
            id = 0;
            name = "";
            type = 0;
            mapped = "";
            shop = "";
            returns = "";
            typeid = 0;
            desc = "";
            theme_color = "";
        }
    }
}
