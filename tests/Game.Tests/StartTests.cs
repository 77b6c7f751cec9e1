/*
 * Starts the game with no scripted server and checks that it reaches the simulated SDK sign-in
 * screen with an empty nickname, past the preloading screen, with the config and scene tables
 * already loaded.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheSimulatedSignInWithTheTablesLoaded()
    {
        if (TestGame.Fresh()) return;
        TestGameRun.StartGame();

        Assert.True(TestGameRun.RunUntil(() => EngineHost.FindPath("sdk_login_simulate_ui(Clone)/Btn_LoginGame") != null));

        string screen = EngineHost.Show();
        Assert.Contains("Btn_LoginGame  [Button]", screen);
        Assert.Contains("Input_NickName  [InputField \"\"]", screen);
        Assert.DoesNotContain("GamePreLoading", screen);
        Assert.Equal("30", Singleton<Global>.Instance.GetETC("heartbeat_intvl"));
        Assert.Equal("map_4", Singleton<SceneDataManager>.Instance.GetSceneData(4).sceneName);
        Assert.Empty(EngineHost.Errors);
    }
}
