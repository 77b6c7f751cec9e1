/*
 * Gives each error number the server can return a named integer constant, so client code can
 * compare a received code against a name instead of a bare literal. The codes fall into two blocks
 * below 100 (0–14 and 50–57), then one block per game system for each hundred from 100 up to 2410.
 * Every value is unique, so a code maps back to exactly one name. Nothing here runs; the class
 * only holds compile-time constants.
 */
namespace Game
{
    /// <summary>
    /// Holds only const fields, which C# copies into any code that reads them when that code is
    /// compiled, so a changed value reaches other assemblies only after they are rebuilt; each
    /// value must equal the number the server sends for the same condition.
    /// </summary>
    public class k_errno
    {
        /// <summary>
        /// Zero is the no-error value; codes 1 to 14 form a block apart from the request-level
        /// codes that start at 50.
        /// </summary>
        public const int KERRNO_NORMAL = 0;
        public const int KERRNO_CLIENT_CLOSED = 1;
        public const int KERRNO_NETWORK_TIMEOUT = 2;
        public const int KERRNO_NETWORK_NOKNOWN = 3;
        public const int KERRNO_SPEED_CHEAT = 4;
        public const int KERRNO_REMOTE_LOGINING = 5;
        public const int KERRNO_SERVICING = 6;
        public const int KERRNO_AUTH = 7;
        public const int KERRNO_NETWORK_BREAK = 8;
        public const int KERRNO_FORBID = 9;
        public const int KERRNO_KICK = 10;
        /// <summary>
        /// No constant in this class has the value 11, so 12 follows 10 directly and a received 11
        /// matches no name here.
        /// </summary>
        public const int KERRNO_REMOVE_ROLE = 12;
        public const int KERRNO_REPLACE_ROLE = 13;
        public const int KERRNO_VERSION = 14;

        /// <summary>
        /// Values 50 to 57 form a second block below 100, separate from 0–14; dividing a code by
        /// 100 gives 0 for both blocks, so that quotient alone cannot tell them apart.
        /// </summary>
        public const int KERRNO_CONFIG = 50;
        public const int KERRNO_SYSTEM = 51;
        public const int KERRNO_TIMEOUT = 52;
        public const int KERRNO_SENSITIVE = 53;
        public const int KERRNO_EMPTY = 54;
        public const int KERRNO_LONG = 55;
        public const int KERRNO_PARAM = 56;
        public const int KERRNO_OFFLINE = 57;
        // 1xx system
        public const int KERRNO_SYSTEM_SEQENCE = 100;
        public const int KERRNO_SYSTEM_CHECKSUM = 101;
        public const int KERRNO_SYSTEM_MM_UNDEFINED = 102;
        public const int KERRNO_SYSTEM_MM_DISABLED = 103;
        public const int KERRNO_SYSTEM_FORMAT = 104;
        public const int KERRNO_SYSTEM_LOGINED = 105;
        public const int KEERNO_SYSTEM_ROLENAME_DUPLICATE = 106;
        public const int KERRNO_SYSTEM_ROLE_NOT_EXIST = 107;
        public const int KERRNO_SYSTEM_OTHER_ROLE = 108;
        public const int KERRNO_SYSTEM_REMOVE = 109;
        public const int KERRNO_SYSTEM_ROLE_CNT = 110;
        public const int KERRNO_SYSTEM_ALLOCATE_ROLE_ID = 111;
        public const int KERRNO_SYSTEM_OP_SELF = 112;
        // 2xx role
        public const int KERRNO_ROLE_STAGE_CONFIG = 200;
        public const int KERRNO_ROLE_SEX = 201;
        public const int KERRNO_ROLE_LV_CONFIG = 202;
        public const int KERRNO_ROLE_CDKEY_NOTEXIST = 203;
        public const int KERRNO_ROLE_CDKEY_USED = 204;
        public const int KERRNO_ROLE_CDKEY_SPECIAL_PLATFORM = 205;
        public const int KERRNO_ROLE_CDKEY_SPECIAL_CHANNEL = 206;
        public const int KERRNO_ROLE_CDKEY_ONCE_BATCH = 207;
        public const int KERRNO_ROLE_CDKEY_AHEAD_TIME = 208;
        public const int KERRNO_ROLE_CDKEY_TIMEOUT = 209;
        public const int KERRNO_ROLE_CDKEY_UNEXCEPT = 210;
        // 3xx VMap
        public const int KERRNO_VMAP_CONFIG = 300;
        public const int KERRNO_VMAP_OUTSIDE = 301;
        public const int KERRNO_VMAP_STATIC_CONFIG = 302;
        public const int KERRNO_VMAP_MONSTER_CONFIG = 303;
        public const int KERRNO_VMAP_POSITION = 304;
        public const int KERRNO_VMAP_REST = 305;
        public const int KERRNO_VMAP_FAR = 306;
        public const int KERRNO_VMAP_INTENSIFY_SUCC_TIPS = 307;
        public const int KERRNO_VMAP_INTENSIFY_FAIL_TIPS = 308;
        public const int KERRNO_VMAP_INTENSIFY_LESS = 309;
        public const int KERRNO_VMAP_INTENSIFY_MAXLV = 310;
        public const int KERRNO_VMAP_CANNOT_MOVE = 311;
        public const int KERRNO_VMAP_TOWER_CONFIG = 312;
        public const int KERRNO_VMAP_NOT_JOIN = 313;
        public const int KERRNO_VMAP_NOT_SELF = 314;
        public const int KERRNO_VMAP_SHUTDOWN = 315;
        public const int KERRNO_VMAP_INSIDE = 316;
        public const int KERRNO_VMAP_TRAP_CONFIG = 317;
        /// <summary>
        /// These three names drop the KERRNO_ prefix yet take 318–320 in the 3xx block; the value,
        /// not the name prefix, places a code in its block.
        /// </summary>
        public const int KVMAP_BALL_ALLIANCE_HAS  = 318;
        public const int KVMAP_BALL_ALLIANCE_CDING = 319;
        public const int KVMAP_BALL_ALLIANCE_OPPO_HAS = 320;
        // 4xx fight
        public const int KERRNO_FIGHT_SKILL_CONFIG = 400;
        public const int KERRNO_FIGHT_SKILL_CD = 401;
        public const int KERRNO_FIGHT_SKILL_NOT_CAST = 402;
        public const int KERRNO_FIGHT_SKILL_AP_LESS = 403;
        public const int KERRNO_FIGHT_SKILL_CAST = 404;
        public const int KERRNO_FIGHT_OBJECT_TYPE = 405;
        public const int KERRNO_FIGHT_FAR = 406;
        public const int KERRNO_FIGHT_SKILL_MANY_OBJECT = 407;
        public const int KERRNO_FIGHT_OBJECT_DELETE = 408;
        public const int KERRNO_FIGHT_SKILL_UNVALID = 409;
        public const int KERRNO_FIGHT_SKILL_COUNT = 410;
        public const int KERRNO_FIGHT_SKILL_INACTIVE = 411;
        // 5xx buff
        public const int KERRNO_BUFF_CONFIG = 500;
        public const int KERRNO_BUFF_NOT_EXIST = 501;
        // 6xx chat
        public const int KERRNO_CHAT_BAN = 600;
        public const int KERRNO_CHAT_CHANNEL_CLOSED = 601;
        public const int KERRNO_CHAT_IMG_LARGE = 602;
        public const int KERRNO_CHAT_MSG_NOT_FOUND = 603;
        public const int KERRNO_CHAT_CD = 604;
        public const int KERRNO_CHAT_NOT_OP = 605;
        public const int KERRNO_CHAT_LEAVE = 606;
        // 7xx rank
        public const int KERRNO_RANK_CONFIG = 700;
        // 8** party
        public const int KERRNO_PARTY_CONFIG = 800;
        public const int KERRNO_PARTY_CONDS = 801;
        public const int KERRNO_PARTY_NOT_EXIST = 802;
        public const int KERRNO_PARTY_ITEM_NOT_EXIST = 803;
        public const int KERRNO_PARTY_RECV_CONDS = 804;
        // 9xx shop
        public const int KERRNO_SHOP_CONFIG = 900;
        public const int KERRNO_SHOP_GOODS_NOT_EXIST = 901;
        // 10xx item
        public const int KERRNO_LACK_GOLD = 1000;
        public const int KERRNO_LACK_BGOLD = 1001;
        public const int KERRNO_LACK_SILVER = 1002;
        public const int KERRNO_LACK_BSILVER = 1003;
        public const int KERRNO_LACK_MIN_LV = 1004;
        public const int KERRNO_LACK_MAX_LV = 1005;
        public const int KERRNO_LACK_MISSION = 1006;
        public const int KERRNO_LACK_EGG = 1007;
        public const int KERRNO_LACK_TIME = 1008;
        public const int KERRNO_LACK_PAY = 1009;
        public const int KERRNO_LACK_VIP_LV = 1010;
        public const int KERRNO_ITEM_CONFIG = 1011;       
        public const int KERRNO_ITEM_NOEXIST = 1012;        
        public const int KERRNO_ITEM_NOT_SELL = 1013;
        public const int KERRNO_ITEM_NOT_USE = 1014;
        /// <summary>
        /// Named with KERROR_ rather than KERRNO_, but 1015 still falls in the 10xx block between
        /// 1014 and 1016.
        /// </summary>
        public const int KERROR_ITEM_PACKET_CONFIG = 1015;
        public const int KERRNO_LACK_GUILDC = 1016;
        public const int KERRNO_LACK_ITEM = 1017;
        public const int KERRNO_LACK_OPTION_COIN = 1018;
        public const int KERRNO_LACK_BADGEC = 1019;

        //11xx mission
        public const int KERRNO_MISSION_CONFIG = 1100;
        public const int KERRNO_MISSION_GROUP_CONFIG = 1101;
        public const int KERRNO_MISSION_ILLEGAL_STATE = 1102;
        public const int KERRNO_MISSION_EXIST = 1103;
        /// <summary>
        /// The LIVENESS codes 1104–1106 continue the mission block's numbering instead of opening a
        /// block of their own.
        /// </summary>
        public const int KERRNO_LIVENESS_CONFIG = 1104;
        public const int KERRNO_LIVENESS_GETED = 1105;
        public const int KERRNO_LIVENESS_LACK = 1106;

        // 12xx honor
        public const int KERRNO_HONOR_CONFIG = 1200;
        public const int KERRNO_HONOR_MEDAL_CONFIG = 1201;
        public const int KERRNO_HONOR_MEDAL_GROUP_CONFIG = 1202;

        // 13xx mail
        public const int KERRNO_MAIL_NOT_EXIST = 1300;
        public const int KERRNO_MAIL_ATTACHMENT_COUNT = 1301;
        public const int KERRNO_MAIL_ATTACHMENT_INDEX = 1302;
        public const int KERRNO_MAIL_ITEM_DUPLICATE = 1303;

        /// <summary>
        /// 1304 sits after a blank line but continues 1300–1303 with no gap.
        /// </summary>
        public const int KERRNO_MAIL_FETCHED = 1304;

        // 14xx social
        public const int KERRNO_SOCIAL_GROUP_BAN = 1400;
        public const int KERRNO_SOCIAL_GROUP_ID_EXIST = 1401;
        public const int KERRNO_SOCIAL_LIMIT = 1402;
        public const int KERRNO_SOCIAL_NOTE_LIMIT = 1403;
        public const int KERRNO_SOCIAL_BKL_LIMIT = 1404;

        // 15xx carrer
        public const int KERRNO_CARRER_CONFIG   = 1500;
        public const int KERRNO_CARRER_NO_FOUND = 1501;
        public const int KERRNO_CARRER_LV_CONFIG= 1502;
        public const int KERRNO_CARRER_LOCK     = 1503;
        public const int KERRNO_CARRER_EXTEND   = 1504;


        // 16xx team
        public const int KERRNO_TEAM_NONE = 1600;
        public const int KERRNO_TEAM_EXIST = 1601;
        public const int KERRNO_TEAM_NOT_LEADER = 1602;
        public const int KERRNO_TEAM_FULL = 1603;
        public const int KERRNO_TEAM_EXIST_TARGET = 1604;
        public const int KERRNO_TEAM_REFUSE = 1605;
        public const int KERRNO_TEAM_MATCHING = 1606;
        public const int KERRNO_TEAM_KICK_SELF = 1607;
        public const int KERRNO_TEAM_INVITE_SELF = 1608;
        public const int KERRNO_TEAM_BLACKED = 1609;
        public const int KERRNO_TEAM_CNT = 1610;
        public const int KERRNO_TEAM_PROBID = 1611;
        public const int KERRNO_TEAM_MB_NOT_EXIST = 1612;
        public const int KERRNO_TEAM_ENTER_VMAP = 1613;
        public const int KERRNO_TEAM_STAGE_RANGE = 1614;

        // 17xx match
        public const int KERRNO_MATCH_INSIDE = 1700;
        public const int KERRNO_MATCH_COUNT = 1701;

        // 18xx skin
        public const int KERRNO_SKIN_CONFIG = 1800;
        public const int KERRNO_SKIN_NOT_FOUND = 1801;
        public const int KERRNO_SKIN_PERMANENT = 1802;
        public const int KERRNO_SKIN_NOT_BUY = 1803;

        // 19xx feature
        public const int KERRNO_FEATURE_CONFIG = 1900;
        public const int KERRNO_FEATURE_NOT_FOUND = 1901;
        public const int KERRNO_FEATURE_PERMANENT = 1902;

        // 20xx pay
        public const int KERRNO_ROLE_PAY_NOT_EXIST = 2000;

        // 21xx race
        public const int KERRNO_RACE_ILLEGAL_STATE  = 2100;
        public const int KERRNO_RACE_DISABLE        = 2101;

        // 22xx guild
        public const int KERRNO_GUILD_NOT_EXIST = 2200;
        public const int KERRNO_GUILD_NONE = 2201;
        public const int KERRNO_GUILD_ALREADY_EXIST = 2202;
        public const int KEERNO_GUILD_NAME_DUPLICATE = 2203;
        public const int KERRNO_GUILD_REQ_DUPLICATE = 2204;
        public const int KERRNO_GUILD_ROLE_FULL = 2205;
        public const int KERRNO_GUILD_ALREADY_JOIN = 2206;
        public const int KERRNO_GUILD_REQ_BY_IN = 2207;
        public const int KERRNO_GUILD_CREATE_BY_IN = 2208;
        public const int KERRNO_GUILD_REQ_MAX_CNT = 2209;
        public const int KERRNO_GUILD_OP_BY_LEAVE_INTVL = 2210;
        public const int KERRNO_GUILD_DEL_IS_LEADER = 2211;
        public const int KERRNO_GUILD_AUTHORITY = 2212;
        public const int KERRNO_GUILD_ICON_CONFIG_NONE = 2213;
        public const int KERRNO_GUILD_ICON_NONE = 2214;
        public const int KERRNO_GUILD_LV_CONFIG = 2215;
        public const int KERRNO_GUILD_SECRET_ROLLED = 2216;
        public const int KERRNO_GUILD_SECRET_LN0 = 2217;
        public const int KERRNO_GUILD_SECRET_TOL_LN0 = 2218;
        public const int KERRNO_GUILD_VICE_LEADER_CNT = 2219;
        /// <summary>
        /// The KGUILD_ prefix differs from its neighbours, but 2220 sits between 2219 and 2221 in
        /// the guild block.
        /// </summary>
        public const int KGUILD_BONUS_DRAWED = 2220;
        public const int KERRNO_GUILD_GOODS_NOT_EXIST = 2221;
        public const int KERRNO_GUILD_GOODS_BUYED    = 2222;
        // 23xx box
        public const int KERRNO_BOX_NOT_FOUND = 2300;
        public const int KERRNO_BOX_CONFIG = 2301;
        public const int KERRNO_BOX_GROUP_CONFIG = 2302;
        public const int KERRNO_BOX_NOT_OPEN = 2303;
        public const int KERRNO_BOX_NOT_UNLOCK = 2304;
        public const int KERRNO_BOX_BE_QUEUE = 2305;
        public const int KERRNO_BOX_FULL = 2306;
        // 24xx soul line
        public const int KERRNO_SLINE_CONFIG = 2400;
        public const int KERRNO_SLINE_LOTTERY_CONFIG = 2401;
        public const int KERRNO_SLINE_NOT_FOUND = 2402;
        public const int KERRNO_SLINE_INTENSIFY_FULL = 2403;
        public const int KERRNO_SLINE_SLOT_INVALID = 2404;
        public const int KERRNO_SLINE_INTENSIFY_LOW = 2405;
        public const int KERRNO_SLINE_INVALID_BADGE = 2406;
        public const int KERRNO_SLINE_SET_NOT_FOUND = 2407;
        public const int KERRNO_SLINE_SET_CONFIG = 2408;
        public const int KERRNO_SLINE_SET_UNLOCK = 2409;
        public const int KERRNO_SLINE_SET_USED = 2410;
    }
}
