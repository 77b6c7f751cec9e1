/*
 * Blacklist state of a p_social_state in the blacklist, the server's k_social.KBK_* numbers.
 */
public enum SocialBkState
{
    IsBlackList = Game.k_social.KBK_ADD,
}
