/*
 * Keys of a guild setting request, the server's k_guild.KGUILD_SETTING_* numbers. The first three
 * are also the keys of the join conditions in p_guild.conds.
 */
public enum GuildSetEnum
{
    Lv = (int)Game.k_guild.KGUILD_SETTING_REQ_LV,
    Stage = (int)Game.k_guild.KGUILD_SETTING_REQ_STAGE,
    Apply = (int)Game.k_guild.KGUILD_SETTING_REQ_AUDIT,
    GuildName = (int)Game.k_guild.KGUILD_SETTING_NAME,
    Announce = (int)Game.k_guild.KGUILD_SETTING_ANNOUNCE,
}
