/*
 * Starts a fresh run and checks that it reaches LevelScene with the language and map-button tables
 * loaded, with iLoveMaxAll lives and gold of at least zero.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheLevelSceneWithTablesAndANewPlayer()
    {
        Play.Start("wait 3");
        Assert.Equal("LevelScene", UnityEngine.EngineHost.ActiveSceneName);
        Assert.NotEmpty(Singleton<DataManager>.Instance.dDataLanguage);
        Assert.NotEmpty(Singleton<DataManager>.Instance.dDataMapBtnConf);
        Assert.Equal(Singleton<DataManager>.Instance.iLoveMaxAll, Singleton<UserManager>.Instance.getPower());
        Assert.True(Singleton<UserManager>.Instance.getGold() >= 0);
    }
}
