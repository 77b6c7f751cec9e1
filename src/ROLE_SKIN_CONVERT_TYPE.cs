/*
 * How a skin is unlocked (f_skin.convert), the server's k_skin.KSKIN_CONVERT_* numbers: bought
 * with the coins of its cost, or made from the goods (fragments) its getArgs name.
 */
public enum ROLE_SKIN_CONVERT_TYPE
{
    CONVERT_BY_CONIS = Game.k_skin.KSKIN_CONVERT_SHOP,
    CONVERT_BY_GOODS = Game.k_skin.KSKIN_CONVERT_FRAGMENT,
}
