/*
 * Covers the paying and recharge screens against scripted servers. This includes the recharge list
 * opened from the coin plus, the server's membership push and the chain of reward panels it shows,
 * the first-purchase gift and limited-time recharge offers, and the limited-time shop. It also
 * checks which products the recharge list holds in and out of test pay mode. The static import of
 * TestGameRun lets Shows be called unqualified. To check that nothing was sent, a test records the
 * received count before a click and inspects only the names after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGameRun;

public class PayTests
{
    [Fact]
    public void ARechargeFromTheCoinPlusGoesToThePlatformAndStaysUnpaid()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("pay.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click MagicHouseBtn");
            // The test waits for the coin plus to exist before clicking it.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("CoinItem/GoldAddEgg") != null));

            EngineHost.Execute("click CoinItem/GoldAddEgg");
            Assert.True(Shows("UIPayPanel", "Item2"));
            string panel = EngineHost.Show("UIPayPanel");
            Assert.Contains("price  \"6元\"", panel);
            Assert.Contains("price  \"98元\"", panel);
            // The list stops at Item2, so it shows three rows.
            Assert.DoesNotContain("Item3", panel);
            // This count marks where the purchase click's requests begin in the server log.
            int received = server.Received().Count;

            Assert.Equal("", EngineHost.Execute("click PayItemScrollView/Viewport/Content/Item1/BG"));
            // A fixed 30 frames are run instead of a wait, since the check is that nothing pay- or
            // role-related goes out.
            EngineHost.Frames(30);

            Assert.Contains("GoldEggText  \"100\"", EngineHost.Show("UIPayPanel"));
            // Gold stays at 100, with vip level and first pay time still 0: the recharge stays
            // unpaid.
            Assert.Equal(100u, Singleton<Global>.Instance.role.coin.gold);
            Assert.Equal(0, (int)Singleton<Global>.Instance.role.vip_lv);
            Assert.Equal(0u, Singleton<Global>.Instance.role.first_pay_time);
            Assert.DoesNotContain(server.Received().Skip(received), n => n.StartsWith("m_pay_") || n.StartsWith("m_role_"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheServersVipPushShowsTheMembershipRewardsOneAfterAnother()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("vip.json"))
        {
            TestSignIn.ToLobby();

            // The vip push shows three reward panels in turn; each OK brings up the next.
            Assert.True(Shows("UIGoodsRecivePanel", "mainTitle  \"开通月卡成功\""));
            EngineHost.Execute("click UIGoodsRecivePanel/OKButton");
            Assert.True(Shows("UIGoodsRecivePanel", "mainTitle  \"会员每日礼包\""));
            // No party reward request has gone out while the daily gift panel shows. It is sent
            // after the next OK, with VIP_DAY_AWAKE_ID.
            Assert.DoesNotContain("m_party_recv_tos", server.Received());
            EngineHost.Execute("click UIGoodsRecivePanel/OKButton");
            Assert.True(Shows("UIGoodsRecivePanel", "mainTitle  \"会员专属任务\""));
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_party_recv_tos")));
            var recv = (Game.m_party_recv_tos)server.Server.Received.First(m => m.Name == "m_party_recv_tos").Message;
            Assert.Equal(PartyDataMgr.VIP_DAY_AWAKE_ID, (int)recv.id);
            EngineHost.Execute("click UIGoodsRecivePanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIGoodsRecivePanel/OKButton") == null));

            Assert.Equal(1, (int)Singleton<Global>.Instance.role.vip_lv);
            // Gold is polled rather than read at once, as it reaches 410 over later frames.
            Assert.True(TestGameRun.RunUntil(() => Singleton<Global>.Instance.role.coin.gold == 410u));
            Assert.NotEqual(0u, Singleton<Global>.Instance.role.first_pay_time);
            // Once first_pay_time is set, the first-pay button is no longer on the lobby.
            Assert.Null(EngineHost.FindPath("LoginPanel/FirstPayBtn"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheFirstPurchaseGiftLeadsToRechargeAndTheLimitedTimeRechargePagesThroughItsOffers()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("pay.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/LimitTimePayBtn") != null));
            // The limited-time offers are requested with m_pay_duo_tos during lobby entry.
            Assert.Contains("m_pay_duo_tos", server.Received());

            EngineHost.Execute("click LoginPanel/FirstPayBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIFirstPayGiftPanel/PayButton") != null));
            EngineHost.Execute("click UIFirstPayGiftPanel/PayButton");
            // The gift's pay button opens the recharge list, which shows the 30-yuan product.
            Assert.True(Shows("UIPayPanel", "price  \"30元\""));

            EngineHost.Execute("click LoginPanel/LimitTimePayBtn");
            Assert.True(Shows("UILimitTimePayPanel", "PayButton  [Button]  \"6￥\""));
            Assert.Contains("zaunText  \"X60\"", EngineHost.Show("UILimitTimePayPanel"));
            // The first offer has no left arrow. After the Rightrrow click, the 30 offer shows
            // with a left arrow.
            Assert.DoesNotContain("LeftArrow", EngineHost.Show("UILimitTimePayPanel"));
            EngineHost.Execute("click UILimitTimePayPanel/Rightrrow");
            string second = EngineHost.Show("UILimitTimePayPanel");
            Assert.Contains("PayButton  [Button]  \"30￥\"", second);
            Assert.Contains("LeftArrow  [Button]", second);
            EngineHost.Execute("click UILimitTimePayPanel/PayButton");
            EngineHost.Frames(10);

            // Paying from the offer leaves gold at 100.
            Assert.Equal(100u, Singleton<Global>.Instance.role.coin.gold);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheLimitedTimeShopListsTheServersGoodsAndBuysOne()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("pay.json"))
        {
            TestSignIn.ToLobby();
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/LimitTimeShopBtn") != null));

            EngineHost.Execute("click LoginPanel/LimitTimeShopBtn");
            Assert.True(Shows("UITimeLimitShopPanel", "Item2"));
            string shop = EngineHost.Show("UITimeLimitShopPanel");
            Assert.Contains("NameText  \"双倍经验卡\"", shop);
            Assert.Contains("NameText  \"改名卡\"", shop);
            Assert.Contains("CoinText  \"80\"", shop);
            // Item2 has no buy button.
            Assert.Null(EngineHost.FindPath("UITimeLimitShopPanel/ItemList/Viewport/Content/Item2/BuyBtn"));

            EngineHost.Execute("click UITimeLimitShopPanel/ItemList/Viewport/Content/Item1/BuyBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UITimeLimitShopPanel/ItemList/Viewport/Content/Item1/BuyIcon") != null));

            var buy = (Game.m_shop_buy_tos)server.Server.Received.First(m => m.Name == "m_shop_buy_tos").Message;
            // Buying the Item1 row sends shop id 1 with index 2.
            Assert.Equal(1, (int)buy.id);
            Assert.Equal(2, (int)buy.index);
            // The bought row swaps its buy button for a buy icon, while Item0 keeps its button.
            Assert.Null(EngineHost.FindPath("UITimeLimitShopPanel/ItemList/Viewport/Content/Item1/BuyBtn"));
            Assert.NotNull(EngineHost.FindPath("UITimeLimitShopPanel/ItemList/Viewport/Content/Item0/BuyBtn"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheRechargeListHasTheTestProductOnlyInTestPayMode()
    {
        if (TestGame.Fresh()) return;
        // Starts the game without a test server or sign-in, and waits for the simulated login
        // screen before reading the pay list.
        TestGameRun.StartGame();
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("sdk_login_simulate_ui(Clone)/Btn_LoginGame") != null));

        // isTestPayMode is a static switch. GetPayList(0) puts TEST_PAY_ID at the front only when
        // it is on. GetPayList(1) holds the VIP product.
        ApplicationManager.isTestPayMode = false;
        Assert.Equal(new[] { 2, 3, 4 }, Singleton<PayDataMgr>.Instance.GetPayList(0).Select(p => p.id));
        ApplicationManager.isTestPayMode = true;
        Assert.Equal(new[] { PayDataMgr.TEST_PAY_ID, 2, 3, 4 }, Singleton<PayDataMgr>.Instance.GetPayList(0).Select(p => p.id));
        Assert.Equal(new[] { PayDataMgr.VIP_PRODUCT_ID }, Singleton<PayDataMgr>.Instance.GetPayList(1).Select(p => p.id));
    }
}
