/*
 * Serializable emblem table row. read and write move the base fields, then id, type, coins, icon,
 * name and desc, through a ByteArray in one fixed order, so the two methods must change together.
 * Reset restores the field defaults, and ConfigGuildIcon keys a row by id for GuildDataMgr's
 * lookups.
 */
namespace Game {
    using System;

    [Serializable]
    public class f_guild_icon : m_base {
        public int id;
        /// <summary>
        /// Compared with guild_icon_type values to sort rows into crest, board and border parts.
        /// </summary>
        public int type;
        public string coins = "";
        public string icon = "";
        public string name = "";
        public string desc = "";

        public override string get_name() {
            return "f_guild_icon";
        }

        public override void read(ByteArray _k_ss) {
            base.read(_k_ss);
            this.id = _k_ss.ReadInt();
            this.type = _k_ss.ReadInt();
            this.coins = _k_ss.ReadString();
            this.icon = _k_ss.ReadString();
            this.name = _k_ss.ReadString();
            this.desc = _k_ss.ReadString();
        }

        public override void write(ByteArray _k_ss) {
            base.write(_k_ss);
            _k_ss.WriteInt(this.id);
            _k_ss.WriteInt(this.type);
            _k_ss.WriteString(this.coins);
            _k_ss.WriteString(this.icon);
            _k_ss.WriteString(this.name);
            _k_ss.WriteString(this.desc);
        }

        public override void Reset() {
            base.Reset();
            this.id = 0;
            this.type = 0;
            this.coins = "";
            this.icon = "";
            this.name = "";
            this.desc = "";
        }
    }
}

/// <summary>
/// Keyed by id.
/// </summary>
public class ConfigGuildIcon : Game.f_guild_icon, IConfig<int>
{
    public int GetKey()
    {
        return id;
    }
}
