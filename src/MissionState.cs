/*
 * State of a mission or of a party item as the server sends it in p_mission.state and
 * p_party_item.state (the server's k_listen.KLISTEN_STATE_* numbers). CURRENT is a mission in
 * progress, FINISHED one whose award can be taken (the red-dot state), COMMIT one whose award was
 * taken; MissionDataMgr sorts them in that order.
 */
public enum MissionState
{
    CURRENT = Game.k_listen.KLISTEN_STATE_RECE,
    FINISHED = Game.k_listen.KLISTEN_STATE_COMMIT,
    COMMIT = Game.k_listen.KLISTEN_STATE_FINISH,
}
