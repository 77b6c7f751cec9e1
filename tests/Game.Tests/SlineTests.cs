/*
 * Walks the badge lineup screens against the sline.json server: the first opening's tutorial,
 * placing a badge into a slot, intensifying a slot line, then unlocking, using and renaming lineup
 * sets, and finally drawing, buying, selling and batch-selling badges. Each step clicks a path,
 * waits for the text the next panel should show and reads the request the click sent, so the
 * checks follow the order of the clicks. The last part loads two views back to back and checks how
 * the loader reports the second while the first is still being handed over.
 */
using UnityEngine;
using Xunit;

public class SlineTests
{
    [Fact]
    public void TheLineupTakesBadgesIntoSlotsIntensifiesAndItsSetsAreUnlockedUsedAndRenamed()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("sline.json"))
        {
            TestSignIn.ToLobby();
            // The red dot: the bag holds what intensifying the first slot line takes.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/EquipBtn/Point") != null));
            // The first opening goes through a three-page tutorial: two clicks on NextBtn reach
            // the last page, whose button label changes, and a third click closes it.
            ProgressionSteps.Click("LoginPanel/EquipBtn");
            ProgressionSteps.WaitFor("UIGuildTutorialPanel", "NextBtn  [Button]  \"下一页\"");
            ProgressionSteps.Click("UIGuildTutorialPanel/NextBtn");
            ProgressionSteps.Click("UIGuildTutorialPanel/NextBtn");
            Assert.Contains("NextBtn  [Button]  \"我知道了\"", EngineHost.Show("UIGuildTutorialPanel"));
            ProgressionSteps.Click("UIGuildTutorialPanel/NextBtn");
            Assert.Null(EngineHost.FindPath("UIGuildTutorialPanel"));

            string lineup = ProgressionSteps.WaitFor("UISlinePanel", "SetButton  [Button]  \"阵容一\"");
            Assert.Contains("NameText  \"攻击\"", lineup);
            Assert.Contains("LockText  \"+1\\n开启\"", lineup);
            // Clicking a badge entry of the first slot line opens SoltItem, which lists badges
            // with their counts and attributes.
            ProgressionSteps.Click("SlineList/Viewport/Content/Item0/BadgeList/Viewport/Content/Item0/BadgeButton");
            string slot = ProgressionSteps.WaitFor("UISlinePanel/SoltItem", "AttrText  \"攻击 +25\"");
            Assert.Contains("NumText  \"x2\"\n            AttrText  \"攻击 +10\"", slot);
            ProgressionSteps.Click("NoBadgeItem/BadgeList/Viewport/Content/Item1/OKBtn");
            var put = ProgressionSteps.WaitForRequest<Game.m_sline_slot_tos>(server);
            // The request's id, eid, index and badge must be 1, 1, 1 and 4, with the badge taken
            // from the second row of the list.
            Assert.Equal(new uint[] { 1, 1, 1, 4 }, new uint[] { put.id, put.eid, put.index, put.badge });
            ProgressionSteps.WaitFor("TopLayer", "镶嵌 攻击徽章");

            ProgressionSteps.Click("SlineList/Viewport/Content/Item0/SlineButton");
            string intensify = ProgressionSteps.WaitFor("UISlinePanel/IntensifyItem", "IntensifyButton");
            // Before intensifying, the panel lists the current values (+0, +5) beside the next
            // level's (+1, +20), along with the cost item's count text.
            Assert.Contains("AttrValueText  \"+0\\n+5\\n\"\n  AttrNewValueText  \"+1\\n+20\\n\"\n  UIGoodsItem\n    NumText  \"5/2\"", intensify);
            ProgressionSteps.Click("IntensifyItem/IntensifyButton");
            Assert.Equal(1, ProgressionSteps.WaitForRequest<Game.m_sline_intensify_tos>(server).eid);
            ProgressionSteps.WaitFor("SlineList/Viewport/Content/Item0", "IntensifyText  \"+1\"");
            // After the server answers, the line shows +1, the current values are the former next
            // ones, and the intensify button is gone.
            Assert.DoesNotContain("IntensifyButton", ProgressionSteps.WaitFor("UISlinePanel/IntensifyItem", "AttrValueText  \"+1\\n+20\\n\""));

            ProgressionSteps.Click("UISlinePanel/SetButton");
            string sets = ProgressionSteps.WaitFor("UISlineSetPanel", "NameText  \"阵容二\"");
            Assert.Contains("NameText  \"阵容一\"\n          UseBtnText  \"已使用\"", sets);
            ProgressionSteps.Click("SetList/Viewport/Content/Item1/AddBtn");
            // The second set is locked, and its AddBtn asks for confirmation before the unlock
            // request is sent.
            ProgressionSteps.WaitFor("AlertPanel", "是否花费钻石x50购买一个徽章搭配格");
            ProgressionSteps.Click("AlertPanel/OKButton");
            Assert.Equal(2, ProgressionSteps.WaitForRequest<Game.m_sline_unlock_tos>(server).id);
            // Once unlocked, the set offers UseBtn; using it changes the lineup button's label to
            // the second set and closes the set panel.
            ProgressionSteps.WaitFor("SetList/Viewport/Content/Item1", "UseBtn  [Button]");
            ProgressionSteps.Click("SetList/Viewport/Content/Item1/UseBtn");
            Assert.Equal(2, ProgressionSteps.WaitForRequest<Game.m_sline_used_tos>(server).id);
            ProgressionSteps.WaitFor("UISlinePanel", "SetButton  [Button]  \"阵容二\"");
            Assert.Null(EngineHost.FindPath("UISlineSetPanel"));

            ProgressionSteps.Click("UISlinePanel/SetButton");
            ProgressionSteps.Click("SetList/Viewport/Content/Item1/ResetNameBtn");
            ProgressionSteps.WaitFor("UISlineSetResetNamePanel", "NameInputField  [InputField \"阵容二\"]");
            ProgressionSteps.Type("UISlineSetResetNamePanel/NameInputField", "进攻阵容");
            ProgressionSteps.Click("UISlineSetResetNamePanel/OKBtn");
            // The rename request carries the typed name, and the lineup button then shows it.
            Assert.Equal("进攻阵容", ProgressionSteps.WaitForRequest<Game.m_sline_rename_tos>(server).name);
            ProgressionSteps.WaitFor("UISlinePanel", "SetButton  [Button]  \"进攻阵容\"");
            ProgressionSteps.WaitFor("TopLayer", "修改成功");
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void BadgesAreDrawnBoughtSoldAndSoldInBatches()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("sline.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/EquipBtn/Point") != null));
            ProgressionSteps.Click("LoginPanel/EquipBtn");
            // The first opening shows how the first slot line intensifies.
            ProgressionSteps.WaitFor("UISlinePanel/IntensifyItem", "AttrValueText  \"+0\\n+5\\n\"");
            ProgressionSteps.Click("UISlinePanel/IntensifyItem/CloseButton");
            ProgressionSteps.WaitFor("UISlinePanel", "MoreButton");
            ProgressionSteps.Click("UISlinePanel/MoreButton");
            // The badge panel opens with 100 fragments; the purchase below brings this down to 70.
            ProgressionSteps.WaitFor("UIBadgePanel", "BadgeFragText  \"100\"");

            ProgressionSteps.Click("BadgeGetView/BadgeGet1Btn");
            // One draw sends lottery id 1; the drawn badge's name and the remaining gold are then
            // awaited separately.
            Assert.Equal(1u, ProgressionSteps.WaitForRequest<Game.m_sline_lottery_tos>(server).id);
            string drawn = ProgressionSteps.WaitFor("UIBadgePanel", "ItemText  \"防御徽章\"");
            ProgressionSteps.WaitFor("UIBadgePanel", "GoldText  \"200\"");
            Assert.Contains("BageGetTip  \"再抽4次必出3~5级徽章\"", drawn);

            ProgressionSteps.Click("BadgeMenuContainer/Tab1");
            string list = ProgressionSteps.WaitFor("BadgeListView/BadgeListContainer", "速度徽章");
            Assert.DoesNotContain("BadgeGet1Btn", EngineHost.Show("UIBadgePanel"));
            Assert.Contains("Name  \"攻击徽章\"\n        desc  \"攻击 +10\"\n        HasCount  \"拥有：2\"", list);
            Assert.Contains("Name  \"速度徽章\"\n        desc  \"移动速度 +3%\"\n        HasCount  \"拥有：0\"", list);

            // Item2 is the speed badge with none owned. The click on its panel's CancelButton is
            // followed by m_shop_buy_tos with id 4 and index 4, after which one is owned and
            // fragments fall from 100, less the price of 30, to 70.
            ProgressionSteps.Click("BadgeListView/BadgeListContainer/Viewport/Content/Item2");
            ProgressionSteps.WaitFor("UIBadgeBuySellPanel", "BuyPrice  \"30\"");
            ProgressionSteps.Click("UIBadgeBuySellPanel/CancelButton");
            var buy = ProgressionSteps.WaitForRequest<Game.m_shop_buy_tos>(server);
            Assert.Equal(new[] { 4, 4 }, new[] { (int)buy.id, (int)buy.index });
            ProgressionSteps.WaitFor("BadgeListView/BadgeListContainer/Viewport/Content/Item2", "HasCount  \"拥有：1\"");
            ProgressionSteps.WaitFor("UIBadgePanel", "BadgeFragText  \"70\"");

            // Selling one attack badge goes through an alert; the request lists badge id 4 with
            // count 1, and the owned count drops from 2 to 1.
            ProgressionSteps.Click("BadgeListView/BadgeListContainer/Viewport/Content/Item0");
            ProgressionSteps.WaitFor("UIBadgeBuySellPanel", "Name  \"攻击徽章\"");
            ProgressionSteps.Click("UIBadgeBuySellPanel/OKButton");
            ProgressionSteps.WaitFor("AlertPanel", "是否确定出售攻击徽章？");
            ProgressionSteps.Click("AlertPanel/OKButton");
            var sell = ProgressionSteps.WaitForRequest<Game.m_item_sell_tos>(server);
            Assert.Equal(new uint[] { 4, 1 }, new uint[] { sell.items[0].id, sell.items[0].cnt });
            ProgressionSteps.WaitFor("BadgeListView/BadgeListContainer/Viewport/Content/Item0", "HasCount  \"拥有：1\"");

            ProgressionSteps.Click("BadgeListView/BatchSellBtn");
            ProgressionSteps.WaitFor("UIBadgeBatchSellPanel", "SellGetFragCont  \"0\"");
            // Selecting the first batch group prices the sale at 20 fragments; clicking Item2 in
            // its detail panel and confirming lowers this to 15, the figure the confirm alert then
            // quotes.
            ProgressionSteps.Click("UIBadgeBatchSellPanel/UIBadgeBatchSellItem1");
            ProgressionSteps.WaitFor("UIBadgeBatchSellPanel", "SellGetFragCont  \"20\"");
            ProgressionSteps.Click("UIBadgeBatchSellItem1/BatchSellDetailBtn");
            string detail = ProgressionSteps.WaitFor("UIBadgeSellDetailInfoPanel", "速度徽章");
            Assert.Contains("Name  \"防御徽章\"\n          desc  \"防御 +10\"\n          HasCount  \"可出售：2\"", detail);
            ProgressionSteps.Click("UIBadgeSellDetailInfoPanel/BadgeListContainer/Viewport/Content/Item2");
            ProgressionSteps.Click("UIBadgeSellDetailInfoPanel/OkButton");
            ProgressionSteps.WaitFor("UIBadgeBatchSellPanel", "SellGetFragCont  \"15\"");
            ProgressionSteps.Click("UIBadgeBatchSellPanel/BatchSellBtn");
            ProgressionSteps.WaitFor("AlertPanel", "分解徽章获得徽章碎片15，是否确定？");
            ProgressionSteps.Click("AlertPanel/OKButton");
            // The batch request lists two items, one of id 4 and two of id 6; afterwards the badge
            // described as 防御 +10 shows 0 owned and fragments read 90.
            sell = ProgressionSteps.WaitForRequest<Game.m_item_sell_tos>(server, 2);
            Assert.Equal(2, sell.items.Count);
            Assert.Equal(new uint[] { 4, 1, 6, 2 }, new uint[] { sell.items[0].id, sell.items[0].cnt, sell.items[1].id, sell.items[1].cnt });
            ProgressionSteps.WaitFor("BadgeListView/BadgeListContainer", "desc  \"防御 +10\"\n        HasCount  \"拥有：0\"");
            ProgressionSteps.WaitFor("UIBadgePanel", "BadgeFragText  \"90\"");

            // A view asked for while the one before is being handed over loads next, and counts as
            // loading until it is handed over in turn.
            var views = Singleton<ViewLoaderMgr>.Instance;
            // details and sells count each Load callback, and tracked stays true only while the
            // check below holds on every poll.
            int details = 0, sells = 0;
            bool tracked = true;
            // Counting instances first lets the wait below tell the newly loaded panel from any
            // instance already present.
            int shown = Object.FindObjectsOfType(typeof(UIBadgeSellDetailInfoPanel)).Length;
            views.Load<UIBadgeSellDetailInfoPanel>(AssetBundleURL.UI_BADGE_SELL_DETAIL_INFO_PANEL, go => details++);
            Assert.True(TestGameRun.RunUntil(() => Object.FindObjectsOfType(typeof(UIBadgeSellDetailInfoPanel)).Length > shown));
            // The panel object exists but its callback has not run, so the first view is still
            // being handed over.
            Assert.Equal(0, details);
            views.Load<UIBadgeBuySellPanel>(AssetBundleURL.UI_BADGE_SELL_BUY_PANEL, go => sells++);
            // Each poll requires that the first view is not yet handed over, or the second is
            // already delivered, or the loader reports the second as loading. So between the first
            // callback and the second, IsLoading must stay true.
            Assert.True(TestGameRun.RunUntil(() => { tracked &= details == 0 || sells == 1 || views.IsLoading(AssetBundleURL.UI_BADGE_SELL_BUY_PANEL); return sells == 1; }));
            Assert.True(tracked);
            // The first view's callback ran exactly once, after the second load was requested.
            Assert.Equal(1, details);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
