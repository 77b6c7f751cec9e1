/*
 * Turns the error numbers in the server's replies into texts for the player. No config table or
 * language file carries these texts, so they are kept here, one per k_errno constant, worded from
 * the constant's name. GetError gives the text of a code; for a code with no text it shows the
 * server's own strings (strerrno) if it sent any, else the number. ErrorTips shows the text as a
 * tip and tells the caller whether the reply was an error at all (errno 0 is success);
 * ErrorAlert does the same with the alert dialog, whose close handler the caller gives.
 */
using System.Collections.Generic;
using Game;

/// <summary>
/// Keeps no state beyond the text table, so its methods can be called from any reply handler
/// without setup. A maintainer adding a code only needs a new entry in the table; GetError,
/// ErrorTips and ErrorAlert all pick it up.
/// </summary>
public class Errors
{
    /// <summary>
    /// Keyed by int because GetError casts the server's uint errno to int before the lookup. Each
    /// key must appear once: a collection initializer calls Add, which throws on a repeated key.
    /// That throw would happen in the static initializer, leaving the whole Errors type unusable.
    /// Distinct codes may share a text, as the two "商品不存在" entries do. A code listed here always
    /// shows this text, even when the server also sent strerrno.
    /// </summary>
    private static Dictionary<int, string> mTexts = new Dictionary<int, string>
    {
        { k_errno.KERRNO_CLIENT_CLOSED, "客户端已断开连接" },
        { k_errno.KERRNO_NETWORK_TIMEOUT, "网络超时" },
        { k_errno.KERRNO_NETWORK_NOKNOWN, "未知网络错误" },
        { k_errno.KERRNO_SPEED_CHEAT, "检测到加速作弊" },
        { k_errno.KERRNO_REMOTE_LOGINING, "账号已在其他地方登录" },
        { k_errno.KERRNO_SERVICING, "服务器维护中" },
        { k_errno.KERRNO_AUTH, "登录验证失败" },
        { k_errno.KERRNO_NETWORK_BREAK, "网络连接已断开" },
        { k_errno.KERRNO_FORBID, "账号已被禁止登录" },
        { k_errno.KERRNO_KICK, "你已被踢下线" },
        { k_errno.KERRNO_REMOVE_ROLE, "角色已被删除" },
        { k_errno.KERRNO_REPLACE_ROLE, "角色已在其他设备登录" },
        { k_errno.KERRNO_VERSION, "客户端版本不匹配，请更新游戏" },

        { k_errno.KERRNO_CONFIG, "配置错误" },
        { k_errno.KERRNO_SYSTEM, "系统错误" },
        { k_errno.KERRNO_TIMEOUT, "请求超时" },
        { k_errno.KERRNO_SENSITIVE, "内容中含有敏感字" },
        { k_errno.KERRNO_EMPTY, "内容不能为空" },
        { k_errno.KERRNO_LONG, "内容过长" },
        { k_errno.KERRNO_PARAM, "参数错误" },
        { k_errno.KERRNO_OFFLINE, "对方不在线" },

        { k_errno.KERRNO_SYSTEM_SEQENCE, "消息序号错误" },
        { k_errno.KERRNO_SYSTEM_CHECKSUM, "消息校验失败" },
        { k_errno.KERRNO_SYSTEM_MM_UNDEFINED, "未定义的协议" },
        { k_errno.KERRNO_SYSTEM_MM_DISABLED, "该功能暂未开放" },
        { k_errno.KERRNO_SYSTEM_FORMAT, "消息格式错误" },
        { k_errno.KERRNO_SYSTEM_LOGINED, "角色已经登录" },
        { k_errno.KEERNO_SYSTEM_ROLENAME_DUPLICATE, "角色名已存在" },
        { k_errno.KERRNO_SYSTEM_ROLE_NOT_EXIST, "角色不存在" },
        { k_errno.KERRNO_SYSTEM_OTHER_ROLE, "不是本账号的角色" },
        { k_errno.KERRNO_SYSTEM_REMOVE, "角色已删除" },
        { k_errno.KERRNO_SYSTEM_ROLE_CNT, "角色数量已达上限" },
        { k_errno.KERRNO_SYSTEM_ALLOCATE_ROLE_ID, "分配角色ID失败" },
        { k_errno.KERRNO_SYSTEM_OP_SELF, "不能对自己进行此操作" },

        { k_errno.KERRNO_ROLE_STAGE_CONFIG, "段位配置错误" },
        { k_errno.KERRNO_ROLE_SEX, "性别错误" },
        { k_errno.KERRNO_ROLE_LV_CONFIG, "等级配置错误" },
        { k_errno.KERRNO_ROLE_CDKEY_NOTEXIST, "激活码不存在" },
        { k_errno.KERRNO_ROLE_CDKEY_USED, "激活码已被使用" },
        { k_errno.KERRNO_ROLE_CDKEY_SPECIAL_PLATFORM, "激活码不适用于当前平台" },
        { k_errno.KERRNO_ROLE_CDKEY_SPECIAL_CHANNEL, "激活码不适用于当前渠道" },
        { k_errno.KERRNO_ROLE_CDKEY_ONCE_BATCH, "同一批次的激活码只能使用一次" },
        { k_errno.KERRNO_ROLE_CDKEY_AHEAD_TIME, "激活码还未到使用时间" },
        { k_errno.KERRNO_ROLE_CDKEY_TIMEOUT, "激活码已过期" },
        { k_errno.KERRNO_ROLE_CDKEY_UNEXCEPT, "激活码使用异常" },

        { k_errno.KERRNO_VMAP_CONFIG, "地图配置错误" },
        { k_errno.KERRNO_VMAP_OUTSIDE, "不在地图中" },
        { k_errno.KERRNO_VMAP_STATIC_CONFIG, "地图物件配置错误" },
        { k_errno.KERRNO_VMAP_MONSTER_CONFIG, "怪物配置错误" },
        { k_errno.KERRNO_VMAP_POSITION, "位置错误" },
        { k_errno.KERRNO_VMAP_REST, "休息中" },
        { k_errno.KERRNO_VMAP_FAR, "距离太远" },
        { k_errno.KERRNO_VMAP_INTENSIFY_SUCC_TIPS, "强化成功" },
        { k_errno.KERRNO_VMAP_INTENSIFY_FAIL_TIPS, "强化失败" },
        { k_errno.KERRNO_VMAP_INTENSIFY_LESS, "强化材料不足" },
        { k_errno.KERRNO_VMAP_INTENSIFY_MAXLV, "已强化到最高等级" },
        { k_errno.KERRNO_VMAP_CANNOT_MOVE, "当前无法移动" },
        { k_errno.KERRNO_VMAP_TOWER_CONFIG, "防御塔配置错误" },
        { k_errno.KERRNO_VMAP_NOT_JOIN, "未进入地图" },
        { k_errno.KERRNO_VMAP_NOT_SELF, "不是自己的对象" },
        { k_errno.KERRNO_VMAP_SHUTDOWN, "地图已关闭" },
        { k_errno.KERRNO_VMAP_INSIDE, "已在地图中" },
        { k_errno.KERRNO_VMAP_TRAP_CONFIG, "陷阱配置错误" },
        { k_errno.KVMAP_BALL_ALLIANCE_HAS, "己方已经持有球" },
        { k_errno.KVMAP_BALL_ALLIANCE_CDING, "球冷却中" },
        { k_errno.KVMAP_BALL_ALLIANCE_OPPO_HAS, "对方已经持有球" },

        { k_errno.KERRNO_FIGHT_SKILL_CONFIG, "技能配置错误" },
        { k_errno.KERRNO_FIGHT_SKILL_CD, "技能冷却中" },
        { k_errno.KERRNO_FIGHT_SKILL_NOT_CAST, "当前无法释放技能" },
        { k_errno.KERRNO_FIGHT_SKILL_AP_LESS, "能量不足" },
        { k_errno.KERRNO_FIGHT_SKILL_CAST, "技能释放异常" },
        { k_errno.KERRNO_FIGHT_OBJECT_TYPE, "目标类型错误" },
        { k_errno.KERRNO_FIGHT_FAR, "目标距离太远" },
        { k_errno.KERRNO_FIGHT_SKILL_MANY_OBJECT, "技能目标过多" },
        { k_errno.KERRNO_FIGHT_OBJECT_DELETE, "目标已消失" },
        { k_errno.KERRNO_FIGHT_SKILL_UNVALID, "技能无效" },
        { k_errno.KERRNO_FIGHT_SKILL_COUNT, "技能次数已用完" },
        { k_errno.KERRNO_FIGHT_SKILL_INACTIVE, "技能未激活" },

        { k_errno.KERRNO_BUFF_CONFIG, "Buff配置错误" },
        { k_errno.KERRNO_BUFF_NOT_EXIST, "Buff不存在" },

        { k_errno.KERRNO_CHAT_BAN, "你已被禁言" },
        { k_errno.KERRNO_CHAT_CHANNEL_CLOSED, "该频道已关闭" },
        { k_errno.KERRNO_CHAT_IMG_LARGE, "图片太大" },
        { k_errno.KERRNO_CHAT_MSG_NOT_FOUND, "消息不存在" },
        { k_errno.KERRNO_CHAT_CD, "发言太快，请稍后再试" },
        { k_errno.KERRNO_CHAT_NOT_OP, "没有操作权限" },
        { k_errno.KERRNO_CHAT_LEAVE, "已离开聊天" },

        { k_errno.KERRNO_RANK_CONFIG, "排行榜配置错误" },

        { k_errno.KERRNO_PARTY_CONFIG, "活动配置错误" },
        { k_errno.KERRNO_PARTY_CONDS, "不满足活动条件" },
        { k_errno.KERRNO_PARTY_NOT_EXIST, "活动不存在" },
        { k_errno.KERRNO_PARTY_ITEM_NOT_EXIST, "活动奖励不存在" },
        { k_errno.KERRNO_PARTY_RECV_CONDS, "不满足领取条件" },

        { k_errno.KERRNO_SHOP_CONFIG, "商店配置错误" },
        { k_errno.KERRNO_SHOP_GOODS_NOT_EXIST, "商品不存在" },

        { k_errno.KERRNO_LACK_GOLD, "钻石不足" },
        { k_errno.KERRNO_LACK_BGOLD, "绑定钻石不足" },
        { k_errno.KERRNO_LACK_SILVER, "金币不足" },
        { k_errno.KERRNO_LACK_BSILVER, "绑定金币不足" },
        { k_errno.KERRNO_LACK_MIN_LV, "等级不足" },
        { k_errno.KERRNO_LACK_MAX_LV, "等级超过上限" },
        { k_errno.KERRNO_LACK_MISSION, "未完成前置任务" },
        { k_errno.KERRNO_LACK_EGG, "数码蛋不足" },
        { k_errno.KERRNO_LACK_TIME, "不在有效时间内" },
        { k_errno.KERRNO_LACK_PAY, "充值金额不足" },
        { k_errno.KERRNO_LACK_VIP_LV, "VIP等级不足" },
        { k_errno.KERRNO_ITEM_CONFIG, "道具配置错误" },
        { k_errno.KERRNO_ITEM_NOEXIST, "道具不存在" },
        { k_errno.KERRNO_ITEM_NOT_SELL, "该道具不能出售" },
        { k_errno.KERRNO_ITEM_NOT_USE, "该道具不能使用" },
        { k_errno.KERROR_ITEM_PACKET_CONFIG, "礼包配置错误" },
        { k_errno.KERRNO_LACK_GUILDC, "公会贡献不足" },
        { k_errno.KERRNO_LACK_ITEM, "道具不足" },
        { k_errno.KERRNO_LACK_OPTION_COIN, "货币不足" },
        { k_errno.KERRNO_LACK_BADGEC, "徽章碎片不足" },

        { k_errno.KERRNO_MISSION_CONFIG, "任务配置错误" },
        { k_errno.KERRNO_MISSION_GROUP_CONFIG, "任务组配置错误" },
        { k_errno.KERRNO_MISSION_ILLEGAL_STATE, "任务状态错误" },
        { k_errno.KERRNO_MISSION_EXIST, "任务已存在" },
        { k_errno.KERRNO_LIVENESS_CONFIG, "活跃度配置错误" },
        { k_errno.KERRNO_LIVENESS_GETED, "活跃度奖励已领取" },
        { k_errno.KERRNO_LIVENESS_LACK, "活跃度不足" },

        { k_errno.KERRNO_HONOR_CONFIG, "成就配置错误" },
        { k_errno.KERRNO_HONOR_MEDAL_CONFIG, "勋章配置错误" },
        { k_errno.KERRNO_HONOR_MEDAL_GROUP_CONFIG, "勋章组配置错误" },

        { k_errno.KERRNO_MAIL_NOT_EXIST, "邮件不存在" },
        { k_errno.KERRNO_MAIL_ATTACHMENT_COUNT, "附件数量错误" },
        { k_errno.KERRNO_MAIL_ATTACHMENT_INDEX, "附件不存在" },
        { k_errno.KERRNO_MAIL_ITEM_DUPLICATE, "附件道具重复" },
        { k_errno.KERRNO_MAIL_FETCHED, "附件已领取" },

        { k_errno.KERRNO_SOCIAL_GROUP_BAN, "不能添加到该分组" },
        { k_errno.KERRNO_SOCIAL_GROUP_ID_EXIST, "对方已在列表中" },
        { k_errno.KERRNO_SOCIAL_LIMIT, "关注人数已达上限" },
        { k_errno.KERRNO_SOCIAL_NOTE_LIMIT, "备注数量已达上限" },
        { k_errno.KERRNO_SOCIAL_BKL_LIMIT, "黑名单人数已达上限" },

        { k_errno.KERRNO_CARRER_CONFIG, "职业配置错误" },
        { k_errno.KERRNO_CARRER_NO_FOUND, "职业不存在" },
        { k_errno.KERRNO_CARRER_LV_CONFIG, "职业等级配置错误" },
        { k_errno.KERRNO_CARRER_LOCK, "职业未解锁" },
        { k_errno.KERRNO_CARRER_EXTEND, "已拥有该职业" },

        { k_errno.KERRNO_TEAM_NONE, "你还没有队伍" },
        { k_errno.KERRNO_TEAM_EXIST, "你已经有队伍了" },
        { k_errno.KERRNO_TEAM_NOT_LEADER, "你不是队长" },
        { k_errno.KERRNO_TEAM_FULL, "队伍已满" },
        { k_errno.KERRNO_TEAM_EXIST_TARGET, "对方已有队伍" },
        { k_errno.KERRNO_TEAM_REFUSE, "对方拒绝了邀请" },
        { k_errno.KERRNO_TEAM_MATCHING, "队伍正在匹配中" },
        { k_errno.KERRNO_TEAM_KICK_SELF, "不能踢出自己" },
        { k_errno.KERRNO_TEAM_INVITE_SELF, "不能邀请自己" },
        { k_errno.KERRNO_TEAM_BLACKED, "你已被对方拉黑" },
        { k_errno.KERRNO_TEAM_CNT, "队伍人数不符" },
        { k_errno.KERRNO_TEAM_PROBID, "当前不能组队" },
        { k_errno.KERRNO_TEAM_MB_NOT_EXIST, "队员不存在" },
        { k_errno.KERRNO_TEAM_ENTER_VMAP, "队伍已进入地图" },
        { k_errno.KERRNO_TEAM_STAGE_RANGE, "段位差距过大" },

        { k_errno.KERRNO_MATCH_INSIDE, "正在匹配中" },
        { k_errno.KERRNO_MATCH_COUNT, "匹配人数不符" },

        { k_errno.KERRNO_SKIN_CONFIG, "皮肤配置错误" },
        { k_errno.KERRNO_SKIN_NOT_FOUND, "皮肤不存在" },
        { k_errno.KERRNO_SKIN_PERMANENT, "已永久拥有该皮肤" },
        { k_errno.KERRNO_SKIN_NOT_BUY, "该皮肤不能购买" },

        { k_errno.KERRNO_FEATURE_CONFIG, "装扮配置错误" },
        { k_errno.KERRNO_FEATURE_NOT_FOUND, "装扮不存在" },
        { k_errno.KERRNO_FEATURE_PERMANENT, "已永久拥有该装扮" },

        { k_errno.KERRNO_ROLE_PAY_NOT_EXIST, "充值项不存在" },

        { k_errno.KERRNO_RACE_ILLEGAL_STATE, "赛事状态错误" },
        { k_errno.KERRNO_RACE_DISABLE, "赛事未开放" },

        { k_errno.KERRNO_GUILD_NOT_EXIST, "公会不存在" },
        { k_errno.KERRNO_GUILD_NONE, "你还没有加入公会" },
        { k_errno.KERRNO_GUILD_ALREADY_EXIST, "公会已存在" },
        { k_errno.KEERNO_GUILD_NAME_DUPLICATE, "公会名称已存在" },
        { k_errno.KERRNO_GUILD_REQ_DUPLICATE, "已经申请过该公会" },
        { k_errno.KERRNO_GUILD_ROLE_FULL, "公会人数已满" },
        { k_errno.KERRNO_GUILD_ALREADY_JOIN, "已经加入公会" },
        { k_errno.KERRNO_GUILD_REQ_BY_IN, "已在公会中，不能申请" },
        { k_errno.KERRNO_GUILD_CREATE_BY_IN, "已在公会中，不能创建公会" },
        { k_errno.KERRNO_GUILD_REQ_MAX_CNT, "申请数量已达上限" },
        { k_errno.KERRNO_GUILD_OP_BY_LEAVE_INTVL, "退出公会后需等待一段时间才能操作" },
        { k_errno.KERRNO_GUILD_DEL_IS_LEADER, "会长不能退出公会" },
        { k_errno.KERRNO_GUILD_AUTHORITY, "权限不足" },
        { k_errno.KERRNO_GUILD_ICON_CONFIG_NONE, "会徽配置不存在" },
        { k_errno.KERRNO_GUILD_ICON_NONE, "会徽不存在" },
        { k_errno.KERRNO_GUILD_LV_CONFIG, "公会等级配置错误" },
        { k_errno.KERRNO_GUILD_SECRET_ROLLED, "已经抽取过了" },
        { k_errno.KERRNO_GUILD_SECRET_LN0, "抽取次数已用完" },
        { k_errno.KERRNO_GUILD_SECRET_TOL_LN0, "公会抽取次数已用完" },
        { k_errno.KERRNO_GUILD_VICE_LEADER_CNT, "副会长人数已达上限" },
        { k_errno.KGUILD_BONUS_DRAWED, "奖励已领取" },
        { k_errno.KERRNO_GUILD_GOODS_NOT_EXIST, "商品不存在" },
        { k_errno.KERRNO_GUILD_GOODS_BUYED, "商品已购买" },

        { k_errno.KERRNO_BOX_NOT_FOUND, "宝箱不存在" },
        { k_errno.KERRNO_BOX_CONFIG, "宝箱配置错误" },
        { k_errno.KERRNO_BOX_GROUP_CONFIG, "宝箱组配置错误" },
        { k_errno.KERRNO_BOX_NOT_OPEN, "宝箱还不能打开" },
        { k_errno.KERRNO_BOX_NOT_UNLOCK, "宝箱未解锁" },
        { k_errno.KERRNO_BOX_BE_QUEUE, "已有宝箱正在解锁" },
        { k_errno.KERRNO_BOX_FULL, "宝箱栏已满" },

        { k_errno.KERRNO_SLINE_CONFIG, "魂线配置错误" },
        { k_errno.KERRNO_SLINE_LOTTERY_CONFIG, "抽取配置错误" },
        { k_errno.KERRNO_SLINE_NOT_FOUND, "魂线不存在" },
        { k_errno.KERRNO_SLINE_INTENSIFY_FULL, "已强化到最高等级" },
        { k_errno.KERRNO_SLINE_SLOT_INVALID, "槽位无效" },
        { k_errno.KERRNO_SLINE_INTENSIFY_LOW, "强化等级不足" },
        { k_errno.KERRNO_SLINE_INVALID_BADGE, "徽章无效" },
        { k_errno.KERRNO_SLINE_SET_NOT_FOUND, "方案不存在" },
        { k_errno.KERRNO_SLINE_SET_CONFIG, "方案配置错误" },
        { k_errno.KERRNO_SLINE_SET_UNLOCK, "方案未解锁" },
        { k_errno.KERRNO_SLINE_SET_USED, "方案正在使用中" },
    };

    /// <summary>
    /// Builds the text of a code but shows nothing itself, so a caller can place it in its own UI.
    /// It tries three sources in turn and returns the first that gives a text: the table, then the
    /// server's strings, then the bare number.
    /// </summary>
    public static string GetError(uint errno, List<string> strerrno)
    {
        string text;
        // In C#'s default unchecked context the cast keeps the bits, so a value above int.MaxValue
        // becomes negative. For example, 4294967295 becomes -1. It then misses the table unless a
        // key happens to match.
        if (mTexts.TryGetValue((int)errno, out text))
        {
            return text;
        }
        // A null list and an empty list are treated alike and fall through to the number. Only the
        // list's presence is checked, so a list holding only empty strings still returns here,
        // with an empty or blank text.
        if (strerrno != null && strerrno.Count > 0)
        {
            // The server's pieces are joined with single spaces, so ["a", "b"] gives "a b" and a
            // single piece is returned unchanged.
            return string.Join(" ", strerrno.ToArray());
        }
        // The number is appended in decimal to a fixed label, so errno 12345 gives "未知错误：12345".
        // This branch is the one that makes unlisted codes still visible to the player.
        return "未知错误：" + errno;
    }

    /// <summary>
    /// Returns true when errno is an error, after showing its text as a tip; false for 0.
    /// </summary>
    public static bool ErrorTips(uint errno, List<string> strerrno)
    {
        // The success check comes before any lookup or UI. A success reply therefore never builds
        // a text or touches the tip manager.
        if (errno == k_errno.KERRNO_NORMAL)
        {
            return false;
        }
        // GetError runs first and its text is handed to the shared TipsManager instance. That tip
        // carries no callback, so the caller learns of the error only through the returned true.
        SingletonMonoBehaviour<TipsManager>.Instance.Tip(GetError(errno, strerrno));
        // True is returned only after the tip call has been made, so a handler that stops on true
        // has already shown the player why.
        return true;
    }

    /// <summary>
    /// Like ErrorTips, but the text goes to the alert dialog with one OK button.
    /// </summary>
    public static bool ErrorAlert(uint errno, List<string> strerrno, UIAlert.CloseHandler closeHandler)
    {
        // The same success check as in ErrorTips. The close handler is dropped unused in this
        // case, since no dialog opens.
        if (errno == k_errno.KERRNO_NORMAL)
        {
            return false;
        }
        // The title is a fixed "错误提示" and the buttons are UIAlert.OK. The caller's closeHandler is
        // passed through untouched, so whatever should follow the player's dismissal belongs in
        // that handler. Code placed after this call runs at once, while the dialog is still open.
        GameUI.Alert(GetError(errno, strerrno), "错误提示", UIAlert.OK, closeHandler);
        // Returning true tells the caller the dialog was opened. Work that must wait for the
        // player's dismissal belongs in closeHandler.
        return true;
    }
}
