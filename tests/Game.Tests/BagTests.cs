/*
 * Checks the bag panel against the scripted server in bag.json: using and selling items, and the
 * limits of the count chooser. Each test waits until the pack data holds the expected goods before
 * opening the bag. It then drives clicks and typing through ProgressionSteps and checks both the
 * panel text and the request the client sent.
 */
using UnityEngine;
using Xunit;

public class BagTests
{
    [Fact]
    public void ItemsAreUsedOrSoldFromTheBag()
    {
        // Returns at once when TestGame.Fresh() is true, so nothing below is checked then.
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("bag.json"))
        {
            TestSignIn.ToLobby();
            // The bag is opened once its items have come (on blank art an empty bag hides the list's rows).
            Assert.True(TestGameRun.RunUntil(() => Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(3001) == 5));
            ProgressionSteps.Click("LoginPanel/MagicHouseBtn");
            // The string WaitFor returns is asserted on directly, so the count and the second row
            // are read from the same view as the name.
            string bag = ProgressionSteps.WaitFor("UIPackPanel", "GoodsNameText  \"金币礼包\"");
            Assert.Contains("GoodsNumText  \"拥有    3\"", bag);
            // The fragment spans lines with fixed indentation, so UIGoodsItem must sit directly
            // under Item2 with NumText 5; any change in nesting depth breaks the match.
            Assert.Contains("Item2\n          UIGoodsItem\n            NumText  \"5\"", bag);

            ProgressionSteps.Click("UIPackPanel/UseButton");
            ProgressionSteps.WaitFor("UINumChoosePanel", "OKBtn  [Button]  \"使用\"");
            ProgressionSteps.Click("UINumChoosePanel/OKBtn");
            // Using one item sends m_item_use_tos with id 1 and count 1; the bag then shows 2
            // owned, one less than the 3 before.
            var use = ProgressionSteps.WaitForRequest<Game.m_item_use_tos>(server);
            Assert.Equal(1, use.id);
            Assert.Equal(1u, use.cnt);
            Assert.Contains("ItemText  \"强化石\"", ProgressionSteps.WaitFor("UIGoodsGainPanel", "恭喜你获得"));
            ProgressionSteps.WaitFor("UIPackPanel", "GoodsNumText  \"拥有    2\"");
            ProgressionSteps.Click("UIGoodsGainPanel/OKButton");

            ProgressionSteps.Click("UIPackPanel/GoodsList/Viewport/Content/Item1");
            ProgressionSteps.WaitFor("UIPackPanel", "GoodsNameText  \"徽章抽取券\"");
            ProgressionSteps.Click("UIPackPanel/UseButton");
            ProgressionSteps.WaitFor("UIBadgePanel", "BadgeGet1Btn");
            // The badge draw ticket opens the badge panel instead of sending a use request, so
            // exactly one m_item_use_tos, from the first use, may have been received.
            Assert.Single(server.Received().FindAll(n => n == "m_item_use_tos"));

            ProgressionSteps.Click("UIPackPanel/GoodsList/Viewport/Content/Item2");
            ProgressionSteps.WaitFor("UIPackPanel", "GoodsNameText  \"强化石\"");
            ProgressionSteps.Click("UIPackPanel/SelllButton");
            ProgressionSteps.WaitFor("UINumChoosePanel", "OKBtn  [Button]  \"出售\"");
            // InputField typing replaces the whole text rather than appending, so the chooser's
            // starting 1 becomes 2, not 12.
            ProgressionSteps.Type("UINumChoosePanel/InputField", "2");
            ProgressionSteps.Click("UINumChoosePanel/OKBtn");
            var sell = ProgressionSteps.WaitForRequest<Game.m_item_sell_tos>(server);
            // The sale request carries item id 3 and the typed count of 2.
            Assert.Equal(3, sell.items[0].id);
            Assert.Equal(2u, sell.items[0].cnt);
            ProgressionSteps.WaitFor("UIPackPanel", "GoodsNumText  \"拥有    5\"");
            ProgressionSteps.WaitFor("UIPackPanel/CoinItem", "GlodText  \"1010\"");
            ProgressionSteps.WaitFor("TopLayer", "出售物品成功");
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ASaleCountStaysBetweenOneAndTheCountOwned()
    {
        // Returns at once when TestGame.Fresh() is true, so nothing below is checked then.
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("bag.json"))
        {
            TestSignIn.ToLobby();
            // The bag is opened once its items have come (on blank art an empty bag hides the list's rows).
            Assert.True(TestGameRun.RunUntil(() => Singleton<PackDataMgr>.Instance.GetGoodsNumByTypeID(3001) == 5));
            ProgressionSteps.Click("LoginPanel/MagicHouseBtn");
            ProgressionSteps.WaitFor("UIPackPanel", "GoodsNameText");
            ProgressionSteps.Click("UIPackPanel/GoodsList/Viewport/Content/Item2");
            ProgressionSteps.Click("UIPackPanel/SelllButton");
            // The chooser opens at 1.
            ProgressionSteps.WaitFor("UINumChoosePanel", "InputField  [InputField \"1\"]");

            // Subtracting at 1 leaves 1, the lower limit.
            ProgressionSteps.Click("UINumChoosePanel/SubBtn");
            Assert.Contains("InputField  [InputField \"1\"]", EngineHost.Show("UINumChoosePanel"));
            // Typing 99 is brought down to 5, the count Item2 holds in bag.json.
            ProgressionSteps.Type("UINumChoosePanel/InputField", "99");
            Assert.Contains("InputField  [InputField \"5\"]", EngineHost.Show("UINumChoosePanel"));
            // Adding at 5 leaves 5, the upper limit.
            ProgressionSteps.Click("UINumChoosePanel/AddBtn");
            Assert.Contains("InputField  [InputField \"5\"]", EngineHost.Show("UINumChoosePanel"));
            // Typing 0 is raised to 1, and typing x below also ends at 1.
            ProgressionSteps.Type("UINumChoosePanel/InputField", "0");
            Assert.Contains("InputField  [InputField \"1\"]", EngineHost.Show("UINumChoosePanel"));
            ProgressionSteps.Type("UINumChoosePanel/InputField", "x");
            Assert.Contains("InputField  [InputField \"1\"]", EngineHost.Show("UINumChoosePanel"));
            // Adding then goes from 1 to 2, so the field still holds a working count after the bad
            // input.
            ProgressionSteps.Click("UINumChoosePanel/AddBtn");
            Assert.Contains("InputField  [InputField \"2\"]", EngineHost.Show("UINumChoosePanel"));
            ProgressionSteps.Click("UINumChoosePanel/MaxBtn");
            ProgressionSteps.Click("UINumChoosePanel/OKBtn");

            // Max followed by OK sends the whole owned count of 5.
            Assert.Equal(5u, ProgressionSteps.WaitForRequest<Game.m_item_sell_tos>(server).items[0].cnt);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
