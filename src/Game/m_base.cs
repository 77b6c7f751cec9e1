/*
 * Base for pooled config rows. Read, write and Reset do nothing here, and each row type extends
 * them with its own fields in a fixed order.
 */
namespace Game
{
public class m_base : IPoolObject
{
        public m_base ()
        {

        }

        public virtual string get_name ()
        {
                return "m_base";
        }

        public virtual void read (ByteArray _k_ss)
        {
        }

        public virtual void write (ByteArray _k_ss)
        {
        }

        public virtual void Reset ()
        {
        }

        public static m_base Creator ()
        {
                return new m_base ();
        }
}
}
