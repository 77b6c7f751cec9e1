/*
 * Decides when the login reward panel opens, and opens it. After login it checks the login-award
 * party's show conditions. If they fail, it listens for role level changes and for the login panel
 * being shown, and rechecks on each event until they pass. The award and seven-day panel events
 * store the party id in currentParty and use one shared panel, which is loaded on first use and
 * then reused. The static state and curDay are read by the show checks, and maxDay is written by
 * them.
 */
using Game;
using UnityEngine;

public class LoginAwardController : BaseController<LoginAwardController>
{
    public static int curDay;
    /// <summary>
    /// A value of 3 makes OnPartyDataUpdate open the panel automatically. A value of 4, with curDay
    /// at or past the configured day count, hides the award.
    /// </summary>
    public static uint state;
    public static uint maxDay;
    private int currentParty;
    private UILoginAwardPanel loginAwardPanel;
    private bool hasShow = false;

    protected override void InitListeners()
    {
        base.InitListeners();
        GameDispatcher.AddEventListener<int>("SHOW_LOGIN_AWARD_PANEL", ShowLoginAward);
        GameDispatcher.AddEventListener<int>("SHOW_LOGIN_SEVEN_PANEL", ShowLoginSeven);
        GameDispatcher.AddEventListener("LOGIN_SUCC", OnloginSucc);
    }

    private void OnloginSucc()
    {
        var party = Singleton<PartyDataMgr>.Instance.GetPartyConfig(PartyDataMgr.LOGIN_AWARD_ID);
        // The two listeners are added only when the conditions are not yet met. If they already
        // pass, nothing opens here.
        if (!ConditionUtil.CheckCondition(party.show_conds))
        {
            GameDispatcher.AddEventListener("ROLE_LV_CHANGE", OnRoleLvChange);
            GameDispatcher.AddEventListener("LOGIN_PANEL_SHOWED", OnLoginPanelShowed);
        }
    }

    private void OnRoleLvChange()
    {
        var party = Singleton<PartyDataMgr>.Instance.GetPartyConfig(PartyDataMgr.LOGIN_AWARD_ID);
        if (ConditionUtil.CheckCondition(party.show_conds))
        {
            OnPartyDataUpdate();
            // Each handler removes only its own listener once the conditions pass, so the other
            // one keeps listening.
            GameDispatcher.RemoveEventListener("ROLE_LV_CHANGE", OnRoleLvChange);
        }
    }

    private void OnLoginPanelShowed()
    {
        var party = Singleton<PartyDataMgr>.Instance.GetPartyConfig(PartyDataMgr.LOGIN_AWARD_ID);
        if (ConditionUtil.CheckCondition(party.show_conds))
        {
            OnPartyDataUpdate();
            GameDispatcher.RemoveEventListener("LOGIN_PANEL_SHOWED", OnLoginPanelShowed);
        }
    }

    private void OnPartyDataUpdate()
    {
        // Opens automatically only when the award is still showable and state is 3.
        if (CheckShowLoginAward())
        {
            if (state == 3)
            {
                ShowLoginAward(PartyDataMgr.LOGIN_AWARD_ID);    //若可领，自动打开登录领奖面板
            }
        }
    }

    public bool CheckShowLoginAward()
    {
        var party = Singleton<PartyDataMgr>.Instance.GetPartyConfig(PartyDataMgr.LOGIN_AWARD_ID);
        // maxDay is refreshed before the checks, so it changes even when false is returned.
        // item_args must be a plain decimal number, or uint.Parse throws. Example: with item_args
        // "7" and state 4, curDay 7 gives false and curDay 5 gives true.
        maxDay = uint.Parse(party.item_args);
        if (!ConditionUtil.CheckCondition(party.show_conds)) return false;              //显示条件
        if (state == 4 && curDay >= int.Parse(party.item_args)) return false;

        return true;
    }

    public bool CheckShowLoginSeven(int id)
    {
        var config = Singleton<PartyDataMgr>.Instance.GetPartyConfig(id);
        p_party party = Singleton<PartyDataMgr>.Instance.GetParty(id);
        // Without live party data the seven-day award is never shown. Otherwise the same day-count
        // rule as CheckShowLoginAward is applied to the first party item's id and state.
        if (party != null)
        {
            maxDay = uint.Parse(config.item_args);
            if (!ConditionUtil.CheckCondition(config.show_conds)) return false;              //显示条件
            if (party.items[0].state == 4 && party.items[0].id >= int.Parse(config.item_args)) return false;        //领取状态
            return true;
        }
        return false;
    }

    private void ShowLoginAward(int id)
    {
        // currentParty must be set before ShowLoginAwardPanel, which reads it both right away and
        // in the load callback.
        currentParty = id;
        ShowLoginAwardPanel();
        hasShow = true;
    }

    private void ShowLoginSeven(int id)
    {
        currentParty = id;
        ShowLoginAwardPanel();
    }

    public void ShowLoginAwardPanel()
    {
        // Nothing opens while the root login panel is inactive.
        if (!SingletonMonoBehaviour<UIRoot>.Instance.loginPanel.activeSelf)
        {
            return;
        }
        if (this.loginAwardPanel == null)
        {
            // On first use the panel is loaded asynchronously, and OnPanelLoaded finishes showing
            // it with currentParty.
            Singleton<ViewLoaderMgr>.Instance.Load<UILoginAwardPanel>(AssetBundleURL.UI_LOGIN_AWARD_PANEL_PATH, OnPanelLoaded);
        }
        else
        {
            // A reused panel is reopened if it was closed, then refreshed for the current party.
            if (!this.loginAwardPanel.IsOpen())
            {
                this.loginAwardPanel.ShowUI();
            }
            this.loginAwardPanel.Show(currentParty);
        }
    }

    void OnPanelLoaded(GameObject panelGO)
    {
        loginAwardPanel = panelGO.GetComponent<UILoginAwardPanel>();
        // Parents the loaded panel under the dynamic UI layer before filling it.
        GameUtility.AddChild(GameUI.dynamicPanel, loginAwardPanel.gameObject);
        RectTransform rectTrans = panelGO.GetComponent<RectTransform>();
        loginAwardPanel.Show(currentParty);
    }
}
