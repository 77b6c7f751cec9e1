/*
 * Part of a guild emblem that an f_guild_icon row draws, the server's
 * k_guild.KGUILD_SETTING_ICON_* numbers (the same ones UIChooseGuildIconView keeps).
 */
public enum guild_icon_type
{
    border = (int)Game.k_guild.KGUILD_SETTING_ICON_BORDER,
    board = (int)Game.k_guild.KGUILD_SETTING_ICON_BOARD,
    shield_badge = (int)Game.k_guild.KGUILD_SETTING_ICON_CREST,
}
