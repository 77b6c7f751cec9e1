/*
 * State of a guild in p_guild_base.state, the server's k_guild.KGUILD_STATE_* numbers: idle, or
 * rallying its members.
 */
public enum SearchGuildState
{
    exist = (int)Game.k_guild.KGUILD_STATE_NONE,
    call = (int)Game.k_guild.KGUILD_STATE_CALL,
}
