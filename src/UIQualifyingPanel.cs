/*
 * Shows the qualifying screen: the player's current stage, the rewards for reaching each stage
 * goal of the player's race, and entry buttons for solo and team matches. Awake resolves the
 * controls through PropsProxy, and every enable re-runs Show, so level gates and rewards reflect
 * current role data. Enabling and disabling also dispatch HIDE_LOGIN_PANEL_BAR with false and
 * true. Both entry buttons check BoxController first and, when it reports a tip, ask for
 * confirmation before closing and leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game;

public class UIQualifyingPanel : BaseUI
{
    private Button PersonalBtn;
    private Button TeamBtn;

    private Button InfoButton;

    private UIStageBigItem stageBigItem;
    private Text InfoText;
    private GUIDataTable GoodsList;

    void Awake()
    {
        showType = UI_SHOW_TYPE.POP_MULTI;

        PropsProxy proxy = GetComponent<PropsProxy>();
        PersonalBtn=proxy.Get<Button>("PersonalBtn");
        PersonalBtn.AddListener(OnPersonalBtnClick);
        TeamBtn=proxy.Get<Button>("TeamBtn");
        TeamBtn.AddListener(OnTeamBtnClick);

        this.stageBigItem = proxy.GetGameObject("UIStageBigItem").AddComponent<UIStageBigItem>();
        this.stageBigItem.ShowBgEffect();
        this.InfoText = proxy.Get<Text>("InfoText");

        GoodsList= proxy.Get<GUIDataTable>("GoodsList");
        // Rows are created as UIGoodsGainItem from the dataProvider arrays set in Show.
        GoodsList.tableItemRenderer = typeof(UIGoodsGainItem);

        InfoButton = proxy.Get<Button>("InfoButton");
        InfoButton.AddListener(OnInfoButtonClick);
    }

    void OnInfoButtonClick()
    {
        SingletonMonoBehaviour<UIPanelMgr>.Instance.ShowInfoDescPanel(Singleton<StageDataMgr>.Instance.GetInfoTip(), "升降星说明");
    }

    void OnEnable()
    {
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", false);
        Show();

    }

    void OnDisable()
    {
        GameDispatcher.Dispatch<bool>("HIDE_LOGIN_PANEL_BAR", true);
    }
    private void Show()
    {
        // Solo entry appears from role level 4 and team entry from level 5, so a level 4 role sees
        // only the personal button.
        GameUtility.SetActiveSelf(this.PersonalBtn.gameObject, Global.Instance.role.lv >= 4);
        GameUtility.SetActiveSelf(this.TeamBtn.gameObject, Global.Instance.role.lv >= 5);

        stageBigItem.SetStage(Global.Instance.role.stage_lv, Global.Instance.role.stage_xp, false);
        ConfigRace configRace= BaseController<RaceController>.Instance.GetRaceConfig(Global.Instance.role.race.id);
        if (configRace!=null)
        {
            string stages = string.Empty;
            List<Game.p_wilditem> allItems = new List<Game.p_wilditem>();
            for (int i = 0; i<configRace.goal.Count; i++)
            {
                // The stage for a goal comes from the count of its first condition, and that stage
                // is then looked up for its display name.
                int stage = configRace.goal[i].conds[0].cnt;
                ConfigStageData data = Singleton<StageDataMgr>.Instance.GetStage(stage);

                List<string[]> coins = ConditionUtil.ParseCondition(configRace.goal[i].coins);

                string coinName = string.Empty;
                // The coin name in the text comes from the first parsed coin only, even when a
                // goal grants several.
                coinName = ConditionUtil.GetCoinName(coins[0]);

                List<Game.p_wilditem> items = new List<Game.p_wilditem>();

                items = new List<Game.p_wilditem>();
                for (int j = 0; j < coins.Count; j++)
                {
                    Game.p_wilditem item = new Game.p_wilditem();
                    GoodsData goodsdata = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(ConditionUtil.GetCondtionTypeId(coins[j]));
                    // Each parsed coin entry becomes one reward item: its first field is the item
                    // type, and the id comes from the matching goods data.
                    item.type = byte.Parse(coins[j][0]);
                    item.typeid = (ushort)goodsdata.id;
                    item.cnt = (uint)ConditionUtil.GetCondtionValue(coins,uint.Parse(coins[j][0]));
                    items.Add(item);
                }
                if (coins == null)
                {
                    GoodsList.dataProvider = null;
                }
                else
                {
                    // allItems accumulates across goals, so after the loop the list holds the
                    // rewards of every goal in order.
                    allItems.AddRange(items);
                    GoodsList.dataProvider = allItems.ToArray();
                }

                // A newline is added only before entries after the first, so two goals give two
                // lines with no trailing break.
                stages += (stages.Length > 0 ? "\n" : string.Empty) + string.Format("达到{0}段位可获得<color='#FAFF71'>{1}</color>", data.name, coinName);
            }

            InfoText.text = stages;
        }
        else
        {
            InfoText.text = string.Empty;
        }
    }

    void OnPersonalBtnClick()
    {
        // When the check is true, the match starts only from the alert's OK callback. Otherwise
        // the panel closes and the solo match starts at once.
        if (BaseController<BoxController>.Instance.CheckOpenTip())
        {
            GameUI.Alert("当前宝箱位已满，进入游戏本局不会获得宝箱，是否继续", "提示", UIAlert.OK | UIAlert.CANCEL, OnPersonalBtnClickConfirm, "确定", "取消", null, true);
        }
        else
        {
            CloseUI(false);
            BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP, true, true);
        }
    }

    private void OnPersonalBtnClickConfirm(int flag, object args)
    {
        if (flag == UIAlert.OK)
        {
            CloseUI(false);
            BaseController<LoginController>.Instance.LoginWithStartGame(SceneDataManager.INDIVIDUAL_QUALIFYING_MAP, true, true);
        }
    }
    void OnTeamBtnClick()
    {
        // The team button follows the same confirm flow, but it opens the team panel for the team
        // map instead of starting a match.
        if (BaseController<BoxController>.Instance.CheckOpenTip())
        {
            GameUI.Alert("当前宝箱位已满，进入游戏本局不会获得宝箱，是否继续", "提示", UIAlert.OK | UIAlert.CANCEL, OnTeamBtnClickConfirm, "确定", "取消", null, true);
        }
        else
        {
            CloseUI(false);
            BaseController<TeamController>.Instance.ShowTeamPanel(SceneDataManager.TEAM_FIGHT_MAP);
        }
    }

    private void OnTeamBtnClickConfirm(int flag, object args)
    {
        if (flag == UIAlert.OK)
        {
            CloseUI(false);
            BaseController<TeamController>.Instance.ShowTeamPanel(SceneDataManager.TEAM_FIGHT_MAP);
        }
    }

}
