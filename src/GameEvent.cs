/*
 * Collects the string event types passed to dispatchers and listeners across the game, grouped
 * under feature headings. A listener fires only when its string matches the dispatched one
 * exactly, so it is the values, not the constant names, that must stay distinct and unchanged.
 * Most values copy their constant's name, but a few use PascalCase text. Because these are const
 * fields, the compiler copies each value into every place it is used, so a change reaches only
 * code that is rebuilt.
 */
using UnityEngine;

public class GameEvent
{
    /// <summary>
    /// These six values are PascalCase strings, unlike the upper-case values below, and
    /// ON_EVOLUATION_SHAKE's value differs in spelling from its name. Code that matches by literal
    /// text must use the value.
    /// </summary>
    public const string ON_FOOT_STEPS_LEFT = "OnFootStepsLeft";
    public const string ON_FOOT_STEPS_RIGHT = "OnFootStepsRight";
    public const string ON_NORMAL_FOOT_STEPS_LEFT = "OnNormalFootStepsLeft";
    public const string ON_NORMAL_FOOT_STEPS_RIGHT = "OnNormalFootStepsRight";
    public const string ON_RUN_STOP = "OnRunStop";
    public const string ON_EVOLUATION_SHAKE = "OnEvolutionShake";

    /// <summary>
    /// Each PLAY_VOICE variant has an _END counterpart with its own value, so a start and its end
    /// never reach the same listener by accident.
    /// </summary>
    public const string SWITCH_USER = "SWITCH_USER";
    public const string SEVER_LIST_RESPONSE = "SEVER_LIST_RESPONSE";
    public const string RECONNECT_SUCC = "RECONNECT_SUCC";
    public const string DISCONNECT = "DISCONNECT";
    public const string ENTER_GAME_SCENE = "ENTER_GAME_SCENE";
    public const string ENTER_GAME = "ENTER_GAME";
    public const string UPDATE_CAR_ENERGY = "UPDATE_CAR_ENERGY";
    public const string SHOW_SETTLE_INFO = "SHOW_SETTLE_INFO";
    public const string PLAY_VOICE_END = "PLAY_VOICE_END";
    public const string PLAY_VOICE = "PLAY_VOICE";
    public const string PLAY_VOICE_IN_MAP = "PLAY_VOICE_IN_MAP";
    public const string PLAY_VOICE_IN_MAP_END = "PLAY_VOICE_IN_MAP_END";
    public const string PLAY_VOICE_IN_ALLY = "PLAY_VOICE_IN_ALLY";
    public const string OPEN_NOTICE_PANEL = "OPEN_NOTICE_PANEL";

    /// <summary>
    /// These are separate from the later Rank headings. RANK_KING_CHANGE and RANK_LIST_UPDATE are
    /// different strings and reach different listeners.
    /// </summary>
    public const string OPEN_ALL_RANK_PANEL = "OPEN_ALL_RANK_PANEL";
    public const string RANK_KING_CHANGE = "RANK_KING_CHANGE";

    public const string ON_MAIN_ROLE_LOADED = "ON_MAIN_ROLE_LOADED";
    public const string UPDATE_SCENE_RECT = "UPDATE_SCENE_RECT";

    // Global
    public const string LOGIN_SUCC = "LOGIN_SUCC";
    public const string OPEN_SIGNIN_PANEL = "OPEN_SIGNIN_PANEL";
    public const string OPEN_LOOKS_SHOP = "OPEN_LOOKS_SHOP";
    public const string HIDE_LOGIN_PANEL_BAR = "HIDE_LOGIN_PANEL_BAR";

    // Role
    public const string ROLE_LV_CHANGE = "ROLE_LV_CHANGE";
    public const string ROLE_COIN_CHANGE = "ROLE_COIN_CHANGE";
    /// <summary>
    /// ROLE_FACADE_CHANGE and ROLE_FACADE_LIST_CHANGE are distinct strings, so a view that shows
    /// both must listen to each.
    /// </summary>
    public const string ROLE_FACADE_CHANGE = "ROLE_FACADE_CHANGE"; // 当前形象更换
    public const string ROLE_FACADE_LIST_CHANGE = "ROLE_FACADE_LIST_CHANGE"; // 形象列表变化
    public const string GET_SHARE_URL = "GET_SHARE_URL";
    public const string GET_SHARE_PUZZLE_URL = "GET_SHARE_PUZZLE_URL";
    public const string ROLE_GUIDE_STEP_CHANGE = "ROLE_GUIDE_STEP_CHANGE";

    // Mission & Liveness
    public const string OPEN_MISSION_PANEL = "OPEN_MISSION_PANEL";
    /// <summary>
    /// MISSION_LIST_UPDATE and MISSION_UPDATE are separate strings, as are the two LIVENESS names.
    /// A listener on a list event does not catch single-item updates.
    /// </summary>
    public const string MISSION_LIST_UPDATE = "MISSION_LIST_UPDATE";
    public const string LIVENESS_LIST_UPDATE = "LIVENESS_LIST_UPDATE";
    public const string LIVENESS_ITEM_UPDATE = "LIVENESS_ITEM_UPDATE";
    public const string MISSION_UPDATE = "MISSION_UPDATE";

    // Honor
    public const string NICK_NAME_CHANGE = "NICK_NAME_CHANGE";
    public const string HONOR_LVXP_CHANGE = "HONOR_LVXP_CHANGE";
    public const string HONOR_LIST_CHANGE = "HONOR_LIST_CHANGE";
    public const string HONOR_MEDAL_UPDATE = "HONOR_MEDAL_UPDATE";
    public const string HONOR_ITEM_CLICK = "HONOR_ITEM_CLICK";


    // Mail
    public const string OPEN_MAIL_PANEL = "OPEN_MAIL_PANEL";
    /// <summary>
    /// MAIL_LIST_CHANGE and MAIL_UPDATE follow the same split: the list event and the per-item
    /// event each need their own listener.
    /// </summary>
    public const string MAIL_LIST_CHANGE = "MAIL_LIST_CHANGE";
    public const string MAIL_UPDATE = "MAIL_UPDATE";

    // Social
    public const string SOCIAL_LIST_CHANGE = "SOCIAL_LIST_CHANGE";
    /// <summary>
    /// There are four social data names plus a panel opener. A listener on SOCIAL_LIST_CHANGE hears
    /// none of the other three.
    /// </summary>
    public const string SOCIAL_LIST_UPDATE = "SOCIAL_LIST_UPDATE";
    public const string SOCIAL_STATE_UPDATE = "SOCIAL_STATE_UPDATE";
    public const string SOCIAL_GROUP_LIST_CHANGE = "SOCIAL_GROUP_LIST_CHANGE";
    public const string OPEN_SOCIAL_PANEL = "OPEN_SOCIAL_PANEL";

    // Setting  
    public const string GAME_SETTINGS_CHANGE = "GAME_SETTINGS_CHANGE"; // 游戏内视角等设置发生变化
    public const string DRIVING_LICENSE_PANEL_CLOSE = "DRIVING_LICENSE_PANEL_CLOSE";

    // TitleBar
    public const string ROLE_FIGHT_LVXP_CHANGE = "ROLE_FIGHT_LVXP_CHANGE";
    public const string ROLE_FIGHT_INTENSIFY_CHANGE = "ROLE_FIGHT_INTENSIFY_CHANGE";
    public const string ROLE_FIGHT_AP_CHANGE = "ROLE_FIGHT_AP_CHANGE";

    public const string GAME_RESUME = "GAME_RESUME";
    public const string GAME_RUN_BACKROUND = "GAME_RUN_BACKROUND";
    public const string SCREEN_SIZE_CHANGE = "SCREEN_SIZE_CHANGE";


    // 技能
    public const string CHANGE_SKILL = "CHANGE_SKILL"; // 更换技能
    /// <summary>
    /// CHANGE_SKILL and MAIN_ROLE_SKILL_CHANGE hold different values despite their similar
    /// comments, so they reach different listeners.
    /// </summary>
    public const string MAIN_ROLE_SKILL_CHANGE = "MAIN_ROLE_SKILL_CHANGE"; // 技能更换
    public const string OPEN_CHOOSE_CHARACTER_PANEL = "OPEN_CHOOSE_CHARACTER_PANEL"; // 选择角色
    public const string USE_SKILL = "USE_SKILL"; // 准备使用技能

    public const string USE_BUFF_SKILL = "USE_BUFF_SKILL"; // buff获取技能并执行技能
    public const string USE_BUFF_CAST_SKILL = "USE_BUFF_CAST_SKILL"; // buff获取技能并准备施放施放技能
    public const string CARRER_CHANGE = "CARRER_CHANGE";
    public const string BEGIN_CONTINUS_SKILL = "BEGIN_CONTINUS_SKILL"; // 在连续技能中动作表连接
    public const string END_CONTINUS_SKILL = "END_CONTINUS_SKILL"; // 在连续技能中技能结束
    /// <summary>
    /// Another PascalCase value among upper-case neighbours.
    /// </summary>
    public const string START_EVOLUTION = "StartEvolution"; // 开始蓄力

    /// <summary>
    /// UI_BEGIN_BUFF_CONTROLL and UI_END_BUFF_CONTROLL form a begin/end pair, as do
    /// BEGIN_CONTINUS_SKILL and END_CONTINUS_SKILL above.
    /// </summary>
    public const string UI_BEGIN_BUFF_CONTROLL= "UI_BEGIN_BUFF_CONTROLL"; // UI开始searchbuff
    public const string UI_END_BUFF_CONTROLL = "UI_END_BUFF_CONTROLL"; // UI switch结束searchbuff

    public const string DEBUG_MODE_CHANGE = "DEBUG_MODE_CHANGE"; // debug模式

    // Friend
    public const string SOCIAL_ROLE_VIEW = "SOCIAL_ROLE_VIEW"; // 查看好友/群组成员/关注 信息
    public const string PLAYER_NOTE_NAME_UPDATE = "PLAYER_NOTE_NAME_UPDATE";
    public const string ROLE_DATA_UPDATE = "ROLE_DATA_UPDATE"; // role数据变化

    // 技能条
    public const string SHOW_SKILL_PROGRESS_BAR = "SHOW_SKILL_PROGRESS_BAR";
    /// <summary>
    /// SHOW_, UPDATE_ and REMOVE_SKILL_PROGRESS_BAR are three separate strings for one bar.
    /// </summary>
    public const string UPDATE_SKILL_PROGRESS_BAR = "UPDATE_SKILL_PROGRESS_BAR";
    public const string REMOVE_SKILL_PROGRESS_BAR = "REMOVE_SKILL_PROGRESS_BAR";

    /// <summary>
    /// CARRER_CHANGE, CARRER_SWITCH_UPDATE and CARRER_SET_UPDATE are all distinct, so each is
    /// dispatched and heard on its own.
    /// </summary>
    public const string CARRER_SWITCH_UPDATE = "CARRER_SWITCH_UPDATE";
    public const string CARRER_SET_UPDATE = "CARRER_SET_UPDATE";
    public const string TEAM_INFO_UPDATE = "TEAM_INFO_UPDATE";
    public const string TEAM_INVITE_UPDATE = "TEAM_INVITE_UPDATE";

    public const string SHOW_TEAM_CARRER_CHOOSE = "SHOW_TEAM_CARRER_CHOOSE"; // 组队时选择职业
    public const string MAINROLE_BUFF_LIST_CHANGE = "MAINROLE_BUFF_LIST_CHANGE"; // 主角的buff列表更新
    public const string BUFF_CHANGE_NORMAL_SKILL = "BUFF_CHANGE_NORMAL_SKILL"; // buff当中的所有技能为普通化技能

    // Skin
    public const string MYSKIN_LIST_CHANGE = "MYSKIN_LIST_CHANGE";
    public const string ON_USE_SKIN = "ON_USE_SKIN"; // 穿着使用按钮

    // Chat
    public const string CHAT_ALL_UPDATE = "CHAT_ALL_UPDATE"; // 聊天List整体可见性变化

    /// <summary>
    /// CHAT_HISTORY_UPDATE, listed further down under Badge, shares this CHAT_ prefix. The headings
    /// group names only for reading.
    /// </summary>
    public const string CHAT_CHANNEL_UPDATE = "CHAT_CHANNEL_UPDATE"; // 聊天频道发生变化
    public const string CHAT_CONTACT_UPDATE = "CHAT_CONTACT_UPDATE"; // 联系人大event
    public const string CHAT_VOICE_VOLUMN_CHANGE = "CHAT_VOICE_VOLUMN_CHANGE"; // 麦音量万分比发生变化
    public const string CHAT_INPUT_STATE_CHANGE = "CHAT_INPUT_STATE_CHANGE";
    public const string CHAT_CURRENT_ROLE_CHANGE = "CHAT_CURRENT_ROLE_CHANGE";

    public const string ON_EXIT_SCENE = "ON_EXIT_SCENE"; // 点击退出该场景按钮

    // Head Icon
    public const string UPLOAD_HEAD_ICON = "UPLOAD_HEAD_ICON"; // 头像上传完成

    public const string BIND_PHONE_INFO = "BIND_PHONE_INFO"; // 绑定手机信息

    // System Buff
    public const string SYSTEM_BUFF_LIST_UPDATE = "SYSTEM_BUFF_LIST_UPDATE"; // 系统buff列表发生变化

    // Rank
    public const string SHOW_RANK_PANEL = "SHOW_RANK_PANEL"; // 展示排名界面

    // Pack
    public const string SHOW_PACK_PANEL = "SHOW_PACK_PANEL"; // 展示背包界面
    /// <summary>
    /// The three PACK_ data names are separate, so a pack view has to subscribe to each change it
    /// displays.
    /// </summary>
    public const string PACK_LIST_UPDATE = "PACK_LIST_UPDATE"; // 背包列表更新
    public const string PACK_SKIN_FRAGS_UPDATE = "PACK_SKIN_FRAGS_UPDATE"; // 材料物品列表更新
    public const string PACK_DELETE_UPDATE = "PACK_DELETE_UPDATE"; // 从背包中删除

    // Vip
    public const string VIP_INFO_UPDATE = "VIP_INFO_UPDATE"; // VIP信息更新
    public const string BUY_VIP_SUCCESS = "BUY_VIP_SUCCESS"; // 购买VIP成功

    // 登录状态 和feature状态
    public const string SHOW_LOGIN_AWARD_PANEL = "SHOW_LOGIN_AWARD_PANEL"; // 展示登陆奖励的界面
    /// <summary>
    /// SHOW_LOGIN_AWARD_PANEL and SHOW_LOGIN_SEVEN_PANEL share a comment but not a value, so each
    /// panel opens only through its own string.
    /// </summary>
    public const string SHOW_LOGIN_SEVEN_PANEL = "SHOW_LOGIN_SEVEN_PANEL"; // 展示登陆奖励的界面
    public const string FEATURE_USED_CHANGE = "FEATURE_USED_CHANGE"; // feature是否被使用
    public const string LOGIN_AWARD_UPDATE = "LOGIN_AWARD_UPDATE"; // 登陆信息更新
    public const string FEATURES_LIST_CHANGE = "FEATURES_LIST_CHANGE"; // 功能列表发生变化
    public const string FEATURES_IMTE_UPDATE = "FEATURES_IMTE_UPDATE"; // 功能列表发生变化

    // stage
    public const string PARTY_DATA_UPDATE = "PARTY_DATA_UPDATE"; // party数据发生变化
    public const string LOGIN_PANEL_SHOWED = "LOGIN_PANEL_SHOWED"; // login furture已显示

    // 战场技能动画
    public const string BEGIN_USE_SKILL = "BEGIN_USE_SKILL";

    /// <summary>
    /// Three separate strings, one for each fight mode named.
    /// </summary>
    public const string GOTO_FIGHT_NORMAL = "GOTO_FIGHT_NORMAL";
    public const string GOTO_FIGHT_TEAM = "GOTO_FIGHT_TEAM";
    public const string GOTO_FIGHT_QUALIFYING = "GOTO_FIGHT_QUALIFYING";

    // Room
    public const string SHOW_TEAM_FIGHT_PANEL = "SHOW_TEAM_FIGHT_PANEL"; // 展示组队准备界面
    public const string SHOW_PRIV_ROOM_PANEL = "SHOW_PRIV_ROOM_PANEL"; // 展示房间匹配的战斗狂

    // Rank
    public const string RANK_LIST_UPDATE = "RANK_LIST_UPDATE";

    // stage
    public const string ROLE_STAGE_UPDATE = "ROLE_STAGE_UPDATE";
    /// <summary>
    /// A second "stage" heading. Its names are independent of PARTY_DATA_UPDATE and
    /// LOGIN_PANEL_SHOWED under the first one.
    /// </summary>
    public const string SHOW_RACE_PANEL = "SHOW_RACE_PANEL";

    // Task
    public const string OPEN_CHAT_PANEL = "OPEN_CHAT_PANEL";
    public const string HIDE_TEAM_FIGHT_PANEL = "HIDE_TEAM_FIGHT_PANEL";

    // Pay
    public const string OPEN_FIRST_PAY_PANEL = "OPEN_FIRST_PAY_PANEL";
    public const string LIMIT_TIME_PAY_DATA_CHANGE = "LIMIT_TIME_PAY_DATA_CHANGE";

    // Puzzle
    public const string MAP_LIKE = "MAP_LIKE";
    public const string SHOW_GUILD_PANEL = "SHOW_GUILD_PANEL";

    // Guild
    public const string SHOW_GUILD_SKIN_DIY_PANEL = "SHOW_GUILD_SKIN_DIY_PANEL";
    /// <summary>
    /// Each guild panel has its own SHOW_ string; there is no shared guild event with a panel
    /// argument.
    /// </summary>
    public const string SHOW_GUILD_SETTING_PANEL = "SHOW_GUILD_SETTING_PANEL";
    public const string SHOW_GUILD_APPLY_PANEL = "SHOW_GUILD_APPLY_PANEL";
    public const string SHOW_GUILD_MB_LIST_PANEL = "SHOW_GUILD_MB_LIST_PANEL";
    // The guild data events GuildDataMgr dispatches, under the same strings as its own constants.
    public const string GUILD_LIST_UPDATE = "GUILD_LIST_UPDATE";
    public const string GUILD_SEARCH_UPDATE = "GUILD_SEARCH_UPDATE";
    public const string GUILD_INFO_UPDATE = "GUILD_INFO_UPDATE";
    public const string GUILD_INFO_SET = "GUILD_INFO_SET";
    public const string GUILD_MB_LIST_UPDATE = "GUILD_MB_LIST_UPDATE";
    public const string GUILD_MB_INFO_UPDATE = "GUILD_MB_INFO_UPDATE";
    public const string GUILD_SELF_REQ_LIST_UPDATE = "GUILD_SELF_REQ_LIST_UPDATE";

    // EX
    public const string ROLE_EX_UPDATE = "ROLE_EX_UPDATE";
    public const string OPEN_RESET_NAME_PANEL = "OPEN_RESET_NAME_PANEL";

    // Badge
    public const string SLINE_ITEM_CLICK = "SLINE_ITEM_CLICK";
    /// <summary>
    /// The SLINE_ click and select names sit beside chat, text-input and panel names under one
    /// heading. Every value is still matched on its own.
    /// </summary>
    public const string SLINE_BADGE_ITEM_CLICK = "SLINE_BADGE_ITEM_CLICK";
    public const string SLINE_BADGE_ITEM_SELECT = "SLINE_BADGE_ITEM_SELECT";
    public const string SLINE_SHOW_INFO_ITEM = "SLINE_SHOW_INFO_ITEM";
    public const string SLINE_BADGE_SET_CLICK = "SLINE_BADGE_SET_CLICK";
    public const string SHOW_SLINE_PANEL = "SHOW_SLINE_PANEL";
    public const string RESET_TEXT_INPUT = "RESET_TEXT_INPUT";
    public const string SET_CURRENT_ROLE = "SET_CURRENT_ROLE";
    public const string CHAT_HISTORY_UPDATE = "CHAT_HISTORY_UPDATE";
    public const string SHOW_GOTO_PANEL = "SHOW_GOTO_PANEL";
    public const string SHOW_BOX_FLASH = "SHOW_BOX_FLASH";
    public const string SHOW_BADGE_PANEL = "SHOW_BADGE_PANEL";
    
}
