/*
 * Drives the game through host commands against a scripted TestServer, then checks what panels
 * show and which messages the client sent. Each test returns at once when TestGame.Fresh() is
 * true. Otherwise it enters the match through EnterBattle, then clicks, waits and asserts in a
 * fixed order, and ends by asserting that EngineHost recorded no errors. Got and EnterBattle are
 * the shared steps; Shows and Sent come in through the static import.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static TestGameRun;

/// <summary>Battle together in the match: emotes, team commands and map voice (emote.json, the team fight on
/// map 6), and the alliance offered with the wing (ally.json, map 4).</summary>
public class AllyTests
{
    /// <summary>
    /// Polls through RunUntil until the server has received at least count messages with this exact
    /// name; with the default of one, a second identical send would not change the result.
    /// </summary>
    static bool Got(TestServer server, string name, int count = 1)
    {
        return TestGameRun.RunUntil(() => server.Received().Count(n => n == name) >= count);
    }

    /// <summary>Signs in, enters the match, waits for what the last push on entering shows and for the button
    /// to show; its cooldown part starts on the frame after.</summary>
    static void EnterBattle(string path, string lastPush, string button)
    {
        TestSignIn.ToLobby();
        // Entering the game starts from the lobby's login panel; the wait on lastPush comes before
        // the button wait, so the server's entering pushes have been handled when the button is
        // checked.
        EngineHost.Execute("click LoginPanel/Btn_EnterGame");
        Assert.True(Shows(path, lastPush));
        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath(button).activeInHierarchy));
        // Callers click the button right after this returns, so this frame has to pass first.
        EngineHost.Frame();
    }

    [Fact]
    public void AnEmoteShowsOverTheRoleATeamCommandIsSentAndShownAndATeammatesVoicePlays()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("emote.json"))
        {
            // Here entering counts as done when the team-fight root shows KillText reading 0, and
            // Btn_face is the button awaited.
            EnterBattle("GamePanel/TeamFightGO", "KillText  \"0\"", "GamePanel/Btn_face");
            // Includes inactive children (the true argument), and Where is lazy, so each later
            // Count re-reads the current enabled flags instead of a snapshot taken here.
            var faces = EngineHost.FindPath("HUD/NameImageRoot").GetComponentsInChildren<GUIChangeSpriteImage>(true).Where(i => i.name == "Face");
            // Before any emote is chosen, none of the Face images may be enabled.
            Assert.DoesNotContain(faces, i => i.enabled);

            EngineHost.Execute("click GamePanel/Btn_face");
            EngineHost.Frame(); // the emotes' cooldown parts start on the frame after they show
            EngineHost.Execute("click FaceItems/Bg/Face1");
            // Exactly one Face turns on, so the emote appears over a single role only.
            Assert.True(TestGameRun.RunUntil(() => faces.Count(i => i.enabled) == 1));
            // The chat message must go on the map voice channel and carry exactly one image whose
            // id matches the clicked Face1; Single throws if there are none or several.
            Assert.Equal(k_chat.KCHAT_CHANNEL_VMAP, (int)Sent<m_chat_msg_tos>(server).id);
            Assert.Equal("face1", Sent<m_chat_msg_tos>(server).msg.imgs.Single().id);

            EngineHost.Execute("click TeamFightGO/Team_CMD_1");
            // The role name is read after entering; both the command text and the acknowledgement
            // embed it, the ack joining CMD_ACK, 10001, that name and command 1 with commas.
            string me = Singleton<Global>.Instance.role.name;
            Assert.True(Shows("GamePanel/TeamFightGO", "CmdText  \"" + me + "：进攻！\""));
            Assert.Equal("CMD_ACK,10001," + me + ",1", Sent<m_vmap_cmd_tos>(server).cmd);
            // Text descriptions turn newlines into a backslash and n, so the sender label and the
            // line after it are matched as one escaped string.
            Assert.True(Shows("MapVoicePanel/PlayVoicePanel", "Name_Sender  \"队友:\\n马上到\""));

            EngineHost.Execute("click MapVoicePanel/PlayVoicePanel/FocusBtn");
            Assert.True(Shows("Tip", "\"成功关注\""));
            // Following the sender sends a social set request carrying id 20002.
            Assert.Equal(20002u, Sent<m_social_set_tos>(server).id);
            EngineHost.Execute("click MapVoicePanel/Team_Btn_Voice");
            // The expected fragment stops before the label's closing quote, leaving the rest of
            // the label open.
            Assert.True(Shows("MapVoicePanel/InputVoicePanel", "InputLabel  \"您正在说话"));
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void TheWingIsSentOnceACooldownAndPickingUpAFoesWingOffersTheAlliance()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("ally.json"))
        {
            // Here entering counts as done when a TargetPoint clone appears on the minimap's
            // depth3 layer.
            EnterBattle("MiniMap/depth3", "TargetPoint(Clone)", "GamePanel/Btn_Ally");

            EngineHost.Execute("click GamePanel/Btn_Ally");
            Assert.True(Got(server, "m_vmap_set_ball_tos"));
            // After one send the Button component is disabled, so the next click must not send
            // again; ten frames later the received count is still one.
            Assert.False(EngineHost.FindPath("GamePanel/Btn_Ally").GetComponent<UnityEngine.UI.Button>().enabled);
            EngineHost.Execute("click GamePanel/Btn_Ally");
            EngineHost.Frames(10);
            Assert.Equal(1, server.Received().Count(n => n == "m_vmap_set_ball_tos"));

            // The key input leads to the pickup: the invite panel names the foe, and a pickup
            // request for id 20001 is sent.
            EngineHost.Execute("key S 10");
            Assert.True(Shows("UIAllyInvitePanel", "NameText  \"对手\""));
            Assert.Equal(20001u, Sent<m_vmap_ball_pickup_tos>(server).id);
            EngineHost.Execute("click UIAllyInvitePanel/OKBtn");
            Assert.True(Shows("Tip", "\"您已和 对手 达成结盟关系\""));
            Assert.True(Sent<m_vmap_ball_result_tos>(server).result);
            // Accepting sends a result of true, and the ally controller then reports 20001, the
            // same id as the pickup.
            Assert.True(TestGameRun.RunUntil(() => BaseController<AllyController>.Instance.GetAllyId() == 20001));
            // A Button describes itself as [Button] only while interactable, so this also requires
            // the ally voice button to be enabled.
            Assert.True(Shows("GamePanel/MapAllyVoicePanel", "Btn_AllyVoice  [Button]"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
