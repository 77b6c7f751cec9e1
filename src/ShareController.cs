/*
 * Drives the share panel and the share-channel panel: it asks the server for the role's share
 * counts, keeps the reply, and opens each panel, loading its prefab the first time and reusing the
 * stored component afterwards. Arguments for the channel panel are saved in fields before the
 * asynchronous load, and the load callback passes those fields to the new panel.
 */
using UnityEngine;
using Game;

public class ShareController : BaseController<ShareController>
{
    /// <summary>
    /// Scene tags for the shareScene argument; the default in ShowShareChannelPanel is the same
    /// string as SHARE_SCENE_GAME_HOME.
    /// </summary>
    public static string SHARE_SCENE_DEAD = "dead";
    public static string SHARE_SCENE_FIGHT_RESULT = "fight_result";
    public static string SHARE_SCENE_GAME_HOME= "game_home";
    public static string SHARE_SCENE_FIGHT_OVER = "fight_over";
    public static string SHARE_SCENE_USER_HOME = "user_home";


    private UISharePanel mSharePanel;
    private UIShareChannelPanel mShareChannelPanel;
    /// <summary>
    /// dailyShare and totalShare come from the server reply; dailyMax is read from global config
    /// while the share panel has not loaded yet.
    /// </summary>
    public uint dailyShare = 0;
    public uint totalShare = 0;
    public uint dailyMax = 0;


    protected override void InitListeners()
    {
        base.InitListeners();
        AddSocketListener("m_role_share_toc", OnReponseRoleShare);
    }

    void OnReponseRoleShare(m_hdr hdr)
    {
        // The reply is cast without a check; the coin display is refreshed only when the panel
        // exists and is open.
        m_role_share_toc msg = hdr as m_role_share_toc;
        dailyShare = msg.daily_share;
        totalShare = msg.total_share;
        if (mSharePanel != null && mSharePanel.IsOpen())
        {
            mSharePanel.UpdateCoin();
        }
    }

    public void RequestRoleShare()
    {
        m_role_share_tos data = new m_role_share_tos();
        this.SendSocketMessage(data);
    }
    #region share Panel
    public void ShowSharePanel()
    {
        // A count request is sent on every call, even when the feature is unsupported and only a
        // tip is shown.
        RequestRoleShare();
        if (ApplicationManager.IsSupportSelfShare())
        {
            if (mSharePanel == null)
            {
                //获取最大每天可以分享次数
                dailyMax = uint.Parse(Singleton<Global>.Instance.GetETC("dayly_recv_shared"));

                Singleton<ViewLoaderMgr>.Instance.Load<UISharePanel>(AssetBundleURL.UI_SHARE_PANEL_PATH, OnPanelLoaded, true);
            }
            else
            {
                // An open panel is left alone; a hidden one is activated and its second child is
                // tweened open.
                if (!mSharePanel.IsOpen())
                {
                    GameUtility.SetActiveSelf(mSharePanel.gameObject, true);
                    Singleton<UIManager>.Instance.TweenOpen(mSharePanel.transform.GetChild(1).gameObject);
                }
            }
        }
        else
        {
            SingletonMonoBehaviour<TipsManager>.Instance.Tip("此功能暂未开放，敬请期待");
        }

    }

    void OnPanelLoaded(GameObject panelGO)
    {
        mSharePanel = panelGO.GetComponent<UISharePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, mSharePanel.gameObject, true);
        RectTransform panelRect = panelGO.GetComponent<RectTransform>();
        Singleton<UIManager>.Instance.TweenOpen(mSharePanel.transform.GetChild(1).gameObject);
    }
    #endregion
    #region share channel panel

    /// <summary>
    /// Arguments of the latest ShowShareChannelPanel call, held so the load callback can forward
    /// them; a call made before the load finishes overwrites them.
    /// </summary>
    bool temp_wechat_moments = true;
    bool temp_wechat_friends = true;
    bool temp_qq_zone = true;
    bool temp_qq_friends = true;
    bool temp_sina_weibo = true;
    string temp_shareScene = SHARE_SCENE_GAME_HOME;
    string temp_action = string.Empty;
    string temp_fightmode = string.Empty;

    string _tempUrl = string.Empty;
    public void ShowShareChannelPanel(string url, bool wechat_moments = true, bool wechat_friends = true, bool qq_zone = true, bool qq_friends = true, bool sina_weibo = true, string shareScene = "game_home", string action = "", string fightmode = "")
    {
        temp_wechat_moments = wechat_moments;
        temp_wechat_friends = wechat_friends;
        temp_qq_zone = qq_zone;
        temp_qq_friends = qq_friends;
        temp_sina_weibo = sina_weibo;
        temp_shareScene = shareScene;
        temp_action = action;
        temp_fightmode = fightmode;

        if (mShareChannelPanel == null)
        {
             // The url is stored only on this load path; an existing panel receives it directly
             // through Show.
             _tempUrl = url;
            Singleton<ViewLoaderMgr>.Instance.Load<UIShareChannelPanel>(AssetBundleURL.UI_SHARE_CHANNEL_PANEL_PATH, OnShareChannelPanelLoaded, true);
        }
        else
        {
            if (!mShareChannelPanel.IsOpen())
                mShareChannelPanel.ShowUI();
            // Show runs even on an already open panel, so its url and visible buttons are
            // replaced.
            mShareChannelPanel.Show(url, temp_wechat_moments, temp_wechat_friends, temp_qq_zone, temp_qq_friends, temp_sina_weibo, temp_shareScene, temp_action, temp_fightmode);
        }
    }
    void OnShareChannelPanelLoaded(GameObject panelGO)
    {
        mShareChannelPanel = panelGO.GetComponent<UIShareChannelPanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, mShareChannelPanel.gameObject, true);
        RectTransform panelRect = panelGO.GetComponent<RectTransform>();
        // Zero offsets stretch the rect to its anchors with no margin.
        panelRect.offsetMin = Vector2.zero;
        panelRect.offsetMax = Vector2.zero;

        mShareChannelPanel.ShowUI();
        mShareChannelPanel.Show(_tempUrl, temp_wechat_moments, temp_wechat_friends, temp_qq_zone, temp_qq_friends, temp_sina_weibo, temp_shareScene, temp_action, temp_fightmode);
    }
    #endregion
}
