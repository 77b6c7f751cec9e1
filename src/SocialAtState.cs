/*
 * Attention state of a p_social_state in the attention list, the server's k_social.KATTEN_*
 * numbers: followed by the player alone, or followed both ways.
 */
public enum SocialAtState
{
    Attention = Game.k_social.KATTEN_ALONE,
    IsMutualAttention = Game.k_social.KATTEN_BOTH,
}
