/*
 * Unit tests of the framework the game is built on: event dispatch, reuse of pooled messages,
 * binary config rows, translation lookup and countdown text measured from the server clock. Only
 * the last test starts the engine.
 */
using System.Collections.Generic;
using Game;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void DispatchReachesListenersUntilRemoved()
    {
        var got = new List<string>();
        EventCallback<int> first = n => got.Add("first " + n);
        EventCallback<int> second = n => got.Add("second " + n);
        GameDispatcher.AddEventListener("TEST_EVENT", first);
        GameDispatcher.AddEventListener("TEST_EVENT", second);
        GameDispatcher.Dispatch("TEST_EVENT", 1);
        GameDispatcher.RemoveEventListener("TEST_EVENT", first);
        GameDispatcher.Dispatch("TEST_EVENT", 2);
        GameDispatcher.RemoveEventListener("TEST_EVENT", second);
        GameDispatcher.Dispatch("TEST_EVENT", 3);

        // Listeners run in the order added, and removal stops only the one removed: 1 reaches
        // both, 2 reaches only second, 3 reaches neither.
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, got);
    }

    [Fact]
    public void PooledObjectComesBackReset()
    {
        var reply = ObjectPool.GetResetObject<m_system_auth_toc>();
        reply.errno = 7;
        reply.strerrno.Add("x");
        ObjectPool.DisposeObject(reply);

        var again = ObjectPool.GetResetObject<m_system_auth_toc>();

        // The disposed reply comes back as the same object with errno 0 and strerrno empty, so no
        // earlier state carries into its reuse.
        Assert.Same(reply, again);
        Assert.Equal(0u, again.errno);
        Assert.Empty(again.strerrno);
    }

    [Fact]
    public void ConfigRowsReadBackAsWrittenByKey()
    {
        var table = new ByteArray();
        // The table starts with its row count written as a short, followed by the rows; they read
        // back keyed by each row's key.
        table.WriteShort(2);
        new f_etc { key = "heartbeat_intvl", value = "30" }.write(table);
        new f_etc { key = "rename_coin", value = "100" }.write(table);

        Dictionary<string, ConfigEtc> rows = XMLReader.ReadBinaryConfigsByFile<string, ConfigEtc>(table.Buff, "f_etc");

        Assert.Equal(2, rows.Count);
        Assert.Equal("30", rows["heartbeat_intvl"].value);
        Assert.Equal("100", rows["rename_coin"].value);
    }

    [Fact]
    public void LanguageTextsAreLookedUpBySourceText()
    {
        var pack = new LanguagePack();
        // Each line holds a source text and its translation split by a tab; a text with no entry
        // falls back to itself.
        LanguageMgr.LoadLanguage("正在获取服务器列表\tGetting the server list\n连接游戏中\tConnecting", pack);
        LanguageMgr.current = new LanguageConfigPack(pack);

        Assert.Equal("Getting the server list", LanguageMgr.Get("正在获取服务器列表"));
        Assert.Equal("没有译文", LanguageMgr.Get("没有译文"));
    }

    [Fact]
    public void TimeLeftIsCountedFromTheServerClock()
    {
        TestGame.StartEngine();
        Singleton<Global>.Instance.systemTime = 1000000;

        // With the clock at 1000000, a time 2 days 3 hours 59 seconds ahead shows only days and
        // hours, 310 seconds ahead shows 5 minutes 10 seconds, and a past time shows 0 seconds.
        Assert.Equal("2天3小时", TimeFormat.GetLeftTimeZh(1000000 + 2 * 86400 + 3 * 3600 + 59));
        Assert.Equal("5分钟10秒", TimeFormat.GetLeftTimeZh(1000000 + 310));
        Assert.Equal("0秒", TimeFormat.GetLeftTimeZh(999000));
        Assert.Equal("3小时前", TimeFormat.parsePeriodSeconds(3 * 3600 + 5));
    }
}
