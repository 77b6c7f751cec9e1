/*
 * Social groups as the protocol carries them (m_social_list_tos.group and the other social
 * requests), the server's k_social.KSOCIAL_* bits. Each is also the bit of that group's red dot
 * in p_role.social and the hot-point key of the group under HotPointMgr.SOCIAL_GROUP. Bytes, so
 * they go straight into SocialDataMgr.currentGroup.
 */
public class SocialGroupType
{
    public const byte Attended = Game.k_social.KSOCIAL_ATTENTION;
    public const byte Fans = Game.k_social.KSOCIAL_FANS;
    public const byte BlackList = Game.k_social.KSOCIAL_BLACKLIST;
    public const byte Hated = Game.k_social.KSOCIAL_OPPO;
}
