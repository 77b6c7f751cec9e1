/*
 * Connects the sline feature to the socket layer, the shared SlineDataMgr state and three panels
 * that are loaded on demand. Each Request method builds a _tos message and sends it. The matching
 * _toc handler, registered in InitListeners, passes errno to Errors.ErrorTips and, on success,
 * pushes the result into SlineDataMgr, which raises its own update events. Login triggers a full
 * list request, and pack changes recompute the hot points. Each panel is loaded on its first show,
 * cached in a field, and reshown on later calls.
 */
using UnityEngine;
using Game;

public class SlineController : BaseController<SlineController>
{
	private UISlinePanel slinePanel;
	private UISlineSetPanel slineSetPanel;
	private UISlineSetResetNamePanel slineSetRenamePanel;

    /// <summary>
    /// The socket names pair each response with its handler. The three game events drive the
    /// initial list fetch, panel opening and hot-point refresh.
    /// </summary>
    protected override void InitListeners()
    {
        base.InitListeners();

        AddSocketListener("m_sline_list_toc", new EventCallback<m_hdr>(this.OnReponseSlineList));
        AddSocketListener("m_sline_set_toc", new EventCallback<m_hdr>(this.OnReponseSlineSet));
        AddSocketListener("m_sline_unlock_toc", new EventCallback<m_hdr>(this.OnReponseSlineUnlock));
        AddSocketListener("m_sline_used_toc", new EventCallback<m_hdr>(this.OnReponseSlineUsed));
        AddSocketListener("m_sline_rename_toc", new EventCallback<m_hdr>(this.OnReponseSlineRename));
        AddSocketListener("m_sline_intensify_toc", new EventCallback<m_hdr>(this.OnReponseSlineIntensify));
        AddSocketListener("m_sline_slot_toc", new EventCallback<m_hdr>(this.OnReponseSlineSlot));
        AddSocketListener("m_sline_lottery_toc", new EventCallback<m_hdr>(this.OnReponseSlineLottery));

        GameDispatcher.AddEventListener("LOGIN_SUCC", OnLoginSucc);
        GameDispatcher.AddEventListener("SHOW_SLINE_PANEL", ShowSlinePanel);
        GameDispatcher.AddEventListener("PACK_LIST_UPDATE", OnPackListUpdate);
    }

    /// <summary>
    /// Item counts feed the affordability check behind the hot points, so the points are recomputed
    /// whenever the pack changes.
    /// </summary>
    private void OnPackListUpdate()
    {
        Singleton<SlineDataMgr>.Instance.CheckSlineIntensifyItem();
    }

    private void OnLoginSucc()
    {
        // Fetching on login fills SlineDataMgr with server data at the start of the session.
        RequestSlineList();
    }

    public void RequestSlineList()
    {
        m_sline_list_tos data = new m_sline_list_tos();
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineList(m_hdr hdr)
    {
        m_sline_list_toc data = hdr as m_sline_list_toc;
        // The list response replaces every set, the used set and all three intensify levels in one
        // call.
        Singleton<SlineDataMgr>.Instance.SetSlineSetList(data.slines, data.used_set, data.intensify_e1, data.intensify_e2, data.intensify_e3);
    }

    private void OnReponseSlineSet(m_hdr hdr)
    {
        m_sline_set_toc data = hdr as m_sline_set_toc;
        Singleton<SlineDataMgr>.Instance.SlineSetUpdate(data.set);
    }

    public void RequestSlineIntensify(int id)
    {
        m_sline_intensify_tos data = new m_sline_intensify_tos();
        // eid is sent as a byte, so only the low 8 bits of id reach the message.
        data.eid = (byte)id;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineIntensify(m_hdr hdr)
    {
        m_sline_intensify_toc data = hdr as m_sline_intensify_toc;
        // State is updated only when ErrorTips returns false; any other result leaves SlineDataMgr
        // untouched.
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            Singleton<SlineDataMgr>.Instance.IntensifyUpdate(data.eid, data.intensify);
            if (data.intensify != 1) // 1等级开启不需要提示
            {
                TipsManager.Instance.Tip("强化成功");
            }
        }
    }

    /// <summary>
    /// set, id and index are each narrowed to a byte, while badge keeps its full uint.
    /// </summary>
    public void RequestSlineSlot(int set, int id, int index, uint badge)
    {
        m_sline_slot_tos data = new m_sline_slot_tos();
        data.id = (byte)set;
        data.eid = (byte)id;
        data.index = (byte)index;
        data.badge = badge;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineSlot(m_hdr hdr)
    {
        m_sline_slot_toc data = hdr as m_sline_slot_toc;
        // This handler changes no local data; it only hands errno to ErrorTips.
        Errors.ErrorTips(data.errno, data.strerrno);
    }

    public void RequestSlineUnlock(int set)
    {
        m_sline_unlock_tos data = new m_sline_unlock_tos();
        data.id = (byte)set;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineUnlock(m_hdr hdr)
    {
        m_sline_unlock_toc data = hdr as m_sline_unlock_toc;
        Errors.ErrorTips(data.errno, data.strerrno);
    }

    public void RequestSlineUsed(int set)
    {
        m_sline_used_tos data = new m_sline_used_tos();
        data.id = (byte)set;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineUsed(m_hdr hdr)
    {
        m_sline_used_toc data = hdr as m_sline_used_toc;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            // Updates the used set, then closes the set panel only if it has been loaded; a panel
            // that was never loaded stays null.
            Singleton<SlineDataMgr>.Instance.UseSetUpdate(data.id);
            if (slineSetPanel != null)
            {
                slineSetPanel.CloseUI(false);
            }
        }
    }

    public void RequestSlineRename(int set, string name)
    {
        m_sline_rename_tos data = new m_sline_rename_tos();
        data.id = (byte)set;
        data.name = name;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineRename(m_hdr hdr)
    {
        m_sline_rename_toc data = hdr as m_sline_rename_toc;
        if (!Errors.ErrorTips(data.errno, data.strerrno))
        {
            TipsManager.Instance.Tip("修改成功");
        }
    }

    public void RequestSlineLottery(uint id)
    {
        m_sline_lottery_tos data = new m_sline_lottery_tos();
        // The uint id is narrowed to a byte for the message.
        data.id = (byte)id;
        this.SendSocketMessage(data);
    }

    private void OnReponseSlineLottery(m_hdr hdr)
    {
        m_sline_lottery_toc data = hdr as m_sline_lottery_toc;
        Errors.ErrorTips(data.errno, data.strerrno);
    }

	/// <summary>
	/// The first call starts an asynchronous load and returns, and OnPanelLoaded then shows the
	/// panel. Later calls reuse the cached panel and show it only if it is closed.
	/// </summary>
	public void ShowSlinePanel()
	{
		if (slinePanel == null) {
			Singleton<ViewLoaderMgr> .Instance.Load<UISlinePanel> (AssetBundleURL.UI_SLINE_PANEL, OnPanelLoaded, true);
			return;
		}

		if(!slinePanel.IsOpen())
			slinePanel.ShowUI ();
	}

	private void OnPanelLoaded(GameObject panelGO)
	{
		slinePanel = panelGO.GetComponent<UISlinePanel>();

		// The panel is parented under the dynamic UI layer. Zeroing both offsets makes its rect
		// match its anchors.
		GameUtility.AddChild (GameUI.dynamicPanel, panelGO.gameObject, true);
		RectTransform panelRectTrans = panelGO.GetComponent<RectTransform>();
		panelRectTrans.offsetMax = Vector2.zero;
		panelRectTrans.offsetMin = Vector2.zero;
		slinePanel.ShowUI ();

        // The first-visit tutorial check runs only after the first load, not on later reopenings.
        CheckCreateTip();
    }

    public void CheckCreateTip()
    {
        // The key joins the role id with a fixed suffix, so the tutorial shows once per role in
        // this device's PlayerPrefs. Any non-empty stored value suppresses it.
        string isFirst = PlayerPrefs.GetString(Singleton<Global>.Instance.role.id + "sline_panel");
        if (string.IsNullOrEmpty(isFirst))
        {
            PlayerPrefs.SetString(Singleton<Global>.Instance.role.id + "sline_panel", "true");

            ShowCreateTip();
        }
    }

    private void ShowCreateTip()
    {
        BaseController<GuildController>.Instance.ShowGuildTutorialPanel(UIGuildTutorialPanel.TYPE_SLINE);
    }

    public void ShowSlineSetPanel()
    {
        if (slineSetPanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UISlineSetPanel>(AssetBundleURL.UI_SLINE_SET_PANEL, OnSetPanelLoaded, true);
            return;
        }

        if (!slineSetPanel.IsOpen())
            slineSetPanel.ShowUI();

        // Show is called every time, whether or not the panel was already open.
        slineSetPanel.Show();
    }

    private void OnSetPanelLoaded(GameObject panelGO)
    {
        slineSetPanel = panelGO.GetComponent<UISlineSetPanel>();

        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRectTrans = panelGO.GetComponent<RectTransform>();
        panelRectTrans.offsetMax = Vector2.zero;
        panelRectTrans.offsetMin = Vector2.zero;
        slineSetPanel.ShowUI();

        slineSetPanel.Show();
    }

    /// <summary>
    /// Holds the set id across the asynchronous load, because OnSetRenamePanelLoaded receives only
    /// the GameObject.
    /// </summary>
    private int _tempSet;
    public void ShowSetRenamePanel(int set)
    {
        _tempSet = set;
        if (slineSetRenamePanel == null)
        {
            Singleton<ViewLoaderMgr>.Instance.Load<UISlineSetResetNamePanel>(AssetBundleURL.UI_SLINE_SET_RENAME_PANEL, OnSetRenamePanelLoaded, true);
            return;
        }

        if (!slineSetRenamePanel.IsOpen())
            slineSetRenamePanel.ShowUI();

        slineSetRenamePanel.Show(_tempSet);
    }

    private void OnSetRenamePanelLoaded(GameObject panelGO)
    {
        slineSetRenamePanel = panelGO.GetComponent<UISlineSetResetNamePanel>();

        GameUtility.AddChild(GameUI.dynamicPanel, panelGO.gameObject, true);
        RectTransform panelRectTrans = panelGO.GetComponent<RectTransform>();
        panelRectTrans.offsetMax = Vector2.zero;
        panelRectTrans.offsetMin = Vector2.zero;
        slineSetRenamePanel.ShowUI();
        slineSetRenamePanel.Show(_tempSet);
    }
}
