/*
 * Shows the growth guide: a list of level missions built once in Awake and, for the selected one,
 * its level titles, up to two gift rewards and a claim button. Selecting an entry runs
 * OnSelectedChange, which looks up the live mission by config id. While the panel is shown,
 * MISSION_UPDATE for that mission re-runs it, and the claim button sends a commit request for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class UIGrowupGuidePanel : BaseUI
{
    private GUIDataGridII growLvItems;

    private GUIGoodsItem giftGoods1;
    private GUIGoodsItem giftGoods2;
    private Text giftGoodsName1;
    private Text giftGoodsName2;

    private Button giftGetBtn;

    private Text giftTitle;
    private Text lvUnlockTitle;
    private Text lvMissionTitle;

    private MissionConfig mission;
    private p_mission missionData;

    private void Awake()
    {

        PropsProxy propsProxy = this.GetComponent<PropsProxy>();
        growLvItems = propsProxy.Get<GUIDataGridII>("LvGrowupList");
        growLvItems.tableItemRenderer = typeof(UIGrowupLvItem);
        growLvItems.selectedChangeHandler = OnSelectedChange;


        giftGoods1 = propsProxy.GetGameObject("UIGoodsItemLeft").AddComponent<GUIGoodsItem>();
        giftGoods2 = propsProxy.GetGameObject("UIGoodsItemRight").AddComponent<GUIGoodsItem>();

        giftGoodsName1 = propsProxy.Get<Text>("NameTextLeft");
        giftGoodsName2 = propsProxy.Get<Text>("NameTextRight");
        giftTitle = propsProxy.Get<Text>("LvGiftTitle");

        giftGetBtn = propsProxy.Get<Button>("LvGiftGetBtn");
        lvUnlockTitle = propsProxy.Get<Text>("LvUnlockTitle");
        lvMissionTitle = propsProxy.Get<Text>("LvMissionTitle");

        // The list comes from config rows only, so entries show even when the player has no live
        // mission for them.
        growLvItems.dataProvider = Singleton<MissionDataMgr>.Instance.GetGrowupGuideMissions().ToArray();
        giftGetBtn.AddListener(OnGetLvGift);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Selects the entry for the role's level, clamped to the list bounds. Level 2 maps to
        // index 0 and level 5 to index 3, and level 1 also clamps to 0.
        int index = Singleton<Global>.Instance.role.lv - 2;
        growLvItems.selectIndex = Mathf.Clamp(index, 0, ((object[])growLvItems.dataProvider).Length - 1);
        growLvItems.GoToItem(growLvItems.selectIndex + 1);
        
        // Subscribing here and removing in CloseUI keeps updates flowing only while the panel is
        // open.
        GameDispatcher.AddEventListener<p_mission>("MISSION_UPDATE", OnMissionUpdate);
    }

    public override void CloseUI(bool playSound = false)
    {
        base.CloseUI(playSound);
        GameDispatcher.RemoveEventListener<p_mission>("MISSION_UPDATE", OnMissionUpdate);
    }

    private void OnMissionUpdate(p_mission m)
    {
        if (m != null && missionData != null && m.id == missionData.id)
        {
            // Re-running the selection with the cached config fetches the replacement mission
            // object, because UpdateMission swaps the list entry rather than editing it.
            OnSelectedChange(mission);
        }
    }

    private void OnGetLvGift()
    {
        // Without a live mission for the selected config there is nothing to commit, so the click
        // is ignored.
        if (missionData != null)
        {
            BaseController<MissionController>.Instance.RequestMissionCommit(missionData.id);
        }
    }

    private void OnSelectedChange(object args)
    {
        // Cleared first so a config without a live mission does not keep the previous mission's
        // data and button.
        missionData = null;
        mission = args as MissionConfig;
        if (mission != null)
        {
            missionData = Singleton<MissionDataMgr>.Instance.GetMission(mission.id);
            lvUnlockTitle.text = string.Format("Lv.{0} 解锁功能", mission.lv);
            lvMissionTitle.text = string.Format("Lv.{0} 等级任务", mission.lv);
            giftTitle.text = string.Format("Lv.{0} 等级礼包",  mission.lv);

            // The claim button shows only for a live mission in state 3.
            GameUtility.SetActiveSelf(giftGetBtn.gameObject, missionData != null && missionData.state == 3);

            List<string[]> coins = ConditionUtil.ParseCondition(mission.coins);
            // Both slots are hidden before filling so a one-entry reward leaves the second slot
            // empty. With no entries the slots keep their previous contents, and only the first
            // two entries are ever shown.
            if (coins.Count > 0)
            {
                GameUtility.SetActiveSelf(giftGoods1.gameObject, false);
                GameUtility.SetActiveSelf(giftGoods2.gameObject, false);
                for (int i = 0; i < coins.Count; i++)
                {
                    if (i == 0)
                    {
                        // A type 5 entry gives a goods id and count, so fields 5, 1001, 2 show
                        // goods 1001 with count 2. Other types name a coin whose goods type id
                        // supplies the icon, with the count in the second field.
                        if (int.Parse(coins[i][0]) == 5)
                        {
                            GameUtility.SetActiveSelf(giftGoods1.gameObject, true);
                            GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(coins[i][1]));
                            uint num = (uint)uint.Parse(coins[i][2]);
                            SetLvGiftItem(giftGoods1, giftGoodsName1, goodsData, num);

                        }
                        else
                        {
                            GameUtility.SetActiveSelf(giftGoods1.gameObject, true);
                            CoinData coinData = Singleton<Global>.Instance.GetCoin(uint.Parse(coins[i][0]));
                            GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinData.typeid);
                            uint num = uint.Parse(coins[i][1]);
                            SetLvGiftItem(giftGoods1, giftGoodsName1, goodsData, num);
                        }
                    }
                    else if (i == 1)
                    {
                        // Same parsing as the first slot, filling the right-hand item.
                        if (int.Parse(coins[i][0]) == 5)
                        {
                            GameUtility.SetActiveSelf(giftGoods2.gameObject, true);
                            GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(int.Parse(coins[i][1]));
                            uint num = (uint)uint.Parse(coins[i][2]);
                            SetLvGiftItem(giftGoods2, giftGoodsName2, goodsData, num);

                        }
                        else
                        {
                            GameUtility.SetActiveSelf(giftGoods2.gameObject, true);
                            CoinData coinData = Singleton<Global>.Instance.GetCoin(uint.Parse(coins[i][0]));
                            GoodsData goodsData = Singleton<GoodsDataMgr>.Instance.GetGoodsDataById(coinData.typeid);
                            uint num = uint.Parse(coins[i][1]);
                            SetLvGiftItem(giftGoods2, giftGoodsName2, goodsData, num);
                        }

                    }
                }
            }

        }
    }

    private void SetLvGiftItem(GUIGoodsItem item, Text nameText, GoodsData goodsData, uint num)
    {
        item.data = goodsData;
        item.SetIcon(goodsData.icon);
        item.SetFrame(goodsData.color);
        // The label puts the name above the count, so a count of 2 shows the name, a new line,
        // then X2.
        nameText.text = string.Format("{0}\nX{1}", goodsData.name, num);
    }
}
