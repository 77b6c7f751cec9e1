/*
 * Serializable guild level table row. read and write move it through a ByteArray in the same field
 * order, base fields first, so a change to one method needs the same change to the other. Reset
 * returns every field to zero or empty.
 */
namespace Game {
    using System;

    [Serializable]
    public class f_guild_lv : m_base {
        public int lv;
        public int ln;
        public int role;
        /// <summary>
        /// GuildDataMgr compares goods with shop slot indices and takes its maximum as the shop
        /// size.
        /// </summary>
        public int goods;
        public int bonus;
        public int reset_lv;
        public int reset_ln;
        public string name = "";
        public string icon = "";

        public override string get_name() {
            return "f_guild_lv";
        }

        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            this.lv = _k_ss.ReadInt();
            this.ln = _k_ss.ReadInt();
            this.role = _k_ss.ReadInt();
            this.goods = _k_ss.ReadInt();
            this.bonus = _k_ss.ReadInt();
            this.reset_lv = _k_ss.ReadInt();
            this.reset_ln = _k_ss.ReadInt();
            this.name = _k_ss.ReadString();
            this.icon = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(this.lv);
            _k_ss.WriteInt(this.ln);
            _k_ss.WriteInt(this.role);
            _k_ss.WriteInt(this.goods);
            _k_ss.WriteInt(this.bonus);
            _k_ss.WriteInt(this.reset_lv);
            _k_ss.WriteInt(this.reset_ln);
            _k_ss.WriteString(this.name);
            _k_ss.WriteString(this.icon);
        }

        public override void Reset() {
            base.Reset();
            this.lv = 0;
            this.ln = 0;
            this.role = 0;
            this.goods = 0;
            this.bonus = 0;
            this.reset_lv = 0;
            this.reset_ln = 0;
            this.name = "";
            this.icon = "";
        }
    }
}
