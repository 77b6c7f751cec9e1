/*
 * Position of a guild member, the server's k_guild.KGUILD_POSITION_* numbers.
 */
public enum guild_position
{
    LEADER = (int)Game.k_guild.KGUILD_POSITION_LEADER,
    VICE_LEADER = (int)Game.k_guild.KGUILD_POSITION_VICE_LEADER,
    NORMAL = (int)Game.k_guild.KGUILD_POSITION_MEMBER,
}
