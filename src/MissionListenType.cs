/*
 * Condition kinds of a mission (f_listen.id), the server's k_listen.KLISTEN_COND_* numbers, for
 * the conditions MissionController can send the player to: a fight and joining a guild.
 */
public enum MissionListenType
{
    ENTER_MAP_FIGHT = Game.k_listen.KLISTEN_COND_FIGHT,
    JOIN_GUILD = Game.k_listen.KLISTEN_COND_ENTER_GUILD,
}
