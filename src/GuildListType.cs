/*
 * Which guild list m_guild_list_tos.state asks for: every guild (0), or the guilds that are
 * rallying (the server's k_guild.KGUILD_STATE_CALL).
 */
public enum GuildListType
{
    guild_list_exist = (int)Game.k_guild.KGUILD_STATE_NONE,
    guild_list_call = (int)Game.k_guild.KGUILD_STATE_CALL,
}
