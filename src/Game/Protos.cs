/*
 * Defines the game's shared numeric codes, grouped into one class per feature area: attributes,
 * boxes, buffs, chat, counters, currencies, change operations, privileges, combat, guild, items,
 * listeners, mail, missions and third-party events. The classes hold only const fields and no
 * behaviour, and four of them (k_carrer, k_honor, k_match, k_pay) declare nothing. Other code
 * compares fields from server messages and configs against these values; for example,
 * UISysBuffItem checks a buff config's type against k_buff.KBUFF_BOUND. A value is unique only
 * within its own group, so two groups in one class can share a number, and the field being read
 * decides which group applies.
 */
namespace Game
{
    //属性类型
    public class k_attr
    {
        /*! 列举属性*/
        public const int KATTR_HP = 1;            //!< 生命
        /// <summary>
        /// Ordinary attribute ids run without gaps from 1 (HP) to 18, so a loop over 1..18 visits
        /// each of them once.
        /// </summary>
        public const int KATTR_AP = 2;           //!< 能量
        public const int KATTR_MOVE = 3;           //!< 移动速度
        public const int KATTR_ACK = 4;           //!< 攻击力
        public const int KATTR_DEF = 5;           //!< 防御力
        public const int KATTR_AVOID = 6;         //!< 闪避
        public const int KATTR_SUB_DEF = 7;         //!< 剔除防御
        public const int KATTR_SUB_AVOID = 8;         //!< 穿透
        public const int KATTR_CRIT = 9;          //!< 暴击
        public const int KATTR_CRIT_VAL = 10;         //!< 暴击值
        public const int KATTR_TENACITY = 11;         //!< 韧性
        public const int KATTR_TENACITY_VAL = 12;          //!< 韧性值
        public const int KATTR_ROTATE = 13;         //!< 旋转
        public const int KATTR_CURE = 14;          //!< 治疗
        public const int KATTR_ACK_FREQ = 15;          //!< 攻击频率
        public const int KATTR_ACK_GROW = 16;         //!< 攻击力成长
        public const int KATTR_DEF_GROW = 17;         //!< 防御力成长
        public const int KATTR_SUB_HURT = 18;         //!< 伤害抵挡

        /*! 自然特殊属性*/
        public const int KATTR_HPS = 50;           //!< 生命（万分比）
        /// <summary>
        /// Special attributes begin at 50, which leaves a gap after the ordinary block.
        /// KATTR_SPEC_MIN below equals KATTR_HPS, so the special block starts at 50.
        /// </summary>
        public const int KATTR_APS = 51;           //!< 能量（万分比）
        public const int KATTR_IMMUNO = 52;       //!< 免疫
        public const int KATTR_STUN = 53;       //!< 眩晕
        public const int KATTR_SILENT = 54;            //!< 沉默
        public const int KATTR_SKIN_ANIMAL = 55;       	//!< 外观皮肤 广播
        public const int KATTR_BIND = 56;       	//!< 绑定：不能移动
        public const int KATTR_TAUNT = 57;             //!< 嘲讽：只能攻击锁定对象
        public const int KATTR_SKILL = 58;     //!< 技能（不配编辑器了）
        public const int KATTR_DRUG = 59;     //!< 自定义免疫
        public const int KATTR_XP = 60;     //!< 战斗经验

        //非广播属性
        public const int KATTR_HP_ACK_STRIKE = 61;     //!< 减生命源:普通攻击
        /// <summary>
        /// The non-broadcast ids 61 to 67 continue straight on from KATTR_XP (60), so the special
        /// block has no gaps from 50 to 67.
        /// </summary>
        public const int KATTR_HP_ACK_SKILL = 62;     //!< 减生命源:技能攻击
        public const int KATTR_AP_ACK = 63;     //!< 减能量源
        public const int KATTR_AP_ACKED = 64;     //!< 杀怪回蓝
        public const int KATTR_APS_MERGE = 65;     //!< 能态背水一战
        //!< 弹射
        public const int KATTR_BOUNCE = 66;     //!< 免疫弹射
        public const int KATTR_SHIELD = 67;     //!< 免疫护盾

        /*! 自然特殊属性范围*/

        /*! 自然特殊属性范围*/
        public const int KATTR_SPEC_MIN = KATTR_HPS;

        //属性大类
        public const int KATTR_POSITIVE = 0;
        /// <summary>
        /// The category codes (0 and 1) and the operation codes below (also 0 and 1) are different
        /// kinds of value from attribute ids. They must be read from their own field and never
        /// compared against the attribute ids above.
        /// </summary>
        public const int KATTR_NEGATIVE = 1;

        //属性操作
        public const int KATTR_VALUE = 0;     //!< 数值
        /// <summary>
        /// The operation code says how to read an attribute amount: KATTR_VALUE applies it as a
        /// plain number and KATTR_PERCENT as a percentage.
        /// </summary>
        public const int KATTR_PERCENT = 1;     //!< 百分比
    };

    /// <summary>
    /// Box states run 0 to 3 in the order unlock, lock, ready, opened. The index codes below are a
    /// separate set that steps by 10 (10, 20, 30), so no index equals any state.
    /// </summary>
    public class k_box
    {
        public const int KBOX_STATE_UNLOCK = 0;
        public const int KBOX_STATE_LOCK = 1;
        public const int KBOX_STATE_READY = 2;
        public const int KBOX_STATE_OPENED = 3;

        public const int KBOX_INDEX_FREE = 10;
        public const int KBOX_INDEX_FIGHT = 20;
        public const int KBOX_INDEX_GUILD = 30;
    };

    //buff枚举类
    public class k_buff
    {
        /// <summary>
        /// Buff duration kinds 0 to 4. UISysBuffItem treats KBUFF_BOUND (4) differently from the
        /// rest: for that kind the buff's val is shown as a count, and for the others it is shown
        /// as a time left.
        /// </summary>
        public const int KBUFF_REALTIME = 0;
        public const int KBUFF_OLTIME = 1;
        public const int KBUFF_TOTAL = 2;
        public const int KBUFF_PERMANENT = 3;
        public const int KBUFF_BOUND = 4;
    };

    public class k_carrer
    {
    };

    //聊天枚举类
    public class k_chat
    {
        //聊天频道
        public const int KCHAT_CHANNEL_WORLD = 1;
        /// <summary>
        /// Chat channel ids 1 to 7 are plain codes, so a message belongs to exactly one channel.
        /// </summary>
        public const int KCHAT_CHANNEL_GUILD = 2;
        public const int KCHAT_CHANNEL_TEAM = 3;
        public const int KCHAT_CHANNEL_PAIRS = 4;
        public const int KCHAT_CHANNEL_MAP = 5;
        public const int KCHAT_CHANNEL_VMAP = 6;
        public const int KCHAT_CHANNEL_ALLIANCE = 7;
        //公告类型
        public const int KCHAT_BROADCAST_SYSTEM = 0X01;
        /// <summary>
        /// Broadcast types are single bits, so they can be OR-ed together. For example, SYSTEM
        /// (0x01) | CENTER (0x08) = 0x09, and testing with (value &amp; 0x08) != 0 picks out the
        /// center flag.
        /// </summary>
        public const int KCHAT_BROADCAST_NOTICE = 0X02;
        public const int KCHAT_BROADCAST_MARQUEE = 0X04;
        public const int KCHAT_BROADCAST_CENTER = 0X08;
        //玩家公告组
        public const int KBROADCAST_GROUP_SYS = 1;        //特殊组
        /// <summary>
        /// Broadcast groups are sequential ids 1 to 5, not bit flags, so they are compared with ==
        /// and not masked.
        /// </summary>
        public const int KBROADCAST_GROUP_ADMIN = 2;        //管理员
        public const int KBROADCAST_GROUP_HONOR = 3;          //领主战
        public const int KBROADCAST_GROUP_MODULE = 4;        //模块开启
        public const int KBROADCAST_GROUP_PARTY = 5;          //联动
    };

    //计数器
    public class k_cnt
    {
        /// <summary>
        /// The only counter id defined here.
        /// </summary>
        public const int KCNT_GUILD_GOODS = 1; //公会拍卖
    };

    //货币
    public class k_coin
    {
        /*! 属性货币*/
        public const int KCOIN_GOLD = 1;            //!< 金币
        /// <summary>
        /// Concrete currencies and progress values take the numbers 1 to 21 without gaps. Abstract
        /// entries start again at 100, so the two blocks never overlap.
        /// </summary>
        public const int KCOIN_BGOLD = 2;            //!< 绑定金币
        public const int KCOIN_SILVER = 3;            //!< 点券
        public const int KCOIN_BSILVER = 4;            //!< 绑定点券
        public const int KCOIN_ITEM = 5;            //!< 物品
        public const int KCOIN_PAY = 6;            //!< 充值
        public const int KCOIN_LV = 7;            //!< 英雄等级
        public const int KCOIN_XP = 8;            //!< 英雄经验
        public const int KCOIN_STAGE_LV = 9;            //!< 战力等级
        public const int KCOIN_STAGE_XP = 10;       //!< 战力经验
        public const int KCOIN_HONOR_LV = 11;       //!< 荣耀等级
        public const int KCOIN_HONOR_XP = 12;       //!< 荣耀经验
        public const int KCOIN_CARRER_XP = 13;       //!< 职业经验
        public const int KCOIN_EGG = 14;       //!< 彩蛋
        public const int KCOIN_SKIN = 15;       //!< 皮肤
        public const int KCOIN_VIP = 16;       //!< 个人会员等级
        public const int KCOIN_FEATURE = 17;       //!< 特权
        public const int KCOIN_CARRER = 18;       //!< 职业段位
        public const int KCOIN_LIVENESS = 19;       //!< 活动度
        public const int KCOIN_GUILDC = 20;       //!< 公会贡献度
        public const int KCOIN_BADGEC = 21;       //!< 徽章值
        /*! 抽象货币*/
        public const int KCOIN_AUTOBUY = 100;       //!< 自动购买
        public const int KCOIN_TRANSFORM_FEATURE = 101;       //!< 转换特权
        public const int KCOIN_PARTY = 102;      //!< 开通活动
        public const int KCOIN_FRIST_PAY = 103;       //!< 首购金币
        public const int KCOIN_PARTYC = 104;       //!< 联动贡献度
        /// <summary>
        /// 200 lies above every abstract code listed (100 to 104).
        /// </summary>
        public const int KCOIN_ABSTRACT_MAX = 200;      //萌币
    }

    //属性变化类型
    public class k_com
    {
        /// <summary>
        /// Change operations 1 to 3 are add, update and delete. No operation uses 0.
        /// </summary>
        public const int KOP_ADD = 1;
        public const int KOP_UPD = 2;
        public const int KOP_DEL = 3;
    };

    //特权
    public class k_feature
    {
        /// <summary>
        /// Privilege ids start at 1.
        /// </summary>
        public const int KFEATURE_CHAT_POPUP = 1;            //!< 对话弹屏+100%
        public const int KFEATURE_BORDER = 2;            //!< 专属边框
        public const int KFEATURE_UI = 3;            //!< 专属主UI
    }


    //战斗枚举类
    public class k_fight
    {
        //属性
        /*! hp操作源*/
        public const int KHP_OPSRC_NONE = 0;         // 无
        /// <summary>
        /// These values record where an HP change came from. 0 means none, and 1 to 4 name the
        /// source.
        /// </summary>
        public const int KHP_OPSRC_SUCK = 1;         // 吸血
        public const int KHP_OPSRC_RECOVERY = 2;         // 回血
        public const int KHP_OPSRC_POISON = 3;         // 掉血
        public const int KHP_OPSRC_ITEM = 4;         // 道具

        //技能
        /*! 技能类型定义*/
        public const int KSKILL_TYPE_STRIKE = 0;    //!< 普通攻击
        /// <summary>
        /// Skill types 0 to 6. They reuse the same small numbers as the selection and range groups
        /// that follow, so the field being read decides which group applies.
        /// </summary>
        public const int KSKILL_TYPE_PASSIVE = 1;    //!< 被动技能
        public const int KSKILL_TYPE_CAST = 2;    //!< 主动技能
        public const int KSKILL_TYPE_BUFF = 3;    //!< buff技能
        public const int KSKILL_TYPE_VIRTUAL = 4;    //!< 虚拟技能
        public const int KSKILL_TYPE_BUFF_DRIVE = 5;    //!< buff驱动技能
        public const int KSKILL_TYPE_BUFF_CAST = 6;    //!< buff启动技能
        /*! 技能选择定义*/
        public const int KSKILL_SEL_NONE = 0;    //!< 系统选择
        /// <summary>
        /// Target selection 0 to 3. 0 lets the system choose, and the others name enemy, friend or
        /// self.
        /// </summary>
        public const int KSKILL_SEL_ENEMY = 1;    //!< 敌方单位
        public const int KSKILL_SEL_FRIEND = 2;    //!< 友方单位
        public const int KSKILL_SEL_SELF = 3;    //!< 自己
        /*! 技能范围选择定义*/
        public const int KSKILL_RANGE_SINGLE = 0;    //!< 单体范围效果
        /// <summary>
        /// Range shapes 0 to 4 for the area a skill affects.
        /// </summary>
        public const int KSKILL_RANGE_AROUND = 1;    //!< 环状范围效果
        public const int KSKILL_RANGE_SECTOR = 2;    //!< 扇形范围效果
        public const int KSKILL_RANGE_LINE = 3;    //!< 线型范围效果
        public const int KSKILL_RANGE_CIRCLE = 4;     //!< 组首
        /*! 技能原子效果定义*/
        public const int KSKILL_EFFECT_HURT_HP = 1;     //!< 伤害
        /// <summary>
        /// Atomic effect ids run from 1 to 13 and never use 0, so 0 matches no effect.
        /// </summary>
        public const int KSKILL_EFFECT_CURE_HP = 2;     //!< 治疗
        public const int KSKILL_EFFECT_HURT_AP = 3;     //!< 吸魔
        public const int KSKILL_EFFECT_CURE_AP = 4;     //!< 回魔
        public const int KSKILL_EFFECT_SRC_ATTR = 5;     //!< 给自己上buff
        public const int KSKILL_EFFECT_DST_ATTR = 6;     //!< 给目标上buff
        public const int KSKILL_EFFECT_ADD_BUFF = 7;     //!< 添加buff（忘了什么作用）
        public const int KSKILL_EFFECT_TELEPORT = 8;     //!< 瞬移
        public const int KSKILL_EFFECT_DEL_BUFF = 9;     //!< DEL BUFF
        public const int KSKILL_EFFECT_TRAP = 10;     //!< 设置陷阱
        public const int KSKILL_EFFECT_TRSF = 11;     //!< 变身
        public const int KSKILL_EFFECT_TURN_BUFF = 12;     //!< 置换
        public const int KSKILL_FEFECT_CLR_BUFF = 13;     //!< 清除技能相关buf

        /*! 技能原子效果定义*/
        public const int KSKILL_EFFECT_EXTRA_BUFF = 1;     //!< 给自己上buff
        /// <summary>
        /// The extra-effect codes 1 and 2 have the same values as KSKILL_EFFECT_HURT_HP and
        /// KSKILL_EFFECT_CURE_HP. Which list applies depends on the field being read.
        /// </summary>
        public const int KSKILL_EFFECT_EXTRA_DIST = 2;     //!< 给目标上buff

        /*! 技能数值计算方法定义*/
        public const int KSKILL_RESULT_FIXED = 0;     //!< 固定运算（攻击力p）
        /// <summary>
        /// Value calculation methods 0 to 3: a fixed value, a proportion, growth by level, and an
        /// amount based on HP already lost.
        /// </summary>
        public const int KSKILL_RESULT_PROPORTION = 1;     //!< 按比例运算（加血必要条件p%）
        public const int KSKILL_RESULT_LV = 2;     //!< 按等级成长运算（攻击力成长）
        public const int KSKILL_RESULT_LOST_HP = 3;     //!< 按已损失的HP来算

        /*! 技能状态定义*/
        public const int KSKILL_STATE_NONE = 0;
        /// <summary>
        /// Skill result states are powers of two, so one value can carry several at once. For
        /// example, CRIT (1) | REBOUND (8) = 9, and (9 &amp; KSKILL_STATE_DODGE) == 0 shows there
        /// was no dodge. NONE (0) means no bit is set.
        /// </summary>
        public const int KSKILL_STATE_CRIT = 1;
        public const int KSKILL_STATE_DODGE = 2;     //!< 闪避
        public const int KSKILL_STATE_IMMUNO = 4;     //!< 被动技能免疫
        public const int KSKILL_STATE_REBOUND = 8;     //!< 反伤
        public const int KSKILL_BACK_HIT = 16;    // 击退
        public const int KSKILL_SHIELD = 32;

        /*! 技能状态定义*/
        public const int KSKILL_START = 0;   // 技能开始
        /// <summary>
        /// Skill phase codes 0 to 2 are plain values, kept apart from the bit flags above even
        /// though both sets sit under the same heading.
        /// </summary>
        public const int KSKILL_CANCLE = 1;  // 技能中断
        public const int KSKILL_FINISH = 2;  // 技能完成
    };

    //公会常量
    public class k_guild
    {
        /// <summary>
        /// Guild constants are uint, unlike the int codes in the other classes, so comparisons
        /// against them need unsigned operands.
        /// </summary>
        public const uint KGUILD_STATE_NONE = 0x00;  //空闲
        public const uint KGUILD_STATE_CALL = 0x01;  //集结

        //公会资料 资料类型定义
        public const uint KGUILD_SETTING_REQ_LV = 0;
        /// <summary>
        /// Guild setting kinds run from 0 to 7 without gaps. The first three are join requirements,
        /// and the rest cover the name, the announcement and the three icon parts.
        /// </summary>
        public const uint KGUILD_SETTING_REQ_STAGE = 1;
        public const uint KGUILD_SETTING_REQ_AUDIT = 2;
        public const uint KGUILD_SETTING_NAME = 3;
        public const uint KGUILD_SETTING_ANNOUNCE = 4;
        public const uint KGUILD_SETTING_ICON_BORDER = 5;
        public const uint KGUILD_SETTING_ICON_BOARD = 6;
        public const uint KGUILD_SETTING_ICON_CREST = 7;

        //公会成员职位定义
        public const uint KGUILD_POSITION_LEADER = 1;
        /// <summary>
        /// Guild positions use 1, 2 and 9, so the numbers 3 to 8 match no position.
        /// </summary>
        public const uint KGUILD_POSITION_VICE_LEADER = 2;
        public const uint KGUILD_POSITION_MEMBER = 9;

        //公会信息红点
        public const uint KGUILD_HOT_REQ = 0X01;
        /// <summary>
        /// Guild red-dot flags are single bits that can be combined. For example, REQ | BONUS =
        /// 0x09, and each one is tested by masking.
        /// </summary>
        public const uint KGUILD_HOT_ICON = 0X02;
        public const uint KGUILD_HOT_SECRET = 0X04;
        public const uint KGUILD_HOT_BONUS = 0X08;
    }

    public class k_honor
    {
    }

    //道具常量
    public class k_item
    {
        /*! 物品效果类型*/
        public const int KITEM_EFFECT_NONE = 0;  //!< 无效果
        /// <summary>
        /// Item effect types 0 to 4. 0 means the item has no use effect.
        /// </summary>
        public const int KITEM_EFFECT_BUFF = 1;  //!< buff
        public const int KITEM_EFFECT_COIN = 2;  //!< 货币
        public const int KITEM_EFFECT_PACKET = 3;  //!< 物品包
        public const int KITEM_EFFECT_BOX = 4;  //!< 开箱子

        /*! 物品分组*/
        public const int KITEM_GROUP_COMMON = 0;  //!< 普通道具
        /// <summary>
        /// Item groups run from 0 to 7 without gaps.
        /// </summary>
        public const int KITEM_GROUP_BUFF = 1;  //!< buff道具
        public const int KITEM_GROUP_PACKET = 2;  //!< 物品包
        public const int KITEM_GROUP_SKIN = 3;  //!< 皮肤
        public const int KITEM_GROUP_FEATURE = 4;  //!< 特权卡
        public const int KITEM_GROUP_CARRER = 5;  //!< 职业
        public const int KITEM_GROUP_FRAGMENT = 6;  //!< 碎片
        public const int KITEM_GROUP_BADGE = 7;  //!< 徽章

        /*! 徽章子分许*/
        public const int KITEM_SUBGROUP_BADGE_1 = 1;  //!< 装饰徽章
        /// <summary>
        /// Badge subgroups 1 to 3 divide items whose group is KITEM_GROUP_BADGE.
        /// </summary>
        public const int KITEM_SUBGROUP_BADGE_2 = 2;  //!< 职业徽章
        public const int KITEM_SUBGROUP_BADGE_3 = 3;  //!< 联动徽章
    }

    //监听类型定义
    public class k_listen
    {
        /// <summary>
        /// Listener progress states run 0 to 4, from not started to finished.
        /// </summary>
        public const int KLISTEN_STATE_NONE = 0;  //!< 未开始
        public const int KLISTEN_STATE_READY = 1;  //!< 进度完成可领取
        public const int KLISTEN_STATE_RECE = 2;  //!< 已领取
        public const int KLISTEN_STATE_COMMIT = 3;
        public const int KLISTEN_STATE_FINISH = 4;

        /// <summary>
        /// Listener condition ids run from 1 to 25 without gaps.
        /// </summary>
        public const int KLISTEN_COND_LOGIN = 1;  //!< 登陆
        public const int KLISTEN_COND_FIGHT = 2;  //!< 对战
        public const int KLISTEN_COND_FIGHT_SOCIAL = 3;  //!< 社交
        public const int KLISTEN_COND_WIN_FIGHT = 4;  //!< 胜利
        public const int KLISTEN_COND_KILL = 5;  //!< 击倒
        public const int KLISTEN_COND_BACK_KILL = 6;  //!< 反击
        public const int KLISTEN_COND_SCORE = 7;  //!< 评分
        public const int KLISTEN_COND_CARRER = 8;  //!< 职业
        public const int KLISTEN_COND_DAMAGE_TOWER = 9;  //!< 建筑物伤害
        public const int KLISTEN_COND_DAMAGE_BOSS = 10;
        public const int KLISTEN_COND_COIN = 11;
        public const int KLISTEN_COND_LIVENESS = 12;  //!< 活动度
        public const int KLISTEN_COND_KILL_ACC = 13;  //!< 不死鸟击倒
        public const int KLISTEN_COND_STAGE = 14;  //!< 战力
        public const int KLISTEN_COND_LIGHT = 15;  //!< 点亮
        public const int KLISTEN_COND_ENTER_GUILD = 16;  //!< 加入公会
        public const int KLISTEN_COND_GUILD_LN = 17;  //!< 公会签到
        public const int KLISTEN_COND_SOLT = 18;  //!< 安放
        public const int KLISTEN_COND_BADGE = 19;  //!< 徽章升级
        public const int KLISTEN_COND_LOTTERY = 20;  //!< 彩票中奖
        public const int KLISTEN_COND_MISSION = 21;  //!< 任务完成
        public const int KLISTEN_COND_LV = 22;  //!< 主角等级
        public const int KLISTEN_COND_FIGHT_GROUP = 23;  //!< 组队
        public const int KLISTEN_COND_BOX = 24;  //!< 所有盒子状态为已开启
        public const int KLISTEN_COND_INTENSIFY = 25;  //!< 主角强化
    }

    //邮件常量
    public class k_mail
    {
        /*! 邮件类型*/
        public const int KMAIL_TYPE_NORMAL = 0;
        /// <summary>
        /// Mail types 0 to 6. 0 is an ordinary mail.
        /// </summary>
        public const int KMAIL_TYPE_GM = 1;
        public const int KMAIL_TYPE_AUCTION = 2;
        public const int KMAIL_TYPE_SYSTEM = 3;
        public const int KMAIL_TYPE_NPC = 4;
        public const int KMAIL_TYPE_PARTY = 5;
        public const int KMAIL_TYPE_GM_REPLY = 6;

        /*! 邮件状态*/
        public const int KMAIL_STATE_NONE = 0;
        /// <summary>
        /// Mail states 0 to 2: unread, read and fetched.
        /// </summary>
        public const int KMAIL_STATE_READ = 1;
        public const int KMAIL_STATE_FETCH = 2;

        /*! 邮件状态变化类型*/
        public const int KMAIL_CHG_READ = 1;
    }

    public class k_match
    {
    }

    // 任务
    public class k_mission
    {
        /*! 任务类型定义*/
        public const int KMISSION_TYPE_TRUNK = 1500;  // 主线任务
        /// <summary>
        /// Mission type ids sit in the block 1500 to 1510 and run without gaps.
        /// </summary>
        public const int KMISSION_TYPE_BRANCH = 1501;  // 支线任务
        public const int KMISSION_TYPE_DAYLY = 1502;  // 日常任务
        public const int KMISSION_TYPE_JUNIOR = 1503;  // 初级任务
        public const int KMISSION_TYPE_MEDIUM = 1504;  // 中级任务
        public const int KMISSION_TYPE_SENIRO = 1505;  // 高级任务

        public const int KMISSION_TYPE_VIP_JUNIOR = 1506; //会员初级任务
        public const int KMISSION_TYPE_VIP_MEDIUM = 1507; //会员中级任务
        public const int KMISSION_TYPE_VIP_SENIRO = 1508; //会员高级任务
        public const int KMISSION_TYPE_LIVENSESS = 1509; //晨曦任务
        public const int KMISSION_TYPE_GUIDE = 1510;
    };


    //三方联动
    public class k_party
    {
        /*! 道具组枚举*/
        public const int KPARTY_ITEM_GROUP_NONE = 0;
        /// <summary>
        /// Party item groups skip 3. 5 is not a single bit, so these are plain codes compared with
        /// == and not flags.
        /// </summary>
        public const int KPARTY_ITEM_GROUP_TRIGGER = 1;
        public const int KPARTY_ITEM_GROUP_TRADE = 2;
        public const int KPARTY_ITEM_GROUP_7DAYS = 4;
        public const int KPARTY_ITEM_GROUP_VIP = 5;
    }

    //支付类型
    public class k_pay
    {
    }
}
