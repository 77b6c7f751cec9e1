/*
 * Names of the asset bundles the game loads. A bundle name is a lower-case path relative to the
 * folder the bundles are read from (AssetBundleManager turns it into a path: in the engine
 * stand-in a bundle is a folder), mirroring the source folders under Assets/_Assetbundles:
 * "configs" holds the config files, and "assetbundles/<kind>/<name>" holds one screen (ui), one
 * sprite atlas (atlas), one texture (textures/<kind>), one model (actor), one effect (effects),
 * one sound (sounds) or one scene. The main asset of a bundle is named after its last path
 * segment. InitUrls fills the names once, adding the extension the bundles are stored with (none
 * in StreamingAssets, ".bytes" in Resources), and the Get helpers add it too. The UIEFFECT_
 * names are effect ids, turned into bundle names by GetEffect where the effect is played. Common
 * bundles, listed by SetCommonResources, stay registered when their last user lets them go.
 */
using System.Collections.Generic;

/// <summary>
/// Holds every fixed bundle name in a static field and builds the per-item names on demand as
/// folder + id + mExt. The order of calls matters: InitUrls must run first, because the fields are
/// null and mExt is empty until then. SetCommonResources must run after it, because it copies the
/// fields' values at that moment into the common set. If InitUrls later runs with another
/// extension, the set keeps the old names until SetCommonResources runs again. AssetBundleManager
/// reads that set through IsCommonAssetbundle when a bundle's count reaches zero.
/// </summary>
public class AssetBundleURL
{
    /// <summary>
    /// These effect ids are consts with no extension; GetEffect adds the folder and extension, so
    /// with ext ".bytes", GetEffect(UIEFFECT_SPEEDUP) gives
    /// "assetbundles/effects/uieffect_speedup.bytes".
    /// </summary>
    public const string UIEFFECT_BIG_SKILL_READY = "uieffect_big_skill_ready";
    public const string UIEFFECT_BOSS_BORN = "uieffect_boss_born";
    public const string UIEFFECT_BOSS_BORN_TIP = "uieffect_boss_born_tip";
    public const string UIEFFECT_BOSS_REFRESH_TIP = "uieffect_boss_refresh_tip";
    public const string UIEFFECT_DRAGON_BORN = "uieffect_dragon_born";
    public const string UIEFFECT_ENERGY_EMPTY = "uieffect_energy_empty";
    public const string UIEFFECT_ENERGY_FULL_CELL = "uieffect_energy_full_cell";
    public const string UIEFFECT_LAST_1_MINS = "uieffect_last_1_mins";
    public const string UIEFFECT_SKILL_DISABLE = "uieffect_skill_disable";
    public const string UIEFFECT_SPEEDUP = "uieffect_speedup";
    public const string UIEFFECT_TOP1 = "uieffect_top1";
    public const string UIEFFECT_TWOER_DEAD_TIP = "uieffect_twoer_dead_tip";
    public const string UIEFFECT_TWOER_HP_TIP = "uieffect_twoer_hp_tip";
    public const string UIEFFECT_VIP_DAY_AWARDS = "uieffect_vip_day_awards";

    /// <summary>
    /// Every field from here down is null until InitUrls assigns it.
    /// </summary>
    public static string CONFIG_PATH;
    public static string SHADER_PATH;
    public static string MAT_SMOOTH_MASK;
    public static string ACTOR_SHADOW;
    public static string REFLECT_PLANE;
    public static string UIROOT_PATH;
    public static string MAIN_UI_PATH;
    public static string LOGIN_SCENE_UI;
    public static string SDK_LOGIN_SIMULATE_UI_PATH;
    public static string GM_PANEL_PATH;
    public static string UI_ACTIVE_SKIN_PANEL;
    public static string UI_ALLY_FIGHT_PANEL;
    public static string UI_ALLY_INVITE_PANEL;
    public static string UI_BADGE_BATCH_SELL_PANEL;
    public static string UI_BADGE_PANEL;
    public static string UI_BADGE_SELL_BUY_PANEL;
    public static string UI_BADGE_SELL_DETAIL_INFO_PANEL;
    public static string UI_BOX_GET_PANEL;
    public static string UI_BOX_PANEL;
    public static string UI_CHAT_PANEL_PATH;
    public static string UI_DEAD_CHOOSE_CHARACTER_PANEL;
    public static string UI_DIY_SETTING_PANEL;
    public static string UI_FIGHT_ACHIEVEMENT_PANEL;
    public static string UI_FIGHT_WIN_LOSE_PANEL;
    public static string UI_FIRST_PAY_GIFT_PANEL;
    public static string UI_GET_CARRER_PANEL_PATH;
    public static string UI_GOODS_GAIN_PANEL_PATH;
    public static string UI_GOODS_RECIVE_PANEL;
    public static string UI_GOTO_PANEL_PATH;
    public static string UI_GROW_UP_GUIDE_PANEL;
    public static string UI_GUILD_PANEL;
    public static string UI_GUILD_TUTORIAL_PANEL;
    public static string UI_INFOBG_VIEWER_PANEL;
    public static string UI_INFO_PANEL_PATH;
    public static string UI_LIMIT_TIME_PAY_PANEL;
    public static string UI_LOGIN_AWARD_PANEL_PATH;
    public static string UI_MISSION_PANEL_PATH;
    public static string UI_NEW_RACE_PANEL_PATH;
    public static string UI_NOTICE_PANEL_PATH;
    public static string UI_NUM_CHOOSE_PANEL_PATH;
    public static string UI_PACK_PANEL_PATH;
    public static string UI_PAY_PANEL;
    public static string UI_PERSONAL_SETTLE_PANEL;
    public static string UI_QUALIFYING_PANEL_PATH;
    public static string UI_RACE_COMMIT_PANEL_PATH;
    public static string UI_RANK_PANEL_PATH;
    public static string UI_ROLE_INFO_PANEL_PATH;
    public static string UI_ROLE_RESET_NAME_PANEL;
    public static string UI_SHARE_CHANNEL_PANEL_PATH;
    public static string UI_SHARE_PANEL_PATH;
    public static string UI_SLINE_PANEL;
    public static string UI_SLINE_SET_PANEL;
    public static string UI_SLINE_SET_RENAME_PANEL;
    public static string UI_STAGE_CHANGE_PANEL;
    public static string UI_STAGE_PANEL_PATH;
    public static string UI_TEAM_ADD_PANEL_PATH;
    public static string UI_TEAM_FIGHT_PANEL;
    public static string UI_TEAM_INVITE_PANEL_PATH;
    public static string UI_TEAM_SETTLE_PANEL;
    public static string UI_TIME_LIMIT_SHOP_PANEL;
    public static string UI_TUTORIAL_PANEL_PATH;
    public static string GOODS_ICON_PATH;
    public static string CARRER_ICON_PATH;
    public static string STAGE_ICON_PATH;
    public static string STAGE_SMALL_ICON_PATH;
    public static string FIGHT_SETTLE_ICON_PATH;
    public static string GUILD_TITLE_ICON_PATH;
    public static string UI_CHAT_BG;

    /// <summary>
    /// Starts empty, so a Get helper called before InitUrls builds a name with no extension.
    /// </summary>
    static string mExt = "";
    /// <summary>
    /// Uses the default string comparer, so membership is an exact, case-sensitive match that
    /// includes the extension.
    /// </summary>
    static HashSet<string> mCommonAssetbundles = new HashSet<string>();

    public static void InitUrls(string ext)
    {
        // Kept so the on-demand Get helpers add the same extension as the fixed names set below.
        mExt = ext;
        // The config bundle sits at the root, not under assetbundles/; with ext ".bytes" it is
        // "configs.bytes".
        CONFIG_PATH = "configs" + ext;
        // One of the bundles SetCommonResources adds to the common set.
        SHADER_PATH = "assetbundles/shaders" + ext;
        MAT_SMOOTH_MASK = "assetbundles/materials/mat_smooth_mask" + ext;
        ACTOR_SHADOW = "assetbundles/prefabs/actor_shadow" + ext;
        REFLECT_PLANE = "assetbundles/prefabs/reflect_plane" + ext;
        // The ui names below are each one screen; with ext "" this one is
        // "assetbundles/ui/uiroot".
        UIROOT_PATH = "assetbundles/ui/uiroot" + ext;
        MAIN_UI_PATH = "assetbundles/ui/main_ui" + ext;
        LOGIN_SCENE_UI = "assetbundles/ui/login_scene_ui" + ext;
        SDK_LOGIN_SIMULATE_UI_PATH = "assetbundles/ui/sdk_login_simulate_ui" + ext;
        GM_PANEL_PATH = "assetbundles/ui/gm_panel" + ext;
        UI_ACTIVE_SKIN_PANEL = "assetbundles/ui/active_skin_panel" + ext;
        UI_ALLY_FIGHT_PANEL = "assetbundles/ui/ally_fight_panel" + ext;
        UI_ALLY_INVITE_PANEL = "assetbundles/ui/ally_invite_panel" + ext;
        UI_BADGE_BATCH_SELL_PANEL = "assetbundles/ui/badge_batch_sell_panel" + ext;
        UI_BADGE_PANEL = "assetbundles/ui/badge_panel" + ext;
        UI_BADGE_SELL_BUY_PANEL = "assetbundles/ui/badge_sell_buy_panel" + ext;
        UI_BADGE_SELL_DETAIL_INFO_PANEL = "assetbundles/ui/badge_sell_detail_info_panel" + ext;
        UI_BOX_GET_PANEL = "assetbundles/ui/box_get_panel" + ext;
        UI_BOX_PANEL = "assetbundles/ui/box_panel" + ext;
        UI_CHAT_PANEL_PATH = "assetbundles/ui/chat_panel" + ext;
        UI_DEAD_CHOOSE_CHARACTER_PANEL = "assetbundles/ui/dead_choose_character_panel" + ext;
        UI_DIY_SETTING_PANEL = "assetbundles/ui/diy_setting_panel" + ext;
        UI_FIGHT_ACHIEVEMENT_PANEL = "assetbundles/ui/fight_achievement_panel" + ext;
        UI_FIGHT_WIN_LOSE_PANEL = "assetbundles/ui/fight_win_lose_panel" + ext;
        UI_FIRST_PAY_GIFT_PANEL = "assetbundles/ui/first_pay_gift_panel" + ext;
        UI_GET_CARRER_PANEL_PATH = "assetbundles/ui/get_carrer_panel" + ext;
        UI_GOODS_GAIN_PANEL_PATH = "assetbundles/ui/goods_gain_panel" + ext;
        UI_GOODS_RECIVE_PANEL = "assetbundles/ui/goods_recive_panel" + ext;
        UI_GOTO_PANEL_PATH = "assetbundles/ui/goto_panel" + ext;
        UI_GROW_UP_GUIDE_PANEL = "assetbundles/ui/grow_up_guide_panel" + ext;
        UI_GUILD_PANEL = "assetbundles/ui/guild_panel" + ext;
        UI_GUILD_TUTORIAL_PANEL = "assetbundles/ui/guild_tutorial_panel" + ext;
        UI_INFOBG_VIEWER_PANEL = "assetbundles/ui/infobg_viewer_panel" + ext;
        UI_INFO_PANEL_PATH = "assetbundles/ui/info_panel" + ext;
        UI_LIMIT_TIME_PAY_PANEL = "assetbundles/ui/limit_time_pay_panel" + ext;
        UI_LOGIN_AWARD_PANEL_PATH = "assetbundles/ui/login_award_panel" + ext;
        UI_MISSION_PANEL_PATH = "assetbundles/ui/mission_panel" + ext;
        UI_NEW_RACE_PANEL_PATH = "assetbundles/ui/new_race_panel" + ext;
        UI_NOTICE_PANEL_PATH = "assetbundles/ui/notice_panel" + ext;
        UI_NUM_CHOOSE_PANEL_PATH = "assetbundles/ui/num_choose_panel" + ext;
        UI_PACK_PANEL_PATH = "assetbundles/ui/pack_panel" + ext;
        UI_PAY_PANEL = "assetbundles/ui/pay_panel" + ext;
        UI_PERSONAL_SETTLE_PANEL = "assetbundles/ui/personal_settle_panel" + ext;
        UI_QUALIFYING_PANEL_PATH = "assetbundles/ui/qualifying_panel" + ext;
        UI_RACE_COMMIT_PANEL_PATH = "assetbundles/ui/race_commit_panel" + ext;
        UI_RANK_PANEL_PATH = "assetbundles/ui/rank_panel" + ext;
        UI_ROLE_INFO_PANEL_PATH = "assetbundles/ui/role_info_panel" + ext;
        UI_ROLE_RESET_NAME_PANEL = "assetbundles/ui/role_reset_name_panel" + ext;
        UI_SHARE_CHANNEL_PANEL_PATH = "assetbundles/ui/share_channel_panel" + ext;
        UI_SHARE_PANEL_PATH = "assetbundles/ui/share_panel" + ext;
        UI_SLINE_PANEL = "assetbundles/ui/sline_panel" + ext;
        UI_SLINE_SET_PANEL = "assetbundles/ui/sline_set_panel" + ext;
        UI_SLINE_SET_RENAME_PANEL = "assetbundles/ui/sline_set_rename_panel" + ext;
        UI_STAGE_CHANGE_PANEL = "assetbundles/ui/stage_change_panel" + ext;
        UI_STAGE_PANEL_PATH = "assetbundles/ui/stage_panel" + ext;
        UI_TEAM_ADD_PANEL_PATH = "assetbundles/ui/team_add_panel" + ext;
        UI_TEAM_FIGHT_PANEL = "assetbundles/ui/team_fight_panel" + ext;
        UI_TEAM_INVITE_PANEL_PATH = "assetbundles/ui/team_invite_panel" + ext;
        UI_TEAM_SETTLE_PANEL = "assetbundles/ui/team_settle_panel" + ext;
        UI_TIME_LIMIT_SHOP_PANEL = "assetbundles/ui/time_limit_shop_panel" + ext;
        UI_TUTORIAL_PANEL_PATH = "assetbundles/ui/tutorial_panel" + ext;
        // The atlas names from here on, and SHADER_PATH, are exactly the ones SetCommonResources
        // marks as common.
        GOODS_ICON_PATH = "assetbundles/atlas/goods_icon" + ext;
        CARRER_ICON_PATH = "assetbundles/atlas/carrer_icon" + ext;
        STAGE_ICON_PATH = "assetbundles/atlas/stage_icon" + ext;
        STAGE_SMALL_ICON_PATH = "assetbundles/atlas/stage_small_icon" + ext;
        FIGHT_SETTLE_ICON_PATH = "assetbundles/atlas/fight_settle_icon" + ext;
        GUILD_TITLE_ICON_PATH = "assetbundles/atlas/guild_title_icon" + ext;
        UI_CHAT_BG = "assetbundles/atlas/chat_bg" + ext;
    }

    /// <summary>
    /// The shader bundle and the sprite atlases: their assets are looked up again by name long
    /// after the bundle was loaded.
    /// </summary>
    public static void SetCommonResources()
    {
        // Clearing first makes a repeated call replace the set rather than add to it, so it always
        // matches the names from the latest InitUrls.
        mCommonAssetbundles.Clear();
        // Adds the field's current value, so this line depends on InitUrls having run with the
        // extension the manager will later pass in.
        mCommonAssetbundles.Add(SHADER_PATH);
        mCommonAssetbundles.Add(GOODS_ICON_PATH);
        mCommonAssetbundles.Add(CARRER_ICON_PATH);
        mCommonAssetbundles.Add(STAGE_ICON_PATH);
        mCommonAssetbundles.Add(STAGE_SMALL_ICON_PATH);
        mCommonAssetbundles.Add(FIGHT_SETTLE_ICON_PATH);
        mCommonAssetbundles.Add(GUILD_TITLE_ICON_PATH);
        mCommonAssetbundles.Add(UI_CHAT_BG);
    }

    public static bool IsCommonAssetbundle(string assetBundleName)
    {
        // Called by AssetBundleManager when a bundle's reference count drops to zero. For example,
        // with ext ".bytes" the common name is "assetbundles/atlas/goods_icon.bytes", so asking
        // with "assetbundles/atlas/goods_icon" returns false.
        return mCommonAssetbundles.Contains(assetBundleName);
    }

    /// <summary>
    /// The id is not checked; a null id concatenates as empty, so GetActor(null) with ext "" gives
    /// "assetbundles/actor/". With ext "" GetActor("1001") gives "assetbundles/actor/1001".
    /// </summary>
    public static string GetActor(string id)
    {
        return "assetbundles/actor/" + id + mExt;
    }

    /// <summary>
    /// Takes an effect id such as the UIEFFECT_ consts and adds the effects folder and the
    /// extension.
    /// </summary>
    public static string GetEffect(string resID)
    {
        return "assetbundles/effects/" + resID + mExt;
    }

    /// <summary>
    /// Scenes and unityscenes are separate folders, so GetSceneAB("x") and GetUnitySceneAB("x")
    /// name two different bundles.
    /// </summary>
    public static string GetSceneAB(string name)
    {
        return "assetbundles/scenes/" + name + mExt;
    }

    public static string GetUnitySceneAB(string name)
    {
        return "assetbundles/unityscenes/" + name + mExt;
    }

    /// <summary>
    /// GetMousicAB and GetVoice add a subfolder under sounds. So GetSoundAB("music/x") and
    /// GetMousicAB("x") both give "assetbundles/sounds/music/x" plus the extension.
    /// </summary>
    public static string GetSoundAB(string soundName)
    {
        return "assetbundles/sounds/" + soundName + mExt;
    }

    public static string GetMousicAB(string musicName)
    {
        return "assetbundles/sounds/music/" + musicName + mExt;
    }

    /// <summary>
    /// Same as GetSoundAB("voice/" + soundName), for the same reason.
    /// </summary>
    public static string GetVoice(string soundName)
    {
        return "assetbundles/sounds/voice/" + soundName + mExt;
    }

    /// <summary>
    /// The texture helpers from here on each put one texture under its own textures/&lt;kind&gt;
    /// folder.
    /// </summary>
    public static string GetHeadIcon(string carrer)
    {
        return "assetbundles/textures/headicon/" + carrer + mExt;
    }

    public static string GetHeaderBorder(string id)
    {
        return "assetbundles/textures/headborder/" + id + mExt;
    }

    public static string GetSkinIcon(string showImg)
    {
        return "assetbundles/textures/skin/" + showImg + mExt;
    }

    public static string GetCarrerSkillIcon(string resource)
    {
        return "assetbundles/textures/carrerskill/" + resource + mExt;
    }

    public static string GetCarrerNameImg(string name)
    {
        return "assetbundles/textures/carrername/" + name + mExt;
    }

    public static string GetSkillBtnIcon(string resource)
    {
        return "assetbundles/textures/skillbtn/" + resource + mExt;
    }

    public static string GetChooseListIcon(string name)
    {
        return "assetbundles/textures/chooselist/" + name + mExt;
    }

    /// <summary>
    /// The per-id chat backgrounds live under textures/chatbg and are not in the common set, unlike
    /// the shared UI_CHAT_BG atlas under atlas/chat_bg.
    /// </summary>
    public static string GetChatBG(string id)
    {
        return "assetbundles/textures/chatbg/" + id + mExt;
    }

    public static string GetInfoBG(string id)
    {
        return "assetbundles/textures/infobg/" + id + mExt;
    }

    /// <summary>
    /// Same id as GetInfoBG but in the ui folder, so one id can address both a texture bundle and a
    /// screen bundle.
    /// </summary>
    public static string GetInfoBGPrefab(string id)
    {
        return "assetbundles/ui/infobg/" + id + mExt;
    }

    public static string GetGotoIcon(string icon)
    {
        return "assetbundles/textures/goto/" + icon + mExt;
    }

    public static string GetNoticeIcon(string icon)
    {
        return "assetbundles/textures/notice/" + icon + mExt;
    }

    public static string GetBuyVIPGiftIcon(string icon)
    {
        return "assetbundles/textures/vipgift/" + icon + mExt;
    }

    public static string GetRacePopBG(string id)
    {
        return "assetbundles/textures/racepopbg/" + id + mExt;
    }

    /// <summary>
    /// The three guild head helpers use three folders, so one icon name can address three separate
    /// bundles.
    /// </summary>
    public static string GetGuildHeadIcon(string icon)
    {
        return "assetbundles/textures/guildhead/" + icon + mExt;
    }

    public static string GetGuildHeadBGIcon(string icon)
    {
        return "assetbundles/textures/guildheadbg/" + icon + mExt;
    }

    public static string GetGuildHeadBorder(string icon)
    {
        // As with every helper here, the result is only a name. Whether the bundle exists is for
        // AssetBundleManager.HasAssetBundle to check.
        return "assetbundles/textures/guildheadborder/" + icon + mExt;
    }
}
