/*
 * Tests the daily sign-in panel, which the map opens by itself once the saved level is 19. Each
 * test prepares a store directory with PastLevel19 and claims through Claim. For a later day, it
 * rewinds today's and yesterday's keys with ToNextDay and claims again in the same directory.
 * Rewards are compared against the dDataSign rows, and the streak against DB_GGQianDaoCount.
 */
using Xunit;

public class SignTests
{
    static DataManager Data { get { return Singleton<DataManager>.Instance; } }
    static UserManager User { get { return Singleton<UserManager>.Instance; } }

    /// <summary>A player who has passed level 19: from then on the map opens the sign-in panel by itself, once a day.</summary>
    static string PastLevel19()
    {
        string dir = Play.NewDir();
        // Starts once so the store exists in dir before the key below is saved.
        Play.StartIn(dir, "wait 1");
        Data.SaveDBKey("DB_iNowPassLevelID", 19);
        return dir;
    }

    /// <summary>A run to the map, where the sign-in panel opens and the player claims.</summary>
    static GameHost Claim(string dir)
    {
        GameHost host = Play.StartIn(dir, "wait 3");
        Assert.NotNull(Play.Active<SignUI>());
        host.Run("call SignUI.ClickUpdate");
        host.Run("wait 1");
        return host;
    }

    /// <summary>Moves the store's day keys back a day, as if the last run was yesterday.</summary>
    static void ToNextDay(bool claimedYesterday)
    {
        string today = Util.GetNowTime_Day();
        // Clearing today's keys makes today look unclaimed. Yesterday's key then decides the
        // streak: 1 continues it, and 0 restarts it at row 1.
        Data.SaveDBKey("DB_GGQianDaoBooL" + today, 0);
        Data.SaveDBKey("DB_Sgin_" + today, 0);
        Data.SaveDBKey("DB_GGQianDaoBooL" + Util.GetLast_Day(), claimedYesterday ? 1 : 0);
    }

    [Fact]
    public void AClaimGrantsTheDaysRewardAndCountsTheStreak()
    {
        string dir = PastLevel19();
        int gold = User.getGold();
        Assert.Equal("6", Data.dDataSign["1"]["icon"]);
        Claim(dir);
        Assert.Equal(gold + int.Parse(Data.dDataSign["1"]["inumber1"]), User.getGold());
        Assert.Equal(1, Data.GetDBKey("DB_GGQianDaoCount", 0));
        Assert.Equal(1, Data.GetDBKey("DB_GGQianDaoBooL" + Util.GetNowTime_Day(), 0));
    }

    [Fact]
    public void ASecondClaimTheSameDayGrantsNothing()
    {
        string dir = PastLevel19();
        // The wait lets the panel close. The new run in the same directory on the same day must
        // not reopen the panel or pay again.
        Claim(dir).Run("wait 4");
        Assert.Null(Play.Active<SignUI>());
        int gold = User.getGold();
        Play.StartIn(dir, "wait 3");
        Assert.Null(Play.Active<SignUI>());
        Assert.Equal(gold, User.getGold());
        Assert.Equal(1, Data.GetDBKey("DB_GGQianDaoCount", 0));
    }

    [Fact]
    public void TheNextDayGoesOnWithTheNextReward()
    {
        string dir = PastLevel19();
        Claim(dir);
        // Yesterday counts as claimed, so this claim uses row 2 and the count reaches 2.
        ToNextDay(true);
        Assert.Equal("1", Data.dDataSign["2"]["icon"]);
        int spoon = User.getSkill_spoon(true);
        Claim(dir);
        Assert.Equal(spoon + int.Parse(Data.dDataSign["2"]["inumber1"]), User.getSkill_spoon(true));
        Assert.Equal(2, Data.GetDBKey("DB_GGQianDaoCount", 0));
    }

    [Fact]
    public void AMissedDayStartsTheStreakOver()
    {
        string dir = PastLevel19();
        Claim(dir);
        // Yesterday is unclaimed, so the claim falls back to row 1 and the count resets to 1.
        ToNextDay(false);
        int gold = User.getGold();
        Claim(dir);
        Assert.Equal(gold + int.Parse(Data.dDataSign["1"]["inumber1"]), User.getGold());
        Assert.Equal(1, Data.GetDBKey("DB_GGQianDaoCount", 0));
    }
}
