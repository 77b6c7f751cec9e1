/*
 * Shows the notice panel when OPEN_NOTICE_PANEL fires, and also once after login for each role and
 * resource version. The panel is loaded on first show and kept in mNoticePanel. The notice text is
 * read from config once, cached in mNotice, and passed to the panel when it loads or reopens. The
 * ID constants mark the special notices that UINoticePanel and UINoticeListItem compare parsed ids
 * against.
 */
using LitJson;
using UnityEngine;
using Game;
using UnityEngine.EventSystems;

public class NoticeController : BaseController<NoticeController>
{
    public static int LOGIN_AWARD_ID = 999;

    public static int RACE_ID = 998;

    public static int PUZZIE_ID = 997;

    public static int CODE_ID = 996;

    public static int LOGIN_SEVEN_ID = 995;
    public static int LOGIN_SEVEN_ID_II = 994;

    public static int DRAGONDAYS_ID = 989;


    private UINoticePanel mNoticePanel;
    private string mNotice;

    protected override void InitListeners()
    {
        base.InitListeners();
        GameDispatcher.AddEventListener(GameEvent.OPEN_NOTICE_PANEL, ShowNoticePanel);
        GameDispatcher.AddEventListener(GameEvent.LOGIN_SUCC, OnEnterGame);
    }

    void OnEnterGame()
    {
        string str = "";
        // The automatic show is skipped for roles at level 2 or below and when map_id is nonzero.
        if (Global.Instance.role.lv <= 2) return;
        if (Global.Instance.role.map_id != 0) return;
        if (ContextManager.curentResVersion != null)
        {
            // The key joins the role id and the resource version, so a new resource version or
            // another role shows the panel again.
            str = PlayerPrefs.GetString(Global.Instance.role.id + ":" + ContextManager.curentResVersion.ToString());
            if (str == "" || str == string.Empty)
            {
                ShowNoticePanel();
                // Any non-empty value marks this role and version pair as seen, so later logins
                // with the same key skip the panel.
                PlayerPrefs.SetString(Global.Instance.role.id + ":" + ContextManager.curentResVersion.ToString(), "true");
            }
        }
    }

    void InitNotice()
    {
        // The text is loaded only once; later shows reuse the cached string.
        if (mNotice == null)
            mNotice = ConfigManager.Instance.GetText("Notice", true);
    }

    public void CloseNoticePanel()
    {
        if (mNoticePanel != null)
        {
            mNoticePanel.CloseUI(false);
        }
    }

    public void ShowNoticePanel()
    {
        InitNotice();
        // The first show loads the panel through ViewLoaderMgr, and OnPanelLoaded passes it the
        // text. Later shows reuse the same instance and refill it only when it is not already
        // open.
        if (mNoticePanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UINoticePanel>(AssetBundleURL.UI_NOTICE_PANEL_PATH, OnPanelLoaded, true);
        }
        else
        {
            if (!mNoticePanel.IsOpen())
            {
                mNoticePanel.ShowUI();
                mNoticePanel.Show(mNotice);
            }
        }
    }

    void OnPanelLoaded(GameObject panelGO)
    {
        // Caching the component lets ShowNoticePanel and CloseNoticePanel reach this instance
        // later.
        mNoticePanel = panelGO.GetComponent<UINoticePanel>();
        GameUtility.AddChild(GameUI.dynamicPanel, mNoticePanel.gameObject, true);
        RectTransform trans = panelGO.GetComponent<RectTransform>();

        mNoticePanel.Show(mNotice);
    }
}
