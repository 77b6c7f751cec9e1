/*
 * Kinds that open a condition or cost entry in the config tables ("type,typeid,cnt" or
 * "type,cnt"), the server's k_coin.KCOIN_* numbers: the currencies, and the kinds whose second
 * field names a goods, career, feature or skin row, or a role level.
 */
public enum EAttrID
{
    COIN_GOLD = Game.k_coin.KCOIN_GOLD,
    COIN_BGOLD = Game.k_coin.KCOIN_BGOLD,
    COIN_SILVER = Game.k_coin.KCOIN_SILVER,
    COIN_BSILVER = Game.k_coin.KCOIN_BSILVER,
    Coin_GoodsId = Game.k_coin.KCOIN_ITEM,
    ROLE_LV = Game.k_coin.KCOIN_LV,
    COIN_EGG = Game.k_coin.KCOIN_EGG,
    Coin_RoleSkinId = Game.k_coin.KCOIN_SKIN,
    ROLE_VIPLV = Game.k_coin.KCOIN_VIP,
    Coin_FeatureId = Game.k_coin.KCOIN_FEATURE,
    Coin_CarrerId = Game.k_coin.KCOIN_CARRER,
    COIN_BADGEC = Game.k_coin.KCOIN_BADGEC,
}
