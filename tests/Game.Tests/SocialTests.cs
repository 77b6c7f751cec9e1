/*
 * Exercises the social panel against social.json: its four tabs, following and unfollowing from
 * the hot list, removing a blacklisted player, finding a player by id, and one's own QR code. The
 * QR code is read back by unpacking the texture's PNG chunks and handing the pixels to ZXing.
 * Server requests are checked through the last received message of each type.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    static bool Shows(string path, string text) { return EngineHost.Show(path).Contains(text); }

    /// <summary>
    /// Returns the last request of type T that the server received; Enumerable.Last throws when
    /// there is none, which fails the test.
    /// </summary>
    static T Last<T>(TestServer server) where T : m_hdr
    {
        return (T)server.Server.Received.Last(m => m.Message is T).Message;
    }

    /// <summary>
    /// Row paths in the list are this prefix plus ItemN, with N counted from 0.
    /// </summary>
    const string Rows = "UISocialPanel/ScrollView/Viewport/Content/";

    [Fact]
    public void TheSocialListsShowFollowsFansBlacklistAndOpponentsAndFollowAndUnfollow()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("social.json"))
        {
            TestSignIn.ToLobby();
            // The server's red dot for new fans shows on the lobby's social button.
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("LoginPanel/SocityPoint") != null));
            EngineHost.Execute("click LoginPanel/SocityBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("UISocialPanel", "\"夜猫子\"")));
            Assert.Contains("StateText  \"在线\"", EngineHost.Show(Rows + "Item0"));
            Assert.Contains("StateText  \"离线\"", EngineHost.Show(Rows + "Item1"));

            EngineHost.Execute("click UISocialPanel/TopBar/Tab1");
            Assert.True(TestGameRun.RunUntil(() => Shows("UISocialPanel", "\"小旋风\"")));
            Assert.Equal(0, Last<m_social_hot_tos>(server).social);
            Assert.Contains("FocusBtn  [Button]", EngineHost.Show(Rows + "Item1"));
            EngineHost.Execute("click " + Rows + "Item1/FocusBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows(Rows + "Item1", "CancelFocusBtn  [Button]")));
            Assert.Contains("StateText  \"关注 3 | 粉丝 2\"", EngineHost.Show(Rows + "Item1"));
            Assert.Contains("\"成功关注\"", EngineHost.Show("Tip"));
            // Following the second hot row sends m_social_set_tos for 20003, and the row's counts
            // and button change once the reply is in.
            Assert.Equal(20003u, Last<m_social_set_tos>(server).id);

            EngineHost.Execute("click " + Rows + "Item1/CancelFocusBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows(Rows + "Item1", "FocusBtn  [Button]") && !Shows(Rows + "Item1", "CancelFocusBtn")));
            // Unfollowing and removing from the blacklist both send m_social_del_tos and are told
            // apart by group: 1 here, 4 below.
            Assert.Equal(1, Last<m_social_del_tos>(server).group);

            EngineHost.Execute("click UISocialPanel/TopBar/Tab2");
            Assert.True(TestGameRun.RunUntil(() => Shows("UISocialPanel", "\"捣蛋鬼\"") && Shows("UISocialPanel", "\"刷屏王\"")));
            Assert.Equal(k_social.KSORT_HITS, Last<m_social_list_tos>(server).sort_id);
            EngineHost.Execute("click " + Rows + "Item0/QuitBlackBtn");
            Assert.True(TestGameRun.RunUntil(() => !Shows("UISocialPanel", "\"捣蛋鬼\"")));
            Assert.Equal(4, Last<m_social_del_tos>(server).group);

            EngineHost.Execute("click UISocialPanel/TopBar/Tab3");
            Assert.True(TestGameRun.RunUntil(() => Shows("UISocialPanel", "\"铁拳\"") && Shows("UISocialPanel", "\"闪电侠\"")));
            // Distinct keeps first-seen order, so every tab asked for its group, in tab order 1,
            // 2, 4, 8, with repeats dropped.
            Assert.Equal(new byte[] { 1, 2, 4, 8 }, server.Server.Received.Where(m => m.Message is m_social_list_tos)
                .Select(m => ((m_social_list_tos)m.Message).group).Distinct());
            Assert.Empty(EngineHost.Errors);
        }
    }

    [Fact]
    public void APlayerIsFoundByIdAndFollowedAndOnesOwnQrCodeCarriesOnesId()
    {
        if (TestGame.Fresh()) return;
        using (var server = new TestServer("social.json"))
        {
            TestSignIn.ToLobby();
            EngineHost.Execute("click LoginPanel/SocityBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UISocialPanel/AddAttentionBtn") != null));
            EngineHost.Execute("click UISocialPanel/AddAttentionBtn");
            Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("UIAddAttentionPanel/playerIDInput") != null));

            EngineHost.Execute("type UIAddAttentionPanel/playerIDInput 20008");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIAddAttentionPanel/RoleItems", "NameText  \"追风少年\"")));
            EngineHost.Execute("click UIAddAttentionPanel/AddAttentioButton");
            Assert.True(TestGameRun.RunUntil(() => Shows("UIAddAttentionPanel", "AddAttentioButton  \"已关注\"")));
            Assert.Equal(20008u, Last<m_social_set_tos>(server).id);

            // An id that no player has: the server's error code, and no card.
            EngineHost.Execute("type UIAddAttentionPanel/playerIDInput 12345");
            // Waits for the server's error reply, then runs the client 0.2 longer before checking
            // that no card was shown.
            Assert.True(TestGameRun.RunUntil(() => server.Server.Sent.Any(m => m.Message is m_role_view_toc && ((m_role_view_toc)m.Message).errno != 0)));
            TestGameRun.RunUntil(() => false, 0.2);
            Assert.Null(EngineHost.FindPath("UIAddAttentionPanel/RoleItems"));

            var code = (Texture2D)EngineHost.FindPath("UIAddAttentionPanel/RawImage").GetComponent<RawImage>().texture;
            // The code carries one's own id, 10001, after a fixed prefix.
            Assert.Equal("get_role_social,10001", ReadQrCode(code));

            // Scanning is the platform SDK's: without it there is no camera.
            EngineHost.Execute("click UIAddAttentionPanel/ScanBtn");
            Assert.True(TestGameRun.RunUntil(() => Shows("Tip", "\"当前设备没有摄像头，无法扫码\"")));
            Assert.Empty(EngineHost.Errors);
        }
    }

    /// <summary>The text of the QR code in the texture, read by ZXing from the picture the texture encodes (a PNG in the engine stand-in).</summary>
    static string ReadQrCode(Texture2D texture)
    {
        // Parsed as PNG: it skips the 8-byte signature, then walks chunks made of a 4-byte
        // big-endian length, a 4-byte type, the data and a 4-byte CRC, appending each IDAT chunk's
        // data.
        byte[] png = texture.EncodeToJPG();
        var idat = new MemoryStream();
        for (int at = 8; at < png.Length;)
        {
            int length = png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
            if (System.Text.Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") idat.Write(png, at + 8, length);
            // The 12 covers the length, type and CRC fields around the data, so a chunk with 13
            // data bytes moves at forward by 25.
            at += 12 + length;
        }
        idat.Position = 0;
        var raw = new MemoryStream();
        // The joined IDAT data form one zlib stream, which decompresses to the scanlines.
        using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
        int w = texture.width, h = texture.height;
        byte[] rows = raw.ToArray(), rgba = new byte[w * h * 4];
        // Each scanline is a filter byte followed by w*4 RGBA bytes. The copy drops the filter
        // byte and keeps the rest as stored, which yields the pixels only for unfiltered rows. For
        // w = 3, row y starts at 13y + 1.
        for (int y = 0; y < h; y++) System.Array.Copy(rows, y * (w * 4 + 1) + 1, rgba, y * w * 4, w * 4);
        var source = new ZXing.RGBLuminanceSource(rgba, w, h, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
        // ZXing's Decode returns null when it finds no code, so .Text then throws and the test
        // fails.
        return new ZXing.BarcodeReaderGeneric().Decode(source).Text;
    }
}
