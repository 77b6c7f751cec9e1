/*
 * Builds a debug and GM command panel: Awake looks up every widget by name through PropsProxy,
 * fills the command dropdown and wires all button and dropdown handlers. Most commands become "@gm
 * ..." text sent through ChatController's chat channel, while career switch, leaving, scene entry,
 * music and frame-rate actions call other managers directly. Log lines gather in GMMsg, and each
 * change copies the list into the ScrollView grid. InitServerList does nothing until Awake has
 * run. GMPanelButton lets the hide button be dragged around inside the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;
using System.Collections.Generic;
using DG.Tweening;

public class UIGMCmdPanel : BaseUI
{
    /// <summary>
    /// Static flag flipped by the E key in Update and logged on each flip.
    /// </summary>
    public static bool SHOW_DEBUG_ERROR = false;
    public InputField mNetLazyInput;
    public Button mApplyNetLazyBtn; //apply delay
    public Button mApplyAjustPosBtn;
    public InputField GMInput;
    public Button GMSendBtn;
    public Button CleanBtn;
    public Button HideBtn;
    public Button StasBtn;
    public Text StasBtnText;
    public GameObject GO;
    public GameObject stasPanel;
    public Dropdown GMDropDown;
    public InputField GMCMDInput;
    public Button GMCMDSendBtn;
    public Dropdown LanguageDropDown;

    private Dropdown mDropDown_ServerList;
    private GUIDataGridII ScrollView;
    /// <summary>
    /// Set from the typed value by OnApplyNetLazy, then counted down by frame time in Update until
    /// it reaches zero or just below.
    /// </summary>
    protected float mNetLazyTick;
    /// <summary>
    /// Backing list for the message grid; the grid only ever sees array copies of it.
    /// </summary>
    List<string> GMMsg = new List<string>();

    private GameObject QuickBtns;
    /// <summary>
    /// Set at the end of Awake; InitServerList checks it because the server dropdown is only looked
    /// up in Awake.
    /// </summary>
    private bool mAwakeInit;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        // Every lookup is by name, so each key must match a child registered on the prefab's
        // PropsProxy.
        PropsProxy _PropsProxy = GetComponent<PropsProxy>();
        mNetLazyInput = _PropsProxy.Get<InputField>("NetLazy");
        mApplyNetLazyBtn = _PropsProxy.Get<Button>("NetLazyBtn");
        mApplyAjustPosBtn = _PropsProxy.Get<Button>("AjustPosBtn");
        Button DisconnectBtn = _PropsProxy.Get<Button>("DisConnectBtn");

        GMInput = _PropsProxy.Get<InputField>("GMInput");
        GMSendBtn = _PropsProxy.Get<Button>("GMSendBtn");
        CleanBtn = _PropsProxy.Get<Button>("CleanBtn");
        HideBtn = _PropsProxy.Get<Button>("HideBtn");

        StasBtn = _PropsProxy.Get<Button>("StasBtn");
        StasBtnText = StasBtn.GetComponentInChildren<Text>();
        stasPanel = _PropsProxy.GetGameObject("StasPanel");
        // The stats panel component is added at runtime and given its text widget here.
        var m_panel = stasPanel.AddComponent<UIStatsPanel>();
        m_panel.mText = _PropsProxy.Get<Text>("StasText");

        // Dragging the hide button moves it, with positions measured in this panel's rect.
        var btn = HideBtn.gameObject.AddComponent<GMPanelButton>();
        btn.Go = this.gameObject;

        GO = _PropsProxy.GetGameObject("GO");
        HideBtn.onClick.AddListener(OnHideBtnClick);
        CleanBtn.onClick.AddListener(OnCleanBtnClick);
        GMSendBtn.onClick.AddListener(OnGMSendBtnClick);
        StasBtn.onClick.AddListener(OnOpenStasPanel);

        GMCMDInput = _PropsProxy.Get<InputField>("GMCMDInput");
        GMCMDSendBtn = _PropsProxy.Get<Button>("GMCMDSendBtn");
        GMDropDown = _PropsProxy.Get<Dropdown>("GMDropDown");
        GMCMDSendBtn.onClick.AddListener(OnGMCMDSendBtnClick);
        LanguageDropDown = _PropsProxy.Get<Dropdown>("LanguageDropDown");
        LanguageDropDown.onValueChanged.AddListener(OnLanguageChange);
        // These option texts must match the case labels in OnGMCMDSendBtnClick exactly, because
        // that method switches on the dropdown's caption text.
        List<Dropdown.OptionData> DropList = new List<Dropdown.OptionData>();
        DropList.Add(new Dropdown.OptionData() { text = "无限怒气" });
        DropList.Add(new Dropdown.OptionData() { text = "等级" });
        DropList.Add(new Dropdown.OptionData() { text = "设置时间" });
        DropList.Add(new Dropdown.OptionData() { text = "血量" });
        DropList.Add(new Dropdown.OptionData() { text = "金币" });
        DropList.Add(new Dropdown.OptionData() { text = "钻石" });
        DropList.Add(new Dropdown.OptionData() { text = "数码蛋" });
        DropList.Add(new Dropdown.OptionData() { text = "强化点" });
        DropList.Add(new Dropdown.OptionData() { text = "设置职业" });
        DropList.Add(new Dropdown.OptionData() { text = "更新配置" });
        DropList.Add(new Dropdown.OptionData() { text = "重启" });
        DropList.Add(new Dropdown.OptionData() { text = "播放音乐" });
        DropList.Add(new Dropdown.OptionData() { text = "FPS" });
        DropList.Add(new Dropdown.OptionData() { text = "进入场景" });
        GMDropDown.AddOptions(DropList);

        QuickBtns = _PropsProxy.GetGameObject("QuickBtns");
        // Each child of QuickBtns gets the same click handler, which tells buttons apart by their
        // child Text label.
        for (int i = 0; i < QuickBtns.transform.childCount; i++)
        {
            EventTriggerListener.Get(QuickBtns.transform.GetChild(i).gameObject).OnClick = OnQuickBtnClick;
        }
        mApplyNetLazyBtn.onClick.AddListener(OnApplyNetLazy);
        DisconnectBtn.onClick.AddListener(OnDisConnect);
        ScrollView = _PropsProxy.Get<GUIDataGridII>("Scroll View");
        ScrollView.tableItemRenderer = typeof(GMCMDListItem);
        
        mDropDown_ServerList = _PropsProxy.Get<Dropdown>("DropDown_ServerList");
        mAwakeInit = true;
    }

    /// <summary>
    /// A button without a Text child, or with a label not listed here, does nothing. The first case
    /// sends two GM commands in sequence.
    /// </summary>
    private void OnQuickBtnClick(GameObject go)
    {
        var text = go.GetComponentInChildren<Text>();
        string s = string.Empty;
        if (text != null)
        {
            switch(text.text)
            {
                case "点我无敌": s = "@gm vlv 30 8 8";BaseController<ChatController>.Instance.ChatInChannel(s); s = "@gm buff 1000 10000000"; BaseController<ChatController>.Instance.ChatInChannel(s); break;
                case "退出场景": BaseController<SceneController>.Instance.RequestLeaveGame(); break;
                case "结束战斗": s = "@gm timeout 2"; BaseController<ChatController>.Instance.ChatInChannel(s); break;
                case "打印通信": AddGMMsg( Singleton<DebugMgr>.Instance.LogToArray()); break;
            }
        }
    }

    public void InitServerList()
    {
        if (!mAwakeInit) return;
        var list = Singleton<ServerListMgr>.Instance.serverList;
        mDropDown_ServerList.ClearOptions();
        if (list != null)
        {
            List<Dropdown.OptionData> DropList = new List<Dropdown.OptionData>();
            for (int i = 0; i < list.Length; i++)
            {
                DropList.Add(new Dropdown.OptionData() { text = list[i].name });
            }
            mDropDown_ServerList.AddOptions(DropList);
        }
        // Picking a server from this dropdown starts a connection straight away.
        mDropDown_ServerList.onValueChanged.AddListener(OnSelectServerChange);
    }

    void OnSelectServerChange(int value)
    {
        var index = value;
        // Option i was built from serverList[i] in InitServerList, so the dropdown index maps
        // directly onto the array.
        var serverdata = Singleton<ServerListMgr>.Instance.serverList[index];
        SingletonMonoBehaviour<HttpServerListRequest>.Instance.SaveSelectServer(serverdata.id);
        Singleton<ServerListMgr>.Instance.currentSelectedServer = serverdata;
        FNSdk.current.LogSelectServer("", "", serverdata.id.ToString());
        BaseController<LoginController>.Instance.BeginConnect();
    }

    private void OnLanguageChange(int index)
    {
        // The caption text of the selected language is used as the key for ConfigManager.GetText.
        // A new pack is loaded and only then made current.
        var v = ((string)LanguageDropDown.captionText.text).ToString();
        
     
        LanguagePack pack = new LanguagePack();
        LanguageMgr.LoadLanguage(ConfigManager.Instance.GetText(v),pack);
        LanguageMgr.current = pack;
    }

    private void OnGMSendBtnClick()
    {
        BaseController<ChatController>.Instance.ChatInChannel(GMInput.text);
    }

    private void OnGMCMDSendBtnClick()
    {
        string s = string.Empty;
        switch(GMDropDown.captionText.text)
        {
            case "等级": s = "@gm vlv " + GMCMDInput.text;break;
            case "更新配置": s = "@gm update";break;
            case "设置时间": s = "@gm timeout " + GMCMDInput.text; break;
            case "重启": s = "@gm restart";break;
            case "金币": s = "@gm coin 3 " + GMCMDInput.text; break;
            case "钻石": s = "@gm coin 1 " + GMCMDInput.text; break;
            case "数码蛋": s = "@gm coin 14 " + GMCMDInput.text; break;
            case "无限怒气": s = "@gm buff 1000 10000000"; break;
            case "强化点": s = "@gm insf " + GMCMDInput.text;break;
            case "血量": s = "@gm hp " + GMCMDInput.text; break;
            // Sends a socket message instead of chat text and returns before the chat send. Input
            // that byte.Parse rejects, such as "300" or "abc", returns without leaving the game.
            case "设置职业":
                var msg = new m_carrer_switch_tos();
                try
                {
                    msg.id = (byte)byte.Parse(GMCMDInput.text);
                }
                catch (System.Exception) {
                    return;
                    
                }
                // The scene is left first, then the career switch message goes out through the GM
                // socket.
                BaseController<SceneController>.Instance.RequestLeaveGame();
                BaseController<GameController>.Instance.SendGMSocket(msg);
                return;
            // These three cases break with s still empty, so the chat call below still runs with
            // an empty string.
            case "播放音乐":
                SoundManager.Instance.PlayMusic(GMCMDInput.text,     true,true);
                break;
            case "FPS":
                ApplicationManager.SetFrameCount(int.Parse(GMCMDInput.text));
                break;
            case "进入场景":
                BaseController<LoginController>.Instance.LoginWithStartGame(uint.Parse(GMCMDInput.text), true, true);
                break;
        }
        // A caption that matches no case also reaches here with an empty string.
        BaseController<ChatController>.Instance.ChatInChannel(s);
    }

    private void OnDisConnect()
    {
        NetSocketManager.Instance.Disconnect(); 
    }

    private void OnApplyNetLazy()
    {
        mNetLazyTick = float.Parse(mNetLazyInput.text);
    }

    public void AddGMMsg(string msg)
    {
        GMMsg.Add(msg);
        // A new array is built on every add, so the grid gets a full snapshot; GoToEnd keeps the
        // newest line in view.
        ScrollView.dataProvider = GMMsg.ToArray();
        ScrollView.GoToEnd();
    }

    public void AddGMMsg(List<string> msgs)
    {
        GMMsg.AddRange(msgs);
        ScrollView.dataProvider = GMMsg.ToArray();
        ScrollView.GoToEnd();
    }

    private void OnCleanBtnClick()
    {
        GMMsg.Clear();
        // Pushes an empty array so the grid empties too.
        ScrollView.dataProvider = GMMsg.ToArray();
        ScrollView.GoToEnd();
    }

    private void OnHideBtnClick()
    {
        GO.SetActive(!GO.activeSelf);
    }

    private void OnOpenStasPanel()
    {
        // GO and the stats panel are toggled separately, so they swap only while they start in
        // opposite states. The button text and ApplicationManager.showStats follow the stats
        // panel's new state.
        GO.SetActive(!GO.activeSelf);
        stasPanel.SetActive(!stasPanel.activeSelf);
        if (stasPanel.activeSelf)
        {
            StasBtnText.text = "GM";
            ApplicationManager.showStats = true;
        }
        else
        {
            ApplicationManager.showStats = false;
            StasBtnText.text = "统计";
        }
    }

    void Update()
    {
        if (mNetLazyTick > 0)
        {
            mNetLazyTick -= Time.deltaTime;
        }

        // GetKeyUp fires once per release, so one press flips the flag once.
        if (Input.GetKeyUp(KeyCode.E))
        {
            SHOW_DEBUG_ERROR = !SHOW_DEBUG_ERROR;
            GLogger.LogError("OPEN_LOG:"+ SHOW_DEBUG_ERROR);
        }
    }

    
   
}


/// <summary>
/// Drags its own RectTransform, tracking the pointer in the coordinate space of Go's RectTransform.
/// </summary>
public class GMPanelButton : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler
{
    public GameObject Go;
    public Vector2 offset;
    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 localpoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Go.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localpoint))
        {
            // The offset keeps the grab point under the pointer: anchoredPosition (100,50) with
            // pointer at (90,40) gives offset (10,10).
            offset = GetComponent<RectTransform>().anchoredPosition - localpoint;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localpoint;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Go.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localpoint))
        {
            // Continuing that example, moving the pointer to (200,40) places the button at
            // (210,50). If the pointer maps outside the plane, the position stays as it was.
            GetComponent<RectTransform>().anchoredPosition = localpoint + offset;
        }
    }
    /// <summary>
    /// The end-drag and drop handlers are empty; they only satisfy the interfaces.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
    }
    public void OnDrop(PointerEventData eventData)
    {

    }
}
