/*
 * Holds the config record for one sline and the set record read from binary data. ConfigSlineData
 * turns its slots into SlineListBadgeItemData entries, which the intensify view's badge grid
 * displays. f_set moves its four fields through a ByteArray, after its base class, in one fixed
 * order.
 */
using System.Collections.Generic;

public class ConfigSlineData: Game.f_sline, IConfig<int>
{
    public List<SlineListBadgeItemData> badges = new List<SlineListBadgeItemData>();

    public int GetKey()
    {
        return this.id;
    }

    /// <summary>
    /// Adds one entry per slot, each tagged with this sline's id. The list is never cleared, so
    /// every call appends another full set of entries.
    /// </summary>
    public void ParseBadge()
    {
        for (int i = 0; i < this.slots.Count; i++)
        {
            SlineListBadgeItemData data = new SlineListBadgeItemData();
            data.sline = this.id;
            data.slot = this.slots[i];
            this.badges.Add(data);
        }
    }
}

namespace Game
{
    public class f_set : m_base
    {
        /// <summary>
        /// 拳魂系列
        /// </summary>
        public int id;
        /// <summary>
        /// 等级要求
        /// </summary>
        public int lv;
        /// <summary>
        /// 名称
        /// </summary>
        public string name = "";
        /// <summary>
        /// 消耗金币
        /// </summary>
        public string coins = "";

        public override string get_name()
        {
            return "f_set";
        }

        /// <summary>
        /// Fields come off the stream in the order id, name, lv, coins, which is not their
        /// declaration order. write must keep this same order for the data to round-trip.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            this.id = _k_ss.ReadInt();
            this.name = _k_ss.ReadString();
            this.lv = _k_ss.ReadInt();
            this.coins = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(this.id);
            _k_ss.WriteString(this.name);
            _k_ss.WriteInt(this.lv);
            _k_ss.WriteString(this.coins);
        }

        /// <summary>
        /// Restores the same defaults the field initializers give.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.id = 0;
            this.name = "";
            this.lv = 0;
            this.coins = "";
        }
    }
}
