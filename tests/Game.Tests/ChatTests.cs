/*
 * Tests chat against chat.json and service.json scenarios. Lines typed into an input go out as
 * m_chat_msg_tos after the word filter, tabs switch channels, voice files move through the test
 * server's pages, and customer-service lines go out as complaints and are kept in a local history
 * file. Sent gathers every chat request the server logged, in order, so checks use its Length,
 * Single or Last. Shows reads a panel's text only once, so the waits wrap it in RunUntil.
 */
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

public class ChatTests
{
    /// <summary>
    /// The lobby chat panel's input field, used with the "type" command.
    /// </summary>
    const string Input = "ChatView/InputTextBar/NormalInputItem/ChatInputField";

    static bool Shows(string path, string text) { return EngineHost.Show(path).Contains(text); }

    static m_chat_msg_tos[] Sent(TestServer server)
    {
        // Matches by message type, not by name, and keeps the order in which requests were
        // received.
        return server.Server.Received.Where(m => m.Message is m_chat_msg_tos).Select(m => (m_chat_msg_tos)m.Message).ToArray();
    }

    static void ToLobbyChat(TestServer server)
    {
        TestSignIn.ToLobby();
        // The world pane showing this line marks that the scenario's chat history has arrived.
        Assert.True(TestGameRun.RunUntil(() => Shows("ChatView/WorldChatPane", "\"听听这个\"")));
    }

    [Fact]
    public void TheLobbyChatShowsEachChannelAndSendsFilteredLines()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("chat.json"))
        {
            ToLobbyChat(server);
            string all = EngineHost.Show("ChatView/WorldChatPane");
            foreach (string line in new[] { "大家好，今晚一起开黑吗？", "来啊，我在线", "恭喜风行者升到了白银段位！", "加个关注吧" })
                Assert.Contains("\"" + line + "\"", all);
            Assert.Contains("VoiceTimeText  \"5'\"", all);

            // The banned word is masked to ** both in the shown line and in the text sent. This
            // request's id is 1, and the private reply below goes with id 4.
            EngineHost.Execute("type " + Input + " 你是个傻瓜吗");
            Assert.True(TestGameRun.RunUntil(() => Shows("ChatView/WorldChatPane", "MyTextEx  \"你是个**吗\"")));
            Assert.Equal(1, Sent(server).Single().id);
            Assert.Equal("你是个**吗", Sent(server).Single().msg.msg);

            // Tab1 narrows the pane: a world line stays, while the system and private lines leave
            // it.
            EngineHost.Execute("click ChatView/TopBar/Tab1");
            string world = EngineHost.Show("ChatView/WorldChatPane");
            Assert.Contains("\"来啊，我在线\"", world);
            Assert.DoesNotContain("\"恭喜风行者升到了白银段位！\"", world);
            Assert.DoesNotContain("\"加个关注吧\"", world);

            // Tab5 replaces the pane with the system list.
            EngineHost.Execute("click ChatView/TopBar/Tab5");
            Assert.Null(EngineHost.FindPath("ChatView/WorldChatPane"));
            Assert.Contains("SysText  \"恭喜风行者升到了白银段位！\"", EngineHost.Show("ChatView/SyatemChatList"));

            // Tab4 opens the private chat with its contact. A line typed there is sent with
            // role_ids holding only 20001.
            EngineHost.Execute("click ChatView/TopBar/Tab4");
            Assert.Contains("ContactText  \"与风行者聊天\"", EngineHost.Show("ChatView/PrivChatPane"));
            Assert.Contains("TextEx  \"加个关注吧\"", EngineHost.Show("ChatView/PrivChatPane/PrivChatList"));
            EngineHost.Execute("type " + Input + " 好的，已关注");
            Assert.True(TestGameRun.RunUntil(() => Shows("ChatView/PrivChatPane/PrivChatList", "MyTextEx  \"好的，已关注\"")));
            Assert.True(TestGameRun.RunUntil(() => Sent(server).Length == 2));
            Assert.Equal(4, Sent(server).Last().id);
            Assert.Equal(new uint[] { 20001 }, Sent(server).Last().role_ids);
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheChatScreenOpensOnAPlayersPrivateChatAndShowsTheWorld()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("chat.json"))
        {
            ToLobbyChat(server);
            // As the chat button of a player's card opens it.
            ChatController.Instance.ShowChatPanel(ChatController.NORMAL_TYPE, UIChatPanel.TAB_INDEX_PRIV, 20001);
            Assert.True(TestGameRun.RunUntil(() => Shows("UIChatPanel", "ContactText  \"正在与风行者聊天\"")));
            Assert.Contains("TextEx  \"加个关注吧\"", EngineHost.Show("UIChatPanel/PrivChatPane/PrivChatList"));

            EngineHost.Execute("type UIChatPanel/InputTextBar/NormalInputItem/ChatInputField 晚上见");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIChatPanel/PrivChatPane/PrivChatList", "MyTextEx  \"晚上见\"")));
            Assert.True(TestGameRun.RunUntil(() => Sent(server).Length == 1));
            Assert.Equal(new uint[] { 20001 }, Sent(server).Single().role_ids);

            // Tab0 swaps the private pane for the world pane, which includes the voice entry.
            EngineHost.Execute("click UIChatPanel/TopBar/Tab0");
            string world = EngineHost.Show("UIChatPanel/WorldChatPane");
            Assert.Contains("TextEx  \"大家好，今晚一起开黑吗？\"", world);
            Assert.Contains("VoiceTimeText  \"5'\"", world);
            Assert.Null(EngineHost.FindPath("UIChatPanel/PrivChatPane"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void VoiceMessagesGoUpToTheGameHostAndComeDownFromIt()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("chat.json"))
        {
            ToLobbyChat(server);
            // A world voice message plays as it comes: it is fetched and handed to the player's device.
            string played = Application.persistentDataPath + "/voice/playvoice.amr";
            Assert.True(TestGameRun.RunUntil(() => File.Exists(played)));
            // The played file must have been fetched from the server's voice/20006-1.amr page.
            Assert.Contains("voice/20006-1.amr", server.Server.Pages);
            Assert.Equal("#!AMR\n", File.ReadAllText(played));

            // What the platform SDK's recorder hands over after a player spoke.
            ChatController.Instance.VoiceInChannel("一起来", new byte[] { 35, 33, 65, 77, 82, 10, 1, 2 }, 1, 3);
            Assert.True(TestGameRun.RunUntil(() => Shows("ChatView/WorldChatPane", "MyVoiceTimeText  \"3'\"")));
            Assert.Contains("push/upload/voice", server.Server.Pages);
            p_voice voice = Sent(server).Single().msg.voices.Single();
            // The voice id is the app host plus a path built from the own id.
            Assert.Equal(server.Server.AppHost + "/voice/10001-1.amr", voice.id);
            Assert.Equal(3, voice.time);
            Assert.Contains("\"语音已发送\"", EngineHost.Show("Tip"));
            Assert.Empty(EngineHost.Errors);

            // Pressed, the voice button records; let go, the recording stops and the channel cools down.
            EngineHost.Execute("click ChatView/InputTextBar/NormalInputItem/ToVoiceButton");
            EngineHost.Execute("click ChatView/InputVoicetBar/VoiceInputButton");
            // After the press and release, the recorder is not talking and the world channel is in
            // its CD state.
            Assert.False(ChatVoiceMgr.Instance.isTalking);
            Assert.Equal(CHAT_INPUT_STATE.CD, ChatDataMgr.Instance.GetChannelState(ChatDataMgr.KCHAT_CHANNEL_WORLD).state);
        }
    }

    [Fact]
    public void CustomerServiceLinesGoOutAsComplaintsAndItsRepliesComeByMailIntoTheKeptHistory()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("service.json"))
        {
            ToLobbyChat(server);
            EngineHost.Execute("click ChatView/TopBar/Tab4");
            EngineHost.Execute("click ChatView/PrivChatPane/PrivContactList/Viewport/Content/Item0");
            Assert.Contains("ContactText  \"与客服聊天\"", EngineHost.Show("ChatView/PrivChatPane"));
            // Each reply shows as its title, a newline, then its body.
            Assert.True(TestGameRun.RunUntil(() => Shows("PrivChatPane/PrivChatList", "TextEx  \"关于账号安全\\n您的账号已绑定手机，请放心游戏。\"")));
            Assert.Contains("TextEx  \"关于充值未到账\\n您好，已为您补发100金币，请查收。\"", EngineHost.Show("PrivChatPane/PrivChatList"));

            // Customer-service lines use their own GM input field and send button.
            EngineHost.Execute("type ChatView/InputTextBar/GMInputItem/GMChatInputField 谢谢客服");
            EngineHost.Execute("click ChatView/InputTextBar/GMInputItem/GMSendButton");
            // Sending asks first, and the complaint request goes out only after OK.
            Assert.True(TestGameRun.RunUntil(() => Shows("AlertPanel", "\"感谢你的宝贵意见!是否发送\"")));
            EngineHost.Execute("click AlertPanel/OKButton");
            Assert.True(TestGameRun.RunUntil(() => server.Received().Contains("m_system_complaints_tos")));
            var complaint = (m_system_complaints_tos)server.Server.Received.Single(m => m.Message is m_system_complaints_tos).Message;
            Assert.Equal("谢谢客服", complaint.content);
            Assert.True(TestGameRun.RunUntil(() => Shows("PrivChatPane/PrivChatList", "MyTextEx  \"谢谢客服\"")));

            // The kept history, decoded with ReadBinaryConfigs, holds the two replies followed by
            // the own line, in that order.
            byte[] kept = File.ReadAllBytes(Application.persistentDataPath + "/chat/gm10001");
            Assert.Equal(new[] { "关于充值未到账\n您好，已为您补发100金币，请查收。", "关于账号安全\n您的账号已绑定手机，请放心游戏。", "谢谢客服" },
                XMLReader.ReadBinaryConfigs<m_chat_msg_toc>(kept, "").Select(m => m.msg.msg.msg));

            // The replies left the mail list for the chat.
            EngineHost.Execute("click LoginPanel/EmailBtn");
            // After the replies moved into the chat, the mail list counts 0 of 1.
            Assert.True(TestGameRun.RunUntil(() => Shows("UIMailPanel", "NumText  \"邮件数量：0/1\"")));
            Assert.DoesNotContain("关于充值未到账", EngineHost.Show("UIMailPanel"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheWordFilterMasksEachBannedWordWithTheSpacesInside()
    {
        if (TestGame.Fresh()) return;
        // No server here; the filter is used only after the sdk login screen's button exists.
        TestGameRun.StartGame();
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("sdk_login_simulate_ui(Clone)/Btn_LoginGame") != null));
        var filter = FilterWordUtil.Instance;

        filter.SourctText = "你是个傻瓜";
        Assert.Equal("你是个**", filter.Filter('*'));
        // Spaces inside a banned word are masked too: "笨 蛋" becomes three stars and "傻瓜笨蛋" becomes
        // four, while the comma is kept.
        filter.SourctText = "笨 蛋，傻瓜笨蛋";
        Assert.Equal("***，****", filter.Filter('*'));
        filter.SourctText = "大家好";
        Assert.Equal("大家好", filter.Filter('*'));
        // CheckFilter is false for a clean line and true once it holds a banned word.
        Assert.False(filter.CheckFilter());
        filter.SourctText = "真是个笨蛋";
        Assert.True(filter.CheckFilter());
    }

    [Fact]
    public void AChannelCoolsDownForItsConfiguredSecondsAndRefusesARepeatedWorldLine()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("chat.json"))
        {
            ToLobbyChat(server);
            // The input's placeholder text shows the cooldown.
            var placeholder = (UnityEngine.UI.Text)EngineHost.FindPath(Input).GetComponent<UnityEngine.UI.InputField>().placeholder;
            EngineHost.Execute("type " + Input + " 第一句");
            Assert.True(TestGameRun.RunUntil(() => Shows("ChatView/WorldChatPane", "MyTextEx  \"第一句\"")));

            // A second line during the cooldown is refused with a tip, and only one request has
            // been sent.
            EngineHost.Execute("type " + Input + " 第二句");
            Assert.Contains("\"聊天冷却中\"", EngineHost.Show("Tip"));
            Assert.Single(Sent(server));
            // The world channel's 10 seconds, counted in whole seconds of the server clock.
            EngineHost.Frames(8, 1f);
            Assert.StartsWith("聊天冷却中", placeholder.text);
            EngineHost.Frames(3, 1f);
            Assert.Equal("请输入信息", placeholder.text);

            // Repeating the first line is refused once the cooldown is over, while a different
            // line goes out, so only the two distinct lines were sent.
            EngineHost.Execute("type " + Input + " 第一句");
            Assert.True(TestGameRun.RunUntil(() => Shows("Tip", "\"你发言重复了哦\"")));
            EngineHost.Execute("type " + Input + " 第二句");
            Assert.True(TestGameRun.RunUntil(() => Sent(server).Length == 2));
            Assert.Equal(new[] { "第一句", "第二句" }, Sent(server).Select(m => m.msg.msg));
        }
    }
}
