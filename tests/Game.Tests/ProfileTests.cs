/*
 * Runs lobby profile flows end to end against a scripted test server, checking screen text, client
 * requests and client-side data. Local helpers wrap the engine host. Click fails on a missing
 * object, and Shows polls the screen text with a limit of 5 passed to RunUntil, reporting the
 * screen and errors on failure. Last reads the newest request of a type, and ToLobby signs in and
 * waits until skin 101 is known. Several tests write the scenario inline as JSON that includes
 * profile.json and replaces one reply or adds a push.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Characters and skins, personalisation and profiles, from the lobby buttons (scenario profile.json).</summary>
public class ProfileTests
{
    static void Click(string path)
    {
        // EngineHost.Click returns false when the path finds no object.
        Assert.True(EngineHost.Click(path), "no object " + path);
    }

    /// <summary>Waits until the screen under the path shows the text.</summary>
    static void Shows(string path, string text)
    {
        // The failure message adds the engine's errors, so a screen that failed to open shows why.
        Assert.True(TestGameRun.RunUntil(() => EngineHost.Show(path).Contains(text), 5), path + " does not show " + text + ":\n" + EngineHost.Show(path) + string.Join("\n", EngineHost.Errors));
    }

    static bool Shown(string path)
    {
        return EngineHost.FindPath(path) != null;
    }

    static T Last<T>(TestServer server) where T : Game.m_hdr
    {
        return (T)server.Server.Received.Last(m => m.Message is T).Message;
    }

    /// <summary>Signs in and waits for the lobby's fetches (the skin list comes after the bag).</summary>
    static void ToLobby()
    {
        TestSignIn.ToLobby();
        Assert.True(TestGameRun.RunUntil(() => Singleton<ShopDataMgr>.Instance.HasSkin(101)));
    }

    static void ToSkinShop()
    {
        Click("LoginPanel/ChooseBtn");
        Assert.True(TestGameRun.RunUntil(() => Shown("UIChooseCharacterPanel/SkinShopButton")));
        Click("UIChooseCharacterPanel/SkinShopButton");
        // Waits for Item3 so that at least four shop rows are built before any row is clicked.
        Assert.True(TestGameRun.RunUntil(() => Shown("ShopSkinsList/Viewport/Content/Item3")));
    }

    [Fact]
    public void ACharacterIsUnlockedThenChosenToFight()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("profile.json"))
        {
            ToLobby();
            Click("LoginPanel/ChooseBtn");
            Assert.True(TestGameRun.RunUntil(() => Shown("UIChooseCharacterPanel/RightArrow")));
            Shows("UIChooseCharacterPanel", "SkillTitleText  \"直拳\"");

            Click("UIChooseCharacterPanel/RightArrow");
            // The second character shows an unlock condition of 500.
            Shows("UIChooseCharacterPanel/Condition", "ConditionText  \"500\"");
            Click("UIChooseCharacterPanel/UnlocktButton");
            Assert.True(TestGameRun.RunUntil(() => Shown("UIChooseCharacterPanel/FightButton")));
            // The unlock request carries carrer id 2. Fight then switches to it, and the role's
            // carrer becomes 2.
            Assert.Equal(2, Last<Game.m_carrer_set_tos>(server).id);
            Shows("UIChooseCharacterPanel/CoinItem", "GlodText  \"500\"");

            Click("UIChooseCharacterPanel/FightButton");
            Assert.True(TestGameRun.RunUntil(() => !Shown("UIChooseCharacterPanel/FightButton")));
            Assert.Equal(2, Last<Game.m_carrer_switch_tos>(server).id);
            Assert.Equal(2, Singleton<Global>.Instance.role.carrer);
            Shows("UIChooseCharacterPanel", "SkillTitleText  \"射击\"");
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ASkinIsBoughtWornAndActivatedFromFragments()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("profile.json"))
        {
            ToLobby();
            ToSkinShop();
            Shows("ShopSkinsList/Viewport/Content/Item3", "EggText  \"30\"");

            Click("ShopSkinsList/Viewport/Content/Item3/BuyBtn");
            // Skin 103 costs 30 diamonds and asks for confirmation through the alert panel.
            Shows("AlertPanel", "Content  \"激活 拳手·烈焰 将消耗 钻石*30？\"");
            Click("AlertPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("UIGetCarrerPanel").Contains("确    定") && Shown("ShopSkinsList/Viewport/Content/Item3/PutBtn")));
            var buy = Last<Game.m_shop_buy_tos>(server);
            // The purchase carries id 2 and index 2, and the diamond display then reads 70.
            Assert.Equal(new[] { 2, 2 }, new[] { (int)buy.id, (int)buy.index });
            Shows("UIChooseCharacterPanel/CoinItem", "GoldEggText  \"70\"");
            // The obtained-character panel is closed with OK before the skin is worn.
            Click("UIGetCarrerPanel/OKButton");

            Click("ShopSkinsList/Viewport/Content/Item3/PutBtn");
            Assert.True(TestGameRun.RunUntil(() => !Shown("ShopSkinsList/Viewport/Content/Item3/PutBtn")));
            Assert.Equal(103, Last<Game.m_skin_switch_tos>(server).id);
            // Wearing the skin sends skin 103 and makes it carrer 1's lv1 skin.
            Assert.Equal(103, Singleton<RoleDataMgr>.Instance.GetPCarrer(1).skin.lv1);

            // Skin 102 is activated from fragments: its buy button opens the activate panel
            // instead of an alert, and OK sends m_skin_buy_tos.
            Click("ShopSkinsList/Viewport/Content/Item2/BuyBtn");
            Shows("UIActiveSkinPanel", "Title  \"激活拳手·暗影\"");
            Click("UIActiveSkinPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.Show("UIGetCarrerPanel").Contains("确    定") && Shown("ShopSkinsList/Viewport/Content/Item2/PutBtn")));
            Assert.Equal(102, Last<Game.m_skin_buy_tos>(server).id);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void PersonalisationSwitchesBorderAndBackgroundAndChecksTheUploadedHeadIcon()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("profile.json"))
        {
            ToLobby();
            // A head icon uploaded earlier waits for the image review.
            string photo = "http://127.0.0.1:" + server.Server.HttpPort + "/upload/head_10001.png";
            PlayerPrefs.SetString("HeadIcon_shenhe_10001", photo);
            Click("LoginPanel/diyBtn");
            // Opening personalisation queries the upload check page and shows the stored photo in
            // the review holder.
            Assert.True(TestGameRun.RunUntil(() => server.Server.Pages.Contains("service/upload/check") && Shown("HeadView/ShenheHolder/OutBorder")));
            Shows("UIDIYSettingPanel", "NameText  \"粉色气泡\"");
            Shows("UIDIYSettingPanel", "Title  \"粉色气泡\"");

            Click("HeadBorderList/Viewport/Content/Item1");
            Shows("UIDIYSettingPanel/HeadBorderView", "HeadBorderUseBtn  [Button]  \"使用\"");
            Click("HeadBorderView/HeadBorderUseBtn");
            Assert.True(TestGameRun.RunUntil(() => Singleton<Global>.Instance.role.feature.border == 201));
            Assert.Equal(201, Last<Game.m_feature_switch_tos>(server).id);

            Click("InfoItemList/Viewport/Content/Item1/Icon");
            Shows("UIInfoBGViwerPanel", "Title  \"星空背景\"");
            Click("InfoItemList/Viewport/Content/Item1/UseStateBtn");
            Shows("InfoItemList/Viewport/Content/Item1", "\"使用中\"");
            // Using a background sends a feature switch of type 3.
            Assert.Equal(3, Last<Game.m_feature_switch_tos>(server).type);

            Click("SystemIcons/Viewport/Content/Item1");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_role_sync_tos")));
            // Picking system icon Item1 syncs the head URL from GetHeadIcon("2"). Clicking the
            // reviewed photo then syncs the photo URL.
            Assert.Equal(AssetBundleURL.GetHeadIcon("2"), Last<Game.m_role_sync_tos>(server).head_url);
            Click("HeadView/ShenheHolder/OutBorder");
            Assert.True(TestGameRun.RunUntil(() => Last<Game.m_role_sync_tos>(server).head_url == photo));

            // When the review can't be reached, an icon uploaded now shows as still in review.
            ContextManager.imageReviewUrl = "http://" + TestServer.Site + "/service/upload/down";
            Click("HeadView/PickFromLocalBtn");
            // The upload result is injected by sending OnUploadImageSucc, with the photo URL, to
            // the GameStarter object.
            EngineHost.Execute("message GameStarter OnUploadImageSucc " + photo);
            // The click is repeated on every poll, so the tip is checked after each attempt.
            Assert.True(TestGameRun.RunUntil(() => { Click("HeadView/ShenheHolder/OutBorder"); return EngineHost.Show("Tip").Contains("\"图片审核中\""); }));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void ATimedBorderIsUsableWhileItsTimeLastsAndRefusedAfter()
    {
        if (TestGame.Fresh()) return;
        // The server's time is 1700000000: border 201 lasts an hour more, border 202 ended.
        using (var server = new TestServer("{\"include\": [\"profile.json\"], \"m_feature_list_tos\": {\"reply\": {\"features\": " +
            "[{\"id\": 201, \"timeout\": 1700003600}, {\"id\": 202, \"timeout\": 1699990000}, {\"id\": 301}, {\"id\": 401}]}}}"))
        {
            ToLobby();
            Click("LoginPanel/diyBtn");
            Assert.True(TestGameRun.RunUntil(() => Shown("HeadBorderList/Viewport/Content/Item2")));

            Click("HeadBorderList/Viewport/Content/Item1");
            Shows("UIDIYSettingPanel/HeadBorderView", "HeadBorderUseBtn  [Button]  \"使用\"");
            // The timed border shows its remaining time.
            Assert.Contains("UseDateTime  \"剩余时间：", EngineHost.Show("HeadBorderView"));
            Click("HeadBorderView/HeadBorderUseBtn");
            Assert.True(TestGameRun.RunUntil(() => Singleton<Global>.Instance.role.feature.border == 201));

            Click("HeadBorderList/Viewport/Content/Item2");
            Shows("UIDIYSettingPanel/HeadBorderView", "Title  \"星光边框\"");
            // Choosing the expired border raises a tip, and the use button does not appear.
            Shows("Tip", "\"该道具已过期\"");
            Assert.DoesNotContain("HeadBorderUseBtn", EngineHost.Show("HeadBorderView"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheOwnCardRenamesWithAgeAndShowsTheStage()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("profile.json"))
        {
            ToLobby();
            Click("LoginPanel/RoleInfoItem");
            Shows("UIRoleInfoPanel", "TitleText  \"个人信息\"");
            // Opening one's own card sends a view request with opsrc 100.
            Assert.Equal(100, Last<Game.m_role_view_tos>(server).opsrc);
            Shows("UIRoleInfoPanel", "RoleOldText  \"年龄：18\"");
            Shows("UIRoleInfoPanel", "StarText  \"青铜I\"");

            Click("UIRoleInfoPanel/NoteNameBtn");
            Shows("UIRoleResetNamePanel", "RoleAgeInputField  [InputField \"18\"]");
            EngineHost.Type("RoleNameInputField", "新名字");
            EngineHost.Type("RoleAgeInputField", "20");
            Click("UIRoleResetNamePanel/OKBtn");
            // With a rename card in the bag, the confirmation asks for the card.
            Shows("AlertPanel", "Content  \"是否消耗改名卡x1进行更改称呼\"");
            Click("AlertPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_role_sync_tos")));
            var sync = Last<Game.m_role_sync_tos>(server);
            Assert.Equal("新名字", sync.name);
            Assert.Equal(20, sync.age);

            // Saved again with the age cleared, the card keeps the age and still syncs.
            Click("UIRoleInfoPanel/NoteNameBtn");
            // An empty string clears the age field. The second sync is waited for by counting
            // m_role_sync_tos names.
            EngineHost.Type("RoleAgeInputField", "");
            Click("UIRoleResetNamePanel/OKBtn");
            Assert.True(TestGameRun.RunUntil(() => server.Received().FindAll(m => m == "m_role_sync_tos").Count == 2));
            Assert.Equal(20, Last<Game.m_role_sync_tos>(server).age);

            Click("UIRoleInfoPanel/StageBtn");
            Shows("UIStagePanel", "StageText  \"青铜I\"");
            // The stage panel lists 青铜I and 白银III.
            Shows("UIStagePanel", "StageText  \"白银III\"");
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void AnotherPlayersCardFollowsBlacklistsAndNotesAName()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("profile.json"))
        {
            ToLobby();
            Click("LoginPanel/SocityBtn");
            Assert.True(TestGameRun.RunUntil(() => Shown("UISocialPanel/ScrollView/Viewport/Content/Item0")));
            Click("UISocialPanel/ScrollView/Viewport/Content/Item0");
            Shows("UIRoleInfoPanel", "RoleNameText  \"称呼：路人甲\"");
            // The card opened from the first social row is for role 20002.
            Assert.Equal(20002u, Last<Game.m_role_view_tos>(server).role_id);
            Shows("UIRoleInfoPanel", "TitleText  \"资料\"");
            Shows("UIRoleInfoPanel", "RoleGroupText  \"公会：星之队\"");
            // The view carries no experience: the level shows without the viewer's percentage.
            Shows("UIRoleInfoPanel", "RoleLvText   \"等级：8\"");
            Shows("UIRoleInfoPanel", "FoucsBtn  [Button]  \"关注\"");

            Click("UIRoleInfoPanel/FoucsBtn");
            Shows("UIRoleInfoPanel", "FoucsBtn  [Button]  \"取消关注\"");
            Click("UIRoleInfoPanel/BlackBtn");
            Shows("UIRoleInfoPanel", "BlackBtn  [Button]  \"取消屏蔽\"");
            // Follow sends group 1, then blacklist sends group 4, in that order.
            Assert.Equal(new byte[] { 1, 4 }, server.Server.Received.Where(m => m.Message is Game.m_social_set_tos).Select(m => ((Game.m_social_set_tos)m.Message).group));

            Click("UIRoleInfoPanel/NoteNameBtn");
            EngineHost.Type("NoteNameInputField", "老朋友");
            Click("UIRoleInfoPanel/NoteOKBtn");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_social_notename_tos")));
            Assert.Equal("老朋友", Last<Game.m_social_notename_tos>(server).notename);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void PricesComeFromTheRowsAndAreCheckedBeforeBuying()
    {
        if (TestGame.Fresh()) return;
        // 10 diamonds and 5 fragments: too few for skin 103 (30 diamonds) and for skin 102 (20 fragments).
        using (var server = new TestServer("{\"include\": [\"profile.json\"], " +
            "\"m_item_list_tos\": {\"reply\": {\"items\": [{\"id\": 1, \"typeid\": 4001, \"cnt\": 5}]}, " +
            "\"push\": [{\"m_role_coin_toc\": {\"type\": 1, \"tol_cnt\": 10}}]}}"))
        {
            ToLobby();
            ToSkinShop();
            Shows("ShopSkinsList/Viewport/Content/Item3", "EggText  \"30\"");
            Click("ShopSkinsList/Viewport/Content/Item3/BuyBtn");
            // Each buy is refused with a tip.
            Shows("TopLayer", "\"钻石不足\"");
            Shows("ShopSkinsList/Viewport/Content/Item2", "EggText  \"20\"");
            Click("ShopSkinsList/Viewport/Content/Item2/BuyBtn");
            Shows("TopLayer", "不足，不能激活。");
            // Runs for 0.5 with a condition that is never true, only to let frames pass before
            // checking that no confirm panel opened.
            TestGameRun.RunUntil(() => false, 0.5);
            Assert.False(Shown("AlertPanel/OKButton") || Shown("UIActiveSkinPanel/OKButton"));

            // A character priced in currency 103 opens the pay panel instead of unlocking.
            Click("UIChooseCharacterPanel/CloseSkinShopBtn");
            Click("UIChooseCharacterPanel/RightArrow");
            Click("UIChooseCharacterPanel/RightArrow");
            // The third character's condition reads 首充解锁.
            Shows("UIChooseCharacterPanel/Condition", "ConditionText  \"首充解锁\"");
            Assert.Empty(EngineHost.Errors);
            Click("UIChooseCharacterPanel/UnlocktButton");
            Assert.True(TestGameRun.RunUntil(() => Shown("UIPayPanel")));
            // None of the buy or unlock requests went out during the whole test.
            Assert.DoesNotContain(server.Received(), m => m == "m_shop_buy_tos" || m == "m_skin_buy_tos" || m == "m_carrer_set_tos");
        }
    }

    [Fact]
    public void ANameTheFilterRefusesIsNotSentAndTheRenameCostFallsBackToCoins()
    {
        if (TestGame.Fresh()) return;
        // No rename card in the bag: rename_coin {5,4003,1},{1,50} takes 50 diamonds.
        using (var server = new TestServer("{\"include\": [\"profile.json\"], \"m_item_list_tos\": {\"reply\": {\"items\": []}}}"))
        {
            ToLobby();
            Click("LoginPanel/RoleInfoItem");
            Shows("UIRoleInfoPanel", "TitleText  \"个人信息\"");
            Click("UIRoleInfoPanel/NoteNameBtn");
            Shows("UIRoleResetNamePanel", "RoleAgeInputField  [InputField \"18\"]");
            EngineHost.Type("RoleNameInputField", "大笨蛋");
            Click("UIRoleResetNamePanel/OKBtn");
            // The filtered name is refused with a tip, and no confirmation alert opens.
            Shows("TopLayer", "\"名称中含有敏感字，请重新输入\"");
            Assert.False(Shown("AlertPanel/OKButton"));

            Click("UIRoleInfoPanel/NoteNameBtn");
            Shows("UIRoleResetNamePanel", "RoleAgeInputField  [InputField \"18\"]");
            EngineHost.Type("RoleNameInputField", "新名字");
            Click("UIRoleResetNamePanel/OKBtn");
            // With no rename card, the alert asks for 50 diamonds, and nothing is synced before
            // the player confirms.
            Shows("AlertPanel", "Content  \"是否消耗钻石x50进行更改称呼\"");
            Assert.DoesNotContain("m_role_sync_tos", server.Received());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
