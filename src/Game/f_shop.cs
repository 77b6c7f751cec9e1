 /*
  * Holds one shop table row and moves it to and from a ByteArray. read and write both handle the
  * base fields first, then id, name, type, a short count of goods with each good serialized in
  * turn, and finally groups. Reset puts every field back to its default.
  */
 using System;
using System.Collections.Generic;
using UnityEngine.Assertions;

namespace Game
{
    public class f_shop : m_base
    {
        //商店ID
        public int id;

        //商店类型 1-时限商店 2-徽章商店 3-月卡购买商店。
        public int type;

        //中文名字
        public string name = "";

        //商品列表,
        public List<f_shop_goods> goods = new List<f_shop_goods>();

        //分组信息
        public string groups = "";

        public f_shop() :
            base()
        {
        }

        public override string get_name()
        {
            return "f_shop";
        }

        public override void read(ByteArray ba)
        {
            base.read(ba);
            id = ba.ReadInt();
            name = ba.ReadString();
            type = ba.ReadInt();
            // The goods count is stored as a short on both sides. read adds to the existing goods
            // list instead of replacing it, so an instance that is already filled keeps its old
            // entries unless Reset runs first.
            int goods_length = ba.ReadShort();
            for (int i = 0; i < goods_length; i++) {
                f_shop_goods val;
                val = create_f_shop_goods();
                val.read(ba);
                this.goods.Add(val);
            }
            groups = ba.ReadString();
        }

        public override void write(ByteArray ba)
        {
            base.write(ba);
            ba.WriteInt(id);
            ba.WriteString(name);
            ba.WriteInt(type);
            ba.WriteShort(goods.Count);
            for (int i = 0; i < goods.Count; i++) {
                f_shop_goods val = goods[i];
                val.write(ba);
            }
            ba.WriteString(groups);
        }

        public override void Reset()
        {
            base.Reset();
            id = 0;
            name = "";
            type = 0;
            goods.Clear();
            groups = "";
        }

        /// <summary>
        /// Supplies each goods element during read; a subclass can override it to return a derived
        /// goods type.
        /// </summary>
        public virtual f_shop_goods create_f_shop_goods()
        {
            return new f_shop_goods();
        }
    }
}
