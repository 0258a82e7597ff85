/*
 * Checks the timed promotions and the notifications scheduled when the game is paused. The
 * promotion tests read the activity table and the saved end-time and cooldown keys. They force a
 * promotion to end by setting its saved end time into the past, either across a restart in the
 * same folder or while the map runs. The notification tests point EngineHost.Output at a list to
 * capture the scheduling calls, then restore the previous sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PromotionTests
{
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    [Fact]
    public void TheFirstRunPicksTheTopOrderPromotionAndTheMapShowsItsSale()
    {
        Play.Start("wait 3");
        Assert.Equal(1, GameActivity.activity.iNowActivity);
        Assert.Equal("5", Data.dDataActivity["1"]["order"]);
        Assert.Equal(1, Data.GetDBKey("db_iNowActivity", 0));
        // The saved end must lie in the minute before now plus duration_time hours in seconds. For
        // example, a duration of 24 gives now + 86400.
        int end = DataManager.GetAudioNowTime() + int.Parse(Data.dDataActivity["1"]["duration_time"]) * 3600;
        Assert.InRange(Data.GetDBKey("db_Activate_Now", 0), end - 60, end);
        Assert.True(LevelSceneUI.action.SaleBtn.activeInHierarchy);
    }

    [Fact]
    public void WhenThePromotionEndsItsCooldownSkipsItForTheNextOrder()
    {
        string dir = Play.NewDir();
        Play.StartIn(dir, "wait 3");
        // An end time one second ago makes the next start in this folder find the promotion over.
        Data.SaveDBKey("db_Activate_Now", DataManager.GetAudioNowTime() - 1);
        Play.StartIn(dir, "wait 3");
        Assert.Equal("4", Data.dDataActivity["2"]["order"]);
        Assert.Equal(2, GameActivity.activity.iNowActivity);
        Assert.True(Data.GetDBKey("db_Activate_cd_2", 0) > DataManager.GetAudioNowTime());
    }

    [Fact]
    public void ThePromotionClosesOnTheMapWhenItsTimeIsOver()
    {
        GameHost host = Play.Start("wait 3");
        Assert.True(LevelSceneUI.action.SaleBtn.activeInHierarchy);
        Data.SaveDBKey("db_Activate_Now", DataManager.GetAudioNowTime() - 1);
        host.Run("wait 2");
        Assert.False(LevelSceneUI.action.SaleBtn.activeInHierarchy);
        Assert.Equal(0, GameActivity.activity.iNowActivity);
    }

    [Fact]
    public void PausingWithLivesMissingSchedulesTheLivesFullReminderAndResumingCancelsIt()
    {
        List<string> output = new List<string>();
        Action<string> old = EngineHost.Output;
        try
        {
            GameHost host = new GameHost(Play.NewDir(), china: true);
            host.Run("wait 3");
            Singleton<UserManager>.Instance.addPower(-3, false);
            // Capture starts only here, so messages from startup are not in the list.
            EngineHost.Output = output.Add;
            host.Run("pause");
            int delay = Data.GetDBKey("DB_FullLoveTime", 0) - Util.GetNowTime();
            string reminder = output.Single(s => s.Contains("SetNotification(") && s.Contains("你的体力恢复满了"));
            // The first argument is the reminder's id, which resume must cancel. The second is its
            // delay in milliseconds, checked against the seconds until lives are full, give or
            // take 2 s.
            string[] args = reminder.Substring(reminder.IndexOf('(') + 1).Split(", ");
            Assert.InRange(long.Parse(args[1]), (delay - 2) * 1000L, (delay + 2) * 1000L);
            host.Run("resume");
            Assert.Contains(output, s => s.EndsWith("CancelNotification(" + args[0] + ")"));
        }
        finally
        {
            // Runs even when an assertion throws, so later tests do not write into this list.
            EngineHost.Output = old;
        }
    }

    [Fact]
    public void PausingWithFullLivesSchedulesNoLivesReminder()
    {
        List<string> output = new List<string>();
        Action<string> old = EngineHost.Output;
        try
        {
            GameHost host = new GameHost(Play.NewDir(), china: true);
            host.Run("wait 3");
            EngineHost.Output = output.Add;
            host.Run("pause");
            Assert.Contains(output, s => s.Contains("SetNotification("));
            Assert.DoesNotContain(output, s => s.Contains("你的体力恢复满了"));
        }
        finally
        {
            EngineHost.Output = old;
        }
    }

    [Fact]
    public void PausingSchedulesNoTestNotificationsForThePlayer()
    {
        GameHost host = new GameHost(Play.NewDir(), china: true);
        host.Run("wait 3");
        List<string> output = new List<string>();
        Action<string> old = EngineHost.Output;
        EngineHost.Output = output.Add;
        host.Run("pause");
        EngineHost.Output = old;
        Assert.Contains(output, s => s.Contains("SetNotification("));
        Assert.DoesNotContain(output, s => s.Contains("SetNotification(") && s.Contains("测试"));
    }
}
