/*
 * Sort orders of a social list request (m_social_list_tos.sort_id), the server's
 * k_social.KSORT_* numbers. Bytes, so they go straight into SocialDataMgr.currentSortType.
 */
public class CommandType
{
    public const byte SORT_TYPE_ONLINE = Game.k_social.KSORT_ONLINE;
    public const byte SORT_TYPE_TIME = Game.k_social.KSORT_TIME;
    public const byte SORT_TYPE_ACHIEVEMENT = Game.k_social.KSORT_STAGE;
    public const byte SORT_TYPE_FANS = Game.k_social.KSORT_FUNS;
    public const byte SORT_TYPE_ATTACKNUM = Game.k_social.KSORT_HITS;
}
