/*
 * Reasons for the social red dots, used as hot-point keys under HotPointMgr.SOCIAL_GROUP. Each
 * value is the bit SocialController reads from and writes to p_role.social (m_social_hot_tos).
 */
public enum HotPointType
{
    SOCIAL_CAN_ADD = 1,
    SOCIAL_FRIEND_MSG = 2,
    SOCIAL_ATTENTION_ROLE = 4,
    SOCIAL_NEAR_ROLE = 8,
}
