/*
 * Holds one row of the f_filter_word binary table: a numeric id and the banned word in name. read
 * and write handle the base fields, then id, then name, and this order must match the stored data.
 */
using UObject = UnityEngine.Object;

using System;

namespace Game
{
    public class f_filter_word : m_base
    {
        public UInt32  id;	//ID
        public string  name = "";	//配置名称
    
        public f_filter_word()
        {
    
        }
    
        /// <summary>
        /// Must equal the table name that LoadDictionary reads.
        /// </summary>
        public  override string get_name(){return "f_filter_word";}
        public  override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = _k_ss.ReadUInt();
            name = _k_ss.ReadString();
        }
    
        public  override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteUInt(id);
            _k_ss.WriteString(name);
        }
        public override void Reset()
        {
            base.Reset();
            id = 0;
            name = "";
        }
    }
}
