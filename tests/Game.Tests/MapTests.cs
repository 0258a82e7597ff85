/*
 * Drives the level map through the game host. A level button opens the pre-game panel and plays
 * into the game scene, and playing with no lives opens the lives shop while staying on the map.
 * Switched-off music and sound survive a restart in the same save folder, and quitting a level
 * returns to the map. Every test first closes the sale panel if a fresh start shows it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Three seconds of frames bring a fresh start to the map.
    /// </summary>
    const string ToMap = "wait 3";

    static void CloseSale(GameHost host)
    {
        // The panel is closed only when found active, so a start without it runs on untouched.
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
    }

    [Fact]
    public void ALevelButtonOpensPlayUIForThatLevel()
    {
        GameHost host = Play.Start(ToMap);
        CloseSale(host);
        host.Run("tap Level1");
        host.Run("wait 1");
        PlayUI play = Play.Active<PlayUI>();
        Assert.NotNull(play);
        Assert.Equal(1, Singleton<LevelManager>.Instance.iLevelIndex);
        Assert.Equal("Level 1", play.Level_Interface_LevelS.text);
        Assert.False(string.IsNullOrEmpty(play.TextRemark.text));
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 3");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
    }

    [Fact]
    public void PlayWithNoLivesOpensBuyLivesInsteadOfTheGame()
    {
        GameHost host = Play.Start(ToMap);
        CloseSale(host);
        UserManager user = Singleton<UserManager>.Instance;
        // Subtracting the current count leaves exactly zero lives.
        user.addPower(-user.getPower(), false);
        host.Run("tap Level1");
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 3");
        Assert.Equal("LevelScene", EngineHost.ActiveSceneName);
        Assert.NotNull(Play.Active<BuyLivesUI>());
    }

    [Fact]
    public void MusicAndSoundSwitchedOffStayOffAfterARestart()
    {
        string dir = Play.NewDir();
        // The second start below reuses dir, so it reads the switch values this run saved.
        GameHost host = Play.StartIn(dir, ToMap);
        CloseSale(host);
        host.Run("call LevelSceneUI.OpenSettingUI");
        host.Run("wait 1");
        host.Run("tap MusicScrollbar");
        host.Run("tap 360 640");                            // inside the panel: it stays
        host.Run("tap SoundScrollbar");
        Assert.NotNull(Play.Active<SettingUI>());
        Assert.False(Singleton<DataManager>.Instance.MusicSwitch);
        Assert.False(Singleton<DataManager>.Instance.SoundSwitch);
        Play.StartIn(dir, ToMap);
        Assert.False(Singleton<DataManager>.Instance.MusicSwitch);
        Assert.False(Singleton<DataManager>.Instance.SoundSwitch);
    }

    [Fact]
    public void ExitFromALevelGoesBackToTheMap()
    {
        GameHost host = Play.Start(ToMap);
        CloseSale(host);
        host.Run("tap Level1");
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 5");
        host.Run("call GamePanelUI.Pause");
        host.Run("wait 1");
        // Quit first opens a confirmation panel, and only ExitUI.ClickExit leaves the level.
        host.Run("call PauseUI.ClickQuit");
        host.Run("wait 1");
        Assert.NotNull(Play.Active<ExitUI>());
        host.Run("call ExitUI.ClickExit");
        host.Run("wait 3");
        Assert.Equal("LevelScene", EngineHost.ActiveSceneName);
    }
}
