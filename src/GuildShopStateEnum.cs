/*
 * State of a goods in the guild shop (p_shop_goods.state), the server's k_shop.KSHOP_GOODS_STATE_*
 * numbers: Sell is a goods still on sale.
 */
public enum GuildShopStateEnum
{
    Sell = Game.k_shop.KSHOP_GOODS_STATE_NORMAL,
}
