/*
 * Loads the role-name table and builds random character names from it. InitNames must run before
 * RandomName, which picks a table row, a random part from its field1 and, when present, one from
 * field2. f_rolename reads and writes that row from a ByteArray, and ConfigRoleName keys it by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class NameCreator
{
    private static List<ConfigRoleName> ramdomName;
    private static Dictionary<int, ConfigRoleName> nameDic;

    private static Dictionary<string, List<List<string>>> nameConfigDic;
    private static List<List<List<string>>> nameConfigList;

    public static void InitNames()
    {
        if (ramdomName == null)
        {
            // Loaded only while the list is null, so later calls keep the same list.
            ramdomName = XMLReader.ReadBinaryConfigs<ConfigRoleName>("f_rolename");
        }
    }

    private static void CheckRandomName()
    {
        string str = "";
        for (int i = 0; i < ramdomName.Count; ++i)
        { 
            for (int j = 0; j < ramdomName[i].field1.Count; ++j)
            {
                // SourctText is set before each CheckFilter call because the check runs on that
                // text. Flagged names are joined with | and logged as one error.
                FilterWordUtil.Instance.SourctText = ramdomName[i].field1[j].name;
                if (FilterWordUtil.Instance.CheckFilter())
                { 
                    str += ramdomName[i].field1[j].name + "|";
                }
            }
        }

        GLogger.LogError(str);
    }


    public static string RandomName(int sex = 1)
    {
        ConfigRoleName random;
        if (ContextManager.language == SystemLanguage.Chinese.ToString())
        {
            // Integer Random.Range excludes its upper bound, so every index drawn is within the
            // list.
            random = ramdomName[UnityEngine.Random.Range(0, ramdomName.Count)];
        }
        else
        {
            // Other languages never pick the first seven rows.
            random = ramdomName[UnityEngine.Random.Range(7, ramdomName.Count)];
        }
        List<f_rolename_field> field1 = random.field1;
        List<f_rolename_field> field2 = random.field2;
        // field1 must not be empty; field2 may be, which leaves the second part blank.
        string str1 = field1[UnityEngine.Random.Range(0, field1.Count)].name;

        string str2 = "";
        if (field2.Count != 0)
        {
            str2 = field2[UnityEngine.Random.Range(0, field2.Count)].name;
        }

        // A 10-character first part and a 5-character second part give 15, which is over 14, so
        // only the first part is returned.
        if (str1.Length + str2.Length > 14)
            return str1;

        return str1 + str2;
    }

    private static float RandomRangle()
    {
        return UnityEngine.Random.Range(0f, 1f);
    }

}

namespace Game
{

    //系统激活的角色名规则表
    public class f_rolename : m_base
    {
        public int id;
        public int type;
        public List<f_rolename_field> field1 = new List<f_rolename_field>();
        public List<f_rolename_field> field2 = new List<f_rolename_field>();

        public f_rolename() { }
        override public string get_name() { return "f_rolename"; }

        override public void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = _k_ss.ReadInt();
            this.type = _k_ss.ReadInt();
            
            // Each list is a short count followed by that many fields, and write emits the same
            // order, so both must change together. read appends without clearing, so an instance
            // must be Reset before it is reused.
            int _e_=_k_ss.ReadShort();
            for (int _i_ = 0; _i_ < _e_; _i_++)
            {
                f_rolename_field _v_ = create_f_rolename_field();
                _v_.read(_k_ss);
                field1.Add(_v_);
            }
            int _j_field2= _k_ss.ReadShort();
            for (int _i_ = 0; _i_ < _j_field2; _i_++)
            {
                f_rolename_field _v_ = create_f_rolename_field();
                _v_.read(_k_ss);
                field2.Add(_v_);
            }
        }

        override public void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(this.id);
            _k_ss.WriteInt(this.type);

            _k_ss.WriteShort(this.field1.Count);
            for (int _k_ = 0; _k_ <field1.Count; _k_++)
            {
                f_rolename_field field1_element = field1[_k_];
                field1_element.write(_k_ss);
            }
            _k_ss.WriteShort(this.field2.Count);
            for (int _k_ = 0; _k_ < field2.Count; _k_++)
            {
                f_rolename_field field2_element = field2[_k_];
                field2_element.write(_k_ss);
            }
        }

        override public void Reset()
        {
            base.Reset();
            this.id= 0;
            this.type = 0;
            this.field1.Clear();
            this.field2.Clear();
        }

        /// <summary>
        /// Virtual so a subclass can supply its own field type to read into.
        /// </summary>
        public virtual f_rolename_field create_f_rolename_field() { return new f_rolename_field(); }
    }
}

//名字配置
internal class ConfigRoleName : f_rolename, IConfig<int>
{
    public int GetKey()
    {
        // The row's id serves as its int key.
        return this.id;
    }
}
