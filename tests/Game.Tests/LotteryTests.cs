/*
 * Checks the daily lottery spin on the map. The first spin must change the player's reward stock,
 * set the day's spin count to 1 and hide the map's badge. A second spin that day must leave the
 * stock unchanged.
 */
using System;
using System.Linq;
using Xunit;

public class LotteryTests
{
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }

    /// <summary>What a reward adds to: gold, lives, unlimited lives and every booster.</summary>
    static string Stock()
    {
        // Builds one comma-joined string of every rewardable saved value, each read with default
        // 0, so a single comparison catches any reward. A booster type named X is read from key
        // DB_X.
        return string.Join(",", new[] { "DB_Gold", "DB_LoveCount", "DB_LoveInfiniteTime" }
            .Concat(Enum.GetNames(typeof(Put_SkillType)).Select(s => "DB_" + s)).Select(k => Data.GetDBKey(k, 0)));
    }

    [Fact]
    public void TheSpinGrantsOnceADay_ASecondSpinGrantsNothing()
    {
        GameHost host = Play.Start("wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        Assert.True(LevelSceneUI.action.LotterUIHongdian.activeInHierarchy);
        host.Run("call LevelSceneUI.OpenLotteryUI");
        host.Run("wait 1");
        string before = Stock();
        host.Run("call LotteryUI.ClickSpin");
        host.Run("wait 1");
        Assert.NotEqual(before, Stock());
        // The spin counter's key ends with the current day.
        Assert.Equal(1, Data.GetDBKey("DB_iNowZhuan" + Util.GetNowTime_Day(), 0));
        Assert.False(LevelSceneUI.action.LotterUIHongdian.activeInHierarchy);

        string after = Stock();
        host.Run("call LotteryUI.ClickSpin");
        host.Run("wait 1");
        Assert.Equal(after, Stock());
    }
}
