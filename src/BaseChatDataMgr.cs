/*
 * Base of the chat data manager, holding the chat channel numbers the protocol carries in
 * m_chat_msg_tos.id and m_chat_msg_toc.id (the server's k_chat.KCHAT_CHANNEL_* numbers). Private
 * chat and the GM chat share the pairs channel; SAME_CITY is the fight map (vmap) channel, where
 * faces show on the roles present, and NEARBY the map channel.
 */
public class BaseChatDataMgr : EventDispatcher
{
    public const int KCHAT_CHANNEL_WORLD = Game.k_chat.KCHAT_CHANNEL_WORLD;
    public const int KCHAT_CHANNEL_GUILD = Game.k_chat.KCHAT_CHANNEL_GUILD;
    public const int KCHAT_CHANNEL_TEAM = Game.k_chat.KCHAT_CHANNEL_TEAM;
    public const int KCHAT_CHANNEL_PRIV = Game.k_chat.KCHAT_CHANNEL_PAIRS;
    public const int KCHAT_CHANNEL_GM = Game.k_chat.KCHAT_CHANNEL_PAIRS;
    public const int KCHAT_CHANNEL_MAP = Game.k_chat.KCHAT_CHANNEL_MAP;
    public const int KCHAT_CHANNEL_NEARBY = Game.k_chat.KCHAT_CHANNEL_MAP;
    public const int KCHAT_CHANNEL_SAME_CITY = Game.k_chat.KCHAT_CHANNEL_VMAP;
}
