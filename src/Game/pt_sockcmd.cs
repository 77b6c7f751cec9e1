/*
 * Declares one string constant per server message name, so code that handles messages can test an
 * incoming name against a named constant instead of a typed literal. Every value follows the same
 * pattern: the prefix m_, a lowercase module, an underscore, the action, and the suffix _toc. As
 * const fields, the values are copied into each referencing assembly at compile time, so changing
 * a value means rebuilding those assemblies. There is no state and no call order.
 */
namespace Game
{
    /// <summary>
    /// Has only public const string fields and no instance members, so constants are read through
    /// the class name, as in pt_sockcmd.BOX_LIST; an instance of the class would expose nothing.
    /// </summary>
    public class pt_sockcmd
    {
        /// <summary>
        /// Each value is built from its name by the pattern, for example BOX_UNLOCK gives m_ plus
        /// box plus _unlock plus _toc, which is m_box_unlock_toc. Comparisons with == or switch are
        /// ordinal and case-sensitive, so M_box_list_toc would not match.
        /// </summary>
        public const string BOX_LIST = "m_box_list_toc";
        public const string BOX_SET = "m_box_set_toc";
        public const string BOX_DEL = "m_box_del_toc";
        public const string BOX_OPEN = "m_box_open_toc";
        public const string BOX_UNLOCK = "m_box_unlock_toc";
        /// <summary>
        /// The buff group repeats the list, set and del actions of the box group with its own
        /// module word, so all three values stay distinct.
        /// </summary>
        public const string BUFF_LIST = "m_buff_list_toc";
        public const string BUFF_SET = "m_buff_set_toc";
        public const string BUFF_DEL = "m_buff_del_toc";
        /// <summary>
        /// The module word is carrer in both the names and the values; matching depends on the
        /// exact characters, so a corrected spelling in a value would stop it from matching a name
        /// spelled carrer.
        /// </summary>
        public const string CARRER_LIST = "m_carrer_list_toc";
        public const string CARRER_SET = "m_carrer_set_toc";
        public const string CARRER_SWITCH = "m_carrer_switch_toc";
        /// <summary>
        /// A const string can serve as a case label in a switch, so the chat group can be
        /// dispatched by name without any lookup table.
        /// </summary>
        public const string CHAT_MSG = "m_chat_msg_toc";
        public const string CHAT_BROADCAST = "m_chat_broadcast_toc";
        public const string CHAT_LEAVE = "m_chat_leave_toc";
        public const string CHAT_PRAISE = "m_chat_praise_toc";
        public const string CHAT_HISTORY = "m_chat_history_toc";
        /// <summary>
        /// The feature group has the same list, set, del and switch actions as the skin group
        /// further down; only the module word tells them apart.
        /// </summary>
        public const string FEATURE_LIST = "m_feature_list_toc";
        public const string FEATURE_SET = "m_feature_set_toc";
        public const string FEATURE_DEL = "m_feature_del_toc";
        public const string FEATURE_SWITCH = "m_feature_switch_toc";
        /// <summary>
        /// Multiword actions keep their underscores inside the value, so FIGHT_SYNC_HP becomes
        /// m_fight_sync_hp_toc and FIGHT_ACK_CNT becomes m_fight_ack_cnt_toc.
        /// </summary>
        public const string FIGHT_CAST = "m_fight_cast_toc";
        public const string FIGHT_DAMAGE = "m_fight_damage_toc";
        public const string FIGHT_TELEPORT = "m_fight_teleport_toc";
        public const string FIGHT_SYNC_HP = "m_fight_sync_hp_toc";
        public const string FIGHT_ACK_CNT = "m_fight_ack_cnt_toc";
        public const string GUILD_LIST = "m_guild_list_toc";
        public const string GUILD_SEARCH = "m_guild_search_toc";
        public const string GUILD_CREATE = "m_guild_create_toc";
        public const string GUILD_INFO = "m_guild_info_toc";
        /// <summary>
        /// GUILD_SINFO and GUILD_INFO differ by one letter in both name and value, so they are two
        /// separate messages, not aliases.
        /// </summary>
        public const string GUILD_SINFO = "m_guild_sinfo_toc";
        public const string GUILD_SET = "m_guild_set_toc";
        public const string GUILD_DEL = "m_guild_del_toc";
        public const string GUILD_KICK = "m_guild_kick_toc";
        public const string GUILD_SETTING = "m_guild_setting_toc";
        public const string GUILD_ICON_LIST = "m_guild_icon_list_toc";
        public const string GUILD_REQ = "m_guild_req_toc";
        public const string GUILD_REQ_LIST = "m_guild_req_list_toc";
        /// <summary>
        /// A nested action is joined with underscores, so GUILD_REQ_DEAL is m_guild_req_deal_toc,
        /// which differs from GUILD_REQ and GUILD_REQ_LIST.
        /// </summary>
        public const string GUILD_REQ_DEAL = "m_guild_req_deal_toc";
        public const string GUILD_REQ_SELF = "m_guild_req_self_toc";
        public const string GUILD_SECRET_INFO = "m_guild_secret_info_toc";
        public const string GUILD_SECRET_ROLL = "m_guild_secret_roll_toc";
        public const string GUILD_HOT = "m_guild_hot_toc";
        public const string GUILD_GOODS_LIST = "m_guild_goods_list_toc";
        public const string GUILD_GOODS_BUY = "m_guild_goods_buy_toc";
        public const string GUILD_GOODS_REFRESH = "m_guild_goods_refresh_toc";
        public const string GUILD_BONUS_DRAW = "m_guild_bonus_draw_toc";
        /// <summary>
        /// In honor values the word after the module is kept, so HONOR_MEDAL_LVXP is
        /// m_honor_medal_lvxp_toc while HONOR_LVXP drops medal and gives m_honor_lvxp_toc.
        /// </summary>
        public const string HONOR_MEDAL_LIST = "m_honor_medal_list_toc";
        public const string HONOR_MEDAL_LVXP = "m_honor_medal_lvxp_toc";
        public const string HONOR_LVXP = "m_honor_lvxp_toc";
        /// <summary>
        /// The item group adds use and sell to the list, set and del actions.
        /// </summary>
        public const string ITEM_LIST = "m_item_list_toc";
        public const string ITEM_SET = "m_item_set_toc";
        public const string ITEM_DEL = "m_item_del_toc";
        public const string ITEM_USE = "m_item_use_toc";
        public const string ITEM_SELL = "m_item_sell_toc";
        /// <summary>
        /// The mail values follow the pattern exactly.
        /// </summary>
        public const string MAIL_LIST = "m_mail_list_toc";
        public const string MAIL_SET = "m_mail_set_toc";
        public const string MAIL_SEND = "m_mail_send_toc";
        public const string MAIL_DEL = "m_mail_del_toc";
        public const string MAIL_ASK = "m_mail_ask_toc";
        /// <summary>
        /// The match group has info, enter and leave; the vmap group at the end also has enter and
        /// leave, but with a different module word, so the values never collide.
        /// </summary>
        public const string MATCH_INFO = "m_match_info_toc";
        public const string MATCH_ENTER = "m_match_enter_toc";
        public const string MATCH_LEAVE = "m_match_leave_toc";
        public const string MISSION_LIST = "m_mission_list_toc";
        public const string MISSION_SET = "m_mission_set_toc";
        /// <summary>
        /// The module word is kept as it stands in both name and value, giving m_mission_rece_toc.
        /// </summary>
        public const string MISSION_RECE = "m_mission_rece_toc";
        public const string MISSION_COMMIT = "m_mission_commit_toc";
        public const string MISSION_CANCEL = "m_mission_cancel_toc";
        /// <summary>
        /// MISSION_LIVENESS_RECV extends MISSION_LIVENESS by one segment and is a separate value,
        /// not a prefix match: string equality compares whole values.
        /// </summary>
        public const string MISSION_LIVENESS = "m_mission_liveness_toc";
        public const string MISSION_LIVENESS_RECV = "m_mission_liveness_recv_toc";
        public const string PARTY_LIST = "m_party_list_toc";
        public const string PARTY_RECV = "m_party_recv_toc";
        /// <summary>
        /// Payment messages are grouped under the pay module.
        /// </summary>
        public const string PAY_LIST = "m_pay_list_toc";
        public const string PAY_SET = "m_pay_set_toc";
        public const string PAY_RESULT = "m_pay_result_toc";
        public const string PAY_DUO = "m_pay_duo_toc";
        public const string RACE_INFO = "m_race_info_toc";
        public const string RACE_AWARD = "m_race_award_toc";
        /// <summary>
        /// RANK_LIST is the only message under the rank module; the in-match rank and ranks values
        /// sit under vmap.
        /// </summary>
        public const string RANK_LIST = "m_rank_list_toc";
        public const string ROLE_ERROR = "m_role_error_toc";
        public const string ROLE_PROMPT = "m_role_prompt_toc";
        public const string ROLE_CONFIRM = "m_role_confirm_toc";
        public const string ROLE_GM_REPLY = "m_role_gm_reply_toc";
        public const string ROLE_GUIDE_STEP = "m_role_guide_step_toc";
        public const string ROLE_GUIDE_PAD = "m_role_guide_pad_toc";
        /// <summary>
        /// This name does not follow the pattern: ROLE_SETTING holds m_role_system_info_toc, so a
        /// search for role_setting finds no such value, and anything matched against this constant
        /// is the system_info message.
        /// </summary>
        public const string ROLE_SETTING = "m_role_system_info_toc";
        public const string ROLE_CDKEY = "m_role_cdkey_toc";
        public const string ROLE_SEARCH = "m_role_search_toc";
        public const string ROLE_VIEW = "m_role_view_toc";
        public const string ROLE_COIN = "m_role_coin_toc";
        public const string ROLE_CONVERT_COIN = "m_role_convert_coin_toc";
        public const string ROLE_TYPE = "m_role_type_toc";
        public const string ROLE_CNT = "m_role_cnt_toc";
        public const string ROLE_STAGE = "m_role_stage_toc";
        public const string ROLE_LVXP = "m_role_lvxp_toc";
        /// <summary>
        /// Each role value keeps only the words after ROLE_, so ROLE_SYNC is m_role_sync_toc and
        /// ROLE_CONVERT_COIN is m_role_convert_coin_toc.
        /// </summary>
        public const string ROLE_SYNC = "m_role_sync_toc";
        public const string ROLE_SHARE = "m_role_share_toc";
        public const string ROLE_VIP = "m_role_vip_toc";
        public const string ROLE_EX = "m_role_ex_toc";
        /// <summary>
        /// The shop group has goods and buy; purchases under the guild module use GUILD_GOODS_BUY
        /// instead.
        /// </summary>
        public const string SHOP_GOODS = "m_shop_goods_toc";
        public const string SHOP_BUY = "m_shop_buy_toc";
        /// <summary>
        /// SKIN_BUY sits beside list, set, del and switch, so the skin group has one more action
        /// than the feature group.
        /// </summary>
        public const string SKIN_LIST = "m_skin_list_toc";
        public const string SKIN_SET = "m_skin_set_toc";
        public const string SKIN_DEL = "m_skin_del_toc";
        public const string SKIN_SWITCH = "m_skin_switch_toc";
        public const string SKIN_BUY = "m_skin_buy_toc";
        /// <summary>
        /// The sline values keep the module word as it stands, for example m_sline_intensify_toc.
        /// </summary>
        public const string SLINE_LIST = "m_sline_list_toc";
        public const string SLINE_SET = "m_sline_set_toc";
        public const string SLINE_INTENSIFY = "m_sline_intensify_toc";
        public const string SLINE_SLOT = "m_sline_slot_toc";
        public const string SLINE_UNLOCK = "m_sline_unlock_toc";
        public const string SLINE_RENAME = "m_sline_rename_toc";
        public const string SLINE_USED = "m_sline_used_toc";
        public const string SLINE_LOTTERY = "m_sline_lottery_toc";
        /// <summary>
        /// Names such as SOCIAL_ATLIST and SOCIAL_UPLIST keep the compact word in the value, giving
        /// m_social_atlist_toc and m_social_uplist_toc.
        /// </summary>
        public const string SOCIAL_LIST = "m_social_list_toc";
        public const string SOCIAL_SET = "m_social_set_toc";
        public const string SOCIAL_DEL = "m_social_del_toc";
        public const string SOCIAL_HOT = "m_social_hot_toc";
        public const string SOCIAL_NOTENAME = "m_social_notename_toc";
        public const string SOCIAL_ATLIST = "m_social_atlist_toc";
        public const string SOCIAL_UPLIST = "m_social_uplist_toc";
        /// <summary>
        /// In system values role is an action word, not a module, so SYSTEM_ROLE_LIST is
        /// m_system_role_list_toc, which differs from every value under the role module.
        /// </summary>
        public const string SYSTEM_AUTH = "m_system_auth_toc";
        public const string SYSTEM_ROLE_LIST = "m_system_role_list_toc";
        public const string SYSTEM_ROLE_ADD = "m_system_role_add_toc";
        public const string SYSTEM_ROLE_DEL = "m_system_role_del_toc";
        public const string SYSTEM_ROLE_RECOVERY = "m_system_role_recovery_toc";
        public const string SYSTEM_LOGIN = "m_system_login_toc";
        public const string SYSTEM_LOGOUT = "m_system_logout_toc";
        public const string SYSTEM_QUIT = "m_system_quit_toc";
        public const string SYSTEM_RELOGIN = "m_system_relogin_toc";
        /// <summary>
        /// Heartbeat, parameter and error report messages share the system module with login and
        /// logout.
        /// </summary>
        public const string SYSTEM_HEARTBEAT = "m_system_heartbeat_toc";
        public const string SYSTEM_PARAMETER = "m_system_parameter_toc";
        public const string SYSTEM_REPORT_ERROR = "m_system_report_error_toc";
        public const string SYSTEM_COMPLAINTS = "m_system_complaints_toc";
        public const string SYSTEM_LINK_STEP = "m_system_link_step_toc";
        public const string SYSTEM_LOSS = "m_system_loss_toc";
        /// <summary>
        /// Team values follow the pattern; TEAM_INVITE, TEAM_INVITE_NOTIFY and TEAM_INVITE_RSP are
        /// three separate values.
        /// </summary>
        public const string TEAM_LIST = "m_team_list_toc";
        public const string TEAM_INFO = "m_team_info_toc";
        public const string TEAM_CREATE = "m_team_create_toc";
        public const string TEAM_BREAK = "m_team_break_toc";
        public const string TEAM_ADD = "m_team_add_toc";
        public const string TEAM_DEL = "m_team_del_toc";
        public const string TEAM_KICK = "m_team_kick_toc";
        public const string TEAM_INVITE = "m_team_invite_toc";
        public const string TEAM_INVITE_NOTIFY = "m_team_invite_notify_toc";
        public const string TEAM_INVITE_RSP = "m_team_invite_rsp_toc";
        /// <summary>
        /// The vmap group is the largest, and its values start with m_vmap_ followed by the action,
        /// for example m_vmap_preload_toc.
        /// </summary>
        public const string VMAP_PRELOAD = "m_vmap_preload_toc";
        public const string VMAP_ENTER = "m_vmap_enter_toc";
        public const string VMAP_LEAVE = "m_vmap_leave_toc";
        public const string VMAP_FINISH = "m_vmap_finish_toc";
        public const string VMAP_MOVE = "m_vmap_move_toc";
        public const string VMAP_PATH = "m_vmap_path_toc";
        public const string VMAP_SYNC_POS = "m_vmap_sync_pos_toc";
        public const string VMAP_UPD_SLICE = "m_vmap_upd_slice_toc";
        /// <summary>
        /// All SET_ constants share the m_vmap_set_ prefix and differ only in the last word, so
        /// matching has to compare the whole value.
        /// </summary>
        public const string VMAP_SET_ROLE = "m_vmap_set_role_toc";
        public const string VMAP_SET_MONSTER = "m_vmap_set_monster_toc";
        public const string VMAP_SET_STATIC = "m_vmap_set_static_toc";
        /// <summary>
        /// VMAP_SET_STATIC_SRC extends VMAP_SET_STATIC by one word and is still a separate, exact
        /// value.
        /// </summary>
        public const string VMAP_SET_STATIC_SRC = "m_vmap_set_static_src_toc";
        public const string VMAP_SET_TOWER = "m_vmap_set_tower_toc";
        public const string VMAP_SET_TRAP = "m_vmap_set_trap_toc";
        public const string VMAP_SET_BALL = "m_vmap_set_ball_toc";
        public const string VMAP_DEL = "m_vmap_del_toc";
        public const string VMAP_DEAD = "m_vmap_dead_toc";
        public const string VMAP_RELIVE = "m_vmap_relive_toc";
        public const string VMAP_PICKUP = "m_vmap_pickup_toc";
        /// <summary>
        /// VMAP_RANK and VMAP_RANKS differ only by a final s before _toc, giving two distinct
        /// messages.
        /// </summary>
        public const string VMAP_RANK = "m_vmap_rank_toc";
        public const string VMAP_RANKS = "m_vmap_ranks_toc";
        public const string VMAP_TRACE = "m_vmap_trace_toc";
        public const string VMAP_SCORE = "m_vmap_score_toc";
        public const string VMAP_JOIN = "m_vmap_join_toc";
        public const string VMAP_LVXP = "m_vmap_lvxp_toc";
        public const string VMAP_INTENSIFY = "m_vmap_intensify_toc";
        /// <summary>
        /// Buff changes during a match use their own module words, m_vmap_add_buff_toc and
        /// m_vmap_del_buff_toc, not the buff group at the top.
        /// </summary>
        public const string VMAP_ADD_BUFF = "m_vmap_add_buff_toc";
        public const string VMAP_DEL_BUFF = "m_vmap_del_buff_toc";
        public const string VMAP_RES = "m_vmap_res_toc";
        public const string VMAP_SPEEDUP = "m_vmap_speedup_toc";
        public const string VMAP_CMD = "m_vmap_cmd_toc";
        public const string VMAP_PROGRESS = "m_vmap_progress_toc";
        public const string VMAP_BATTLE_SCORE = "m_vmap_battle_score_toc";
        public const string VMAP_POSITION = "m_vmap_position_toc";
        /// <summary>
        /// The carrer spelling is kept here too, so this value has to match the same server
        /// spelling as the CARRER group.
        /// </summary>
        public const string VMAP_SWITCH_CARRER = "m_vmap_switch_carrer_toc";
        public const string VMAP_MSG = "m_vmap_msg_toc";
        /// <summary>
        /// The four ball values share m_vmap_ball_ and end with pickup, notify, result or cancel;
        /// VMAP_SET_BALL above is a separate value with a different word order.
        /// </summary>
        public const string VMAP_BALL_PICKUP = "m_vmap_ball_pickup_toc";
        public const string VMAP_BALL_NOTIFY = "m_vmap_ball_notify_toc";
        public const string VMAP_BALL_RESULT = "m_vmap_ball_result_toc";
        public const string VMAP_BALL_CANCEL = "m_vmap_ball_cancel_toc";
    }
}
