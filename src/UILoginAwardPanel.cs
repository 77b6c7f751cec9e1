/*
 * Shows a multi-day login reward party: a scrolling list of day items, three day labels, paging
 * buttons and a claim button. Show reads the party's live first item into the static curDay and
 * state, and the configured day count into maxDay, then redraws. UILoginAwardItem reads those
 * statics, so they must be set before the list's data is assigned. Claiming first shows the gained
 * goods; only on confirm does it send the claim request and close. Closing also continues the
 * first-login popup chain through PartyController.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILoginAwardPanel : BaseUI
{
    GUIDataTable AwardList;
    Button GetButton;
    Text GetButtonText;
    GameObject DayItems;
    Text InfoText;
    Button PrevBtn;
    Button NextBtn;
    List<Text> Texts;
    GUIScrollRectSnap snap;

    GUIChangeSpriteImage TitleImg;
    GUIChangeSpriteImage BG2;

    /// <summary>
    /// These statics are shared with every UILoginAwardItem, so only one set of values exists at a
    /// time.
    /// </summary>
    public static int partyId;
    public static int curDay;
    public static uint state;
    public static uint maxDay;

    /// <summary>
    /// Index of the item the snap last centred; the paging buttons move from it.
    /// </summary>
    int curIndex = 0;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;
        var props = GetComponent<PropsProxy>();
        AwardList = props.Get<GUIDataTable>("AwardList");
        AwardList.tableItemRenderer = typeof(UILoginAwardItem);
        AwardList.selectedChangeHandler = OnSelectedChangeHandler;
        snap = AwardList.gameObject.AddComponent<GUIScrollRectSnap>();
        snap.movementType = ScrollRect.MovementType.Clamped;
        snap.onCenter += OnSnapCenter;

        GetButton = props.Get<Button>("GetButton");
        GetButton.AddListener(OnGetBtnClick);
        GetButtonText = GetButton.gameObject.GetComponentInChildren<Text>();
        InfoText = props.Get<Text>("InfoText");

        PrevBtn = props.Get<Button>("PrevBtn");
        PrevBtn.AddListener(OnPrevBtnClick);
        NextBtn = props.Get<Button>("NextBtn");
        NextBtn.AddListener(OnNextBtnClick);

        TitleImg = props.Get<GUIChangeSpriteImage>("TitleImg");
        BG2 = props.Get<GUIChangeSpriteImage>("BG2");
        DayItems = props.GetGameObject("DayItems");
        // Only children named ItemText are kept, in the order GetComponentsInChildren returns
        // them. UpdateTexts needs at least three.
        var texts = DayItems.GetComponentsInChildren<Text>();
        Texts = new List<Text>();
        for (int i = 0; i < texts.Length;i++ )
        {
            if (texts[i].name == "ItemText")
            {
                Texts.Add(texts[i]);
            }
        }
    }

    void OnSnapCenter(int index)
    {
        curIndex = index;
        // With maxDay 7, Prev is hidden at index 0 and 1, and Next at index 5 and above.
        GameUtility.SetActiveSelf(PrevBtn.gameObject, index > 1);
        GameUtility.SetActiveSelf(NextBtn.gameObject, index < (int)maxDay - 2);
        UpdateTexts(index);
    }

    void UpdateTexts(int index)
    {
        // Labels start at index but never below 1. Example: index 0 and index 1 both give 1, 2, 3;
        // index 5 gives 5, 6, 7.
        index = Mathf.Max(index, 1);
        Texts[0].text = (index).ToString();
        Texts[1].text = (index + 1).ToString();
        Texts[2].text = (index + 2).ToString();
    }

    public void Show(int party)
    {
        partyId = party;
        var pa = Singleton<PartyDataMgr>.Instance.GetParty((int)partyId);
        // The first live item's id is the current day, and its state is the claim state.
        curDay = pa.items[0].id;
        state = pa.items[0].state;
        var pConfig = Singleton<PartyDataMgr>.Instance.GetPartyConfig(partyId);
        maxDay = uint.Parse(pConfig.item_args);
        // Turns literal backslash-n sequences in the configured text into real line breaks.
        InfoText.text = Singleton<PartyDataMgr>.Instance.GetPartyConfig(partyId).content.ToString().Replace("\\n", "\n");
        if (partyId == PartyDataMgr.LOGIN_AWARD_ID)
        {
            TitleImg.SetSprite(partyId.ToString());
            BG2.SetSprite(partyId.ToString());
        }
        else if (partyId == PartyDataMgr.LOGIN_SEVEN
            || partyId == PartyDataMgr.LOGIN_SEVEN_II)
        {
            // Both seven-day variants use LOGIN_SEVEN's title and background sprites. Other ids
            // leave the sprites unchanged.
            TitleImg.SetSprite(PartyDataMgr.LOGIN_SEVEN.ToString());
            BG2.SetSprite(PartyDataMgr.LOGIN_SEVEN.ToString());
        }
        UpdateUI();
    }

    void OnEnable()
    {
        // While the panel is visible, party data updates redraw it from the static values last set
        // by Show.
        GameDispatcher.AddEventListener("PARTY_DATA_UPDATE", UpdateUI);
    }

    void OnDisable()
    {
        GameDispatcher.RemoveEventListener("PARTY_DATA_UPDATE", UpdateUI);
    }

    static Color selectedColor = new Color(197f / 255, 104f / 255, 9f / 255);
    static Color normalColor = new Color(116f/255,116f/255,116f/255);

    void UpdateUI()
    {
        UpdateAwardList();
        var PConfig = Singleton<PartyDataMgr>.Instance.GetPartyConfig(partyId);
        // The button is clickable only in state 3. Otherwise it reads as already claimed once
        // curDay reaches the configured count, and as come back tomorrow before that. Example:
        // with a count of 7 and state 4, curDay 7 shows claimed and curDay 4 shows tomorrow.
        GetButton.SetEnabled(state == 3);
        if (state == 3)
        {
            GetButtonText.text = "领取";
            GetButtonText.color = selectedColor;
        }
        else
        {
            if (curDay >= int.Parse(PConfig.item_args))
            {
                GetButtonText.text = "已领取";
                GetButtonText.color = normalColor;
            }
            else
            {
                GetButtonText.text = "明天来领";
                GetButtonText.color = normalColor;
            }
        }
    }

    void UpdateAwardList()
    {
        var PConfig = Singleton<PartyDataMgr>.Instance.GetPartyConfig((partyId));
        AwardList.dataProvider = Singleton<PartyDataMgr>.Instance.GetPartyConfig((partyId)).items.ToArray();
        // Child positions are refreshed after new data is set and before any jump.
        snap.UpdateChildPos();
        // Day 1 jumps to index 1 with labels 1, 2, 3. The last day jumps to curDay - 2 with labels
        // ending on it; for example, day 7 gives index 5 and labels 5, 6, 7. Other days jump to
        // curDay - 1 and leave the labels alone here.
        if (curDay == 1)
        {
            snap.GoToIndex(curDay);
            UpdateTexts(curDay - 1);
        }
        else if(curDay == int.Parse(PConfig.item_args))
        {
            snap.GoToIndex(curDay - 2);
            UpdateTexts(curDay - 2);
        }
        else
        {
            snap.GoToIndex(curDay - 1);
        }
    }

    void OnGetBtnClick()
    {
        // Rewards come from the configured item for curDay. Each coins entry becomes a p_wilditem:
        // type from its first field, typeid cut to ushort, and count from GetCondtionValue.
        var pitem = Singleton<PartyDataMgr>.Instance.GetPartyItemConfig(partyId, curDay);
        var condtionList = ConditionUtil.ParseCondition(pitem.coins);
        List<p_wilditem> wilditemList = new List<p_wilditem>();
        for(int i = 0 ; i < condtionList.Count ; i++)
        {
            var wilditem = new p_wilditem();
            wilditem.type = byte.Parse(condtionList[i][0]);
            wilditem.typeid = (ushort)ConditionUtil.GetCondtionTypeId(condtionList[i]);
            wilditem.cnt = (uint)ConditionUtil.GetCondtionValue(condtionList, uint.Parse(condtionList[i][0]));
            wilditemList.Add(wilditem);
        }
        // The claim request is sent only if the gain panel's confirm callback runs.
        BaseController<PackController>.Instance.ShowGoodsGainPanel(wilditemList, () =>
        {
            BaseController<PartyController>.Instance.RequestPartyRecy(partyId, curDay);
            CloseUI();
        }, "确定", "恭喜你获得");
    }

    void OnSelectedChangeHandler(object data)
    {
    }

    void OnPrevBtnClick()
    {
        snap.GoToIndex(curIndex - 1);
    }

    void OnNextBtnClick()
    {
        snap.GoToIndex(curIndex + 1);
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        // Closing this panel resumes the first-login popup sequence.
        BaseController<PartyController>.Instance.CheckFistLoginPopList();
    }
}
