/*
 * Notice panel with a list of notices and a content area for the selected one. Show parses a JSON
 * string whose NoticeDatas array becomes NoticeData entries, drops special entries whose activity
 * is unavailable, fills the list and selects the first row. For content_type 1, a selection shows
 * the special section whose id matches a NoticeController constant; otherwise it shows plain title
 * and text. Section buttons close the panel and dispatch the notice's event_str. NoticeData also
 * carries XMLProperty mappings and GetKey for config use.
 */
using System.Collections.Generic;
using Game;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System;

public class NoticeData : IConfig<int>
{
    [XMLProperty("id")]
    public int id;
    [XMLProperty("name")]
    public string name;
    [XMLProperty("content")]
    public string content;
    [XMLProperty("title")]
    public string title;
    [XMLProperty("event")]
    public string event_str;
    [XMLProperty("content_type")]
    public int content_type;
    [XMLProperty("party_id")]
    public int party_id;
    [XMLProperty("icon")]
    public string icon;

    /// <summary>
    /// Keyed by id for IConfig&lt;int&gt; lookups.
    /// </summary>
    public int GetKey()
    {
        return id;
    }
}

public class UINoticePanel : BaseUI
{
    /// <summary>
    /// Set on each selection change and read by the section buttons, so those buttons depend on a
    /// row having been selected.
    /// </summary>
    private NoticeData currentNotice;

    private Text mContent;
    private Button mCancelButton;
    private GUIDataGridII mNoticeList;
    private Text mNoticeTitleText;
    private GameObject ContentBG;

    private GameObject LoginAwardItem;

    private Text InfoText;
    private Button OKBtn;


    private GameObject RaceItem;
    private Button RaceEnterlButton;


    private UINoticePuzzieItem PuzzieItem;

    private UINoticeActivatedCodeItem activatedCodeItem;

    private UINoticePartyItem loginSevenItem;

    private UIDragondayItem dragondayItem;


    void Awake()
    {
        this.showType = UI_SHOW_TYPE.POP_MULTI;
        PropsProxy pp = base.gameObject.GetComponent<PropsProxy>();
        mContent = pp.Get<Text>("Content");
        mCancelButton = pp.Get<Button>("CancelButton");
        mCancelButton.AddListener(OnCancelButtonClick);
        mNoticeList = pp.Get<GUIDataGridII>("NoticeList");
        mNoticeList.tableItemRenderer = typeof(UINoticeListItem);
        // Drives the content area whenever the grid's selection changes.
        mNoticeList.selectedChangeHandler = OnSelectedChangeHandler;
        mNoticeTitleText = pp.Get<Text>("NoticeTitleText");
        ContentBG = pp.GetGameObject("ContentBG");

        LoginAwardItem = pp.GetGameObject("LoginAwardItem");
        InfoText = pp.Get<Text>("InfoText");
        OKBtn = pp.Get<Button>("EnterlButton");
        OKBtn.AddListener(OnOKBtnClick);

        RaceItem = pp.GetGameObject("RaceItem");
        RaceEnterlButton = pp.Get<Button>("RaceEnterlButton");
        RaceEnterlButton.AddListener(OnRaceEnterlButtonClick);

        // Section components are added at runtime to their prefab children. Each child needs its
        // own PropsProxy, because their Awake methods read it.
        PuzzieItem = pp.GetGameObject("PuzzieItem").AddComponent<UINoticePuzzieItem>();
        activatedCodeItem = pp.GetGameObject("ActivatedCodeItem").AddComponent<UINoticeActivatedCodeItem>();
        loginSevenItem = pp.GetGameObject("LoginSevenItem").AddComponent<UINoticePartyItem>();
        dragondayItem = pp.GetGameObject("DragondayItem").AddComponent<UIDragondayItem>();
    }

    void OnOKBtnClick()
    {
        CloseUI(false);
        // Passes party_id as the int payload, whereas the race button dispatches event_str with no
        // argument.
        GameDispatcher.Dispatch<int>(currentNotice.event_str, currentNotice.party_id);
    }

    void OnRaceEnterlButtonClick()
    {
        CloseUI(false);
        GameDispatcher.Dispatch(currentNotice.event_str);
    }

    void OnSelectedChangeHandler(object data)
    {
        NoticeData notice = data as NoticeData;
        currentNotice = notice;
        // content_type 1 hides the plain text block and shows only the section whose id matches;
        // the seven-day section matches either of its two ids. Any other content_type shows title
        // and text and hides every section.
        if (notice.content_type == 1)
        {
            // InfoText is filled for every content_type 1 notice, whichever section is visible.
            InfoText.text = notice.content;
            GameUtility.SetActiveSelf(ContentBG, false);
            GameUtility.SetActiveSelf(LoginAwardItem, currentNotice.id == NoticeController.LOGIN_AWARD_ID);

            GameUtility.SetActiveSelf(RaceItem, currentNotice.id == NoticeController.RACE_ID);
            GameUtility.SetActiveSelf(PuzzieItem.gameObject, currentNotice.id == NoticeController.PUZZIE_ID);

            GameUtility.SetActiveSelf(activatedCodeItem.gameObject, currentNotice.id == NoticeController.CODE_ID);

            GameUtility.SetActiveSelf(loginSevenItem.gameObject, currentNotice.id == NoticeController.LOGIN_SEVEN_ID || currentNotice.id == NoticeController.LOGIN_SEVEN_ID_II);
            // The seven-day section is refilled on selection because Show may have last filled it
            // from the other seven-day entry.
            if (currentNotice.id == NoticeController.LOGIN_SEVEN_ID || currentNotice.id == NoticeController.LOGIN_SEVEN_ID_II)
            {
                loginSevenItem.SetData(currentNotice);
            }

            GameUtility.SetActiveSelf(dragondayItem.gameObject, currentNotice.id == NoticeController.DRAGONDAYS_ID);
        }
        else
        {
            GameUtility.SetActiveSelf(ContentBG, true);
            GameUtility.SetActiveSelf(LoginAwardItem, false);
            GameUtility.SetActiveSelf(RaceItem, false);
            GameUtility.SetActiveSelf(PuzzieItem.gameObject, false);
            GameUtility.SetActiveSelf(activatedCodeItem.gameObject, false);
            GameUtility.SetActiveSelf(loginSevenItem.gameObject, false);
            GameUtility.SetActiveSelf(dragondayItem.gameObject, false);
            mContent.text = notice.content;
            mNoticeTitleText.text = notice.title;
        }
    }

    public void Show(string msg)
    {
        List<NoticeData> list = new List<NoticeData>();
        // Entries must sit in a NoticeDatas array at the top level of the parsed JSON.
        JsonData mData = JsonMapper.ToObject(msg);//自动解析为JsonData类型
        if (mData != null)
        {
            JsonData item = mData["NoticeDatas"];
            for (int i = 0; i < item.Count; i++)
            {
                NoticeData mNoticeData = new NoticeData();
                //解析值
                mNoticeData.id = int.Parse(GetJsonValue(item[i], "id", "0"));
                mNoticeData.name = GetJsonValue(item[i], "name", "");
                mNoticeData.icon = GetJsonValue(item[i], "icon", "");
                mNoticeData.title = GetJsonValue(item[i], "title", "");
                mNoticeData.content = GetJsonValue(item[i], "content", "");
                mNoticeData.event_str = GetJsonValue(item[i], "event_str", "");
                mNoticeData.content_type = int.Parse(GetJsonValue(item[i], "content_type", "0"));
                mNoticeData.party_id = int.Parse(GetJsonValue(item[i], "party_id", "0"));
                // Special entries are dropped when their activity is unavailable: the login award
                // as decided by LoginAwardController, the race by the role's race flag, and the
                // others when their party is missing.
                if (mNoticeData.id == NoticeController.LOGIN_AWARD_ID && !BaseController<LoginAwardController>.Instance.CheckShowLoginAward())
                {
                    continue;
                }
                if (mNoticeData.id == NoticeController.RACE_ID && Global.Instance.role.race.enable == false)
                {
                    continue;
                }

                if (mNoticeData.id == NoticeController.DRAGONDAYS_ID)
                {
                    var mDragondaysParty = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.DRAGONDAYS);
                    if (mDragondaysParty == null)
                    {
                        continue;
                    }
                }
                if (mNoticeData.id == NoticeController.PUZZIE_ID)
                {
                    var mParty = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.PUZZIE_ID);
                    if (mParty == null)
                    {
                        continue;
                    }
                }
                if (mNoticeData.id == NoticeController.LOGIN_SEVEN_ID)
                {
                    var mParty = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.LOGIN_SEVEN);
                    // Seven-day entries also need the party to be open and LoginAwardController to
                    // allow them. A kept entry fills the seven-day section straight away.
                    if (mParty == null || !Singleton<PartyDataMgr>.Instance.CheckPartyOpen(PartyDataMgr.LOGIN_SEVEN) || !BaseController<LoginAwardController>.Instance.CheckShowLoginSeven(PartyDataMgr.LOGIN_SEVEN))
                    {
                        continue;
                    }

                    if (loginSevenItem != null)
                    {
                        loginSevenItem.SetData(mNoticeData);
                    }
                }

                if (mNoticeData.id == NoticeController.LOGIN_SEVEN_ID_II)
                {
                    var mParty = Singleton<PartyDataMgr>.Instance.GetParty(PartyDataMgr.LOGIN_SEVEN_II);
                    if (mParty == null || !Singleton<PartyDataMgr>.Instance.CheckPartyOpen(PartyDataMgr.LOGIN_SEVEN_II) || !BaseController<LoginAwardController>.Instance.CheckShowLoginSeven(PartyDataMgr.LOGIN_SEVEN_II))
                    {
                        continue;
                    }

                    if (loginSevenItem != null)
                    {
                        loginSevenItem.SetData(mNoticeData);
                    }
                }

                list.Add(mNoticeData);
            }
        }
        // When parsing yields null, the grid gets an empty array. selectIndex 0 picks the first
        // entry that was kept.
        mNoticeList.dataProvider = list.ToArray();
        mNoticeList.selectIndex = 0;
    }

    private string GetJsonValue(JsonData mData, string propName, string defaultValue = "")
    {
        // An absent key logs a warning and returns the default; a present key whose value is null
        // returns the default without a warning.
        if (mData.Keys.Contains(propName))
        {
            if (mData[propName] == null)
            {
                return defaultValue;
            }
            // Values come back as strings through ToString, so callers parse numbers again.
            return mData[propName].ToString();
        }
        else
        {
            GLogger.LogWarning("JsonData can not find key : " + propName);
            return defaultValue;
        }
    }

    void OnCancelButtonClick()
    {
        CloseUI(false);
    }
}
