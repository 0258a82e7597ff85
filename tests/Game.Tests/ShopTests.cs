/*
 * Drives the game through GameHost script commands to test the shop panels. Each test starts a
 * run, opens a panel with a call command and waits. It then asserts on the managers' gold, lives
 * and booster counts, and on which panel Play.Active reports. Tests that need saved state start a
 * run in a fresh directory, write a store key through DataManager, then start again in that
 * directory so the run begins from that key. Purchases answer unpaid unless
 * BillingService.SetPaidForTests(true) is set around the Pay call.
 */
using System.Collections.Generic;
using Billing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Starts a run and closes BuySaleUI if it opened on the map, so each test begins with no panel
    /// in front of the map.
    /// </summary>
    static GameHost ToMap()
    {
        GameHost host = Play.Start("wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        return host;
    }

    static UserManager User { get { return Singleton<UserManager>.Instance; } }

    [Fact]
    public void RefillingLivesWithGoldFillsThemAndSpendsTheGold()
    {
        GameHost host = ToMap();
        // A new player starts with iLoveMaxAll lives, so this leaves two short of full and gives
        // the refill something to fill.
        User.addPower(-2, false);
        int gold = User.getGold();
        host.Run("call LevelSceneUI.OpenBuyLivesUI");
        host.Run("wait 1");
        host.Run("call BuyLivesUI.buyPower");
        host.Run("wait 3");
        Assert.Equal(Singleton<DataManager>.Instance.iLoveMaxAll, User.getPower());
        // The refill must cost exactly 60 gold and close the lives panel afterwards.
        Assert.Equal(gold - 60, User.getGold());
        Assert.Null(Play.Active<BuyLivesUI>());
    }

    [Fact]
    public void RefillingWithTooLittleGoldOpensTheGoldShopThenTheLivesPanelAgain()
    {
        GameHost host = ToMap();
        User.addPower(-2, false);
        // Leaves exactly 10 gold: with 150 gold this deletes 140. The refill then cannot be paid,
        // so lives and gold must stay as they were.
        User.delGold(User.getGold() - 10);
        int power = User.getPower();
        host.Run("call LevelSceneUI.OpenBuyLivesUI");
        host.Run("wait 1");
        host.Run("call BuyLivesUI.buyPower");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<BuyGoldUI>());
        Assert.Null(Play.Active<BuyLivesUI>());
        Assert.Equal(power, User.getPower());
        Assert.Equal(10, User.getGold());
        // Closing the gold shop must bring the lives panel back on its own.
        host.Run("call BuyGoldUI.CloseGoldUI");
        host.Run("wait 2");
        Assert.Null(Play.Active<BuyGoldUI>());
        Assert.NotNull(Play.Active<BuyLivesUI>());
    }

    [Fact]
    public void APurchaseAnsweredUnpaidGrantsNothingAndTheShopStays()
    {
        GameHost host = ToMap();
        int gold = User.getGold();
        host.Run("call LevelSceneUI.OpenBuyGoldUI");
        host.Run("wait 1");
        // With no paid flag set, the purchase answers unpaid, so gold, getLoveInfinite and the
        // db_PayLog key stay unchanged.
        host.Run("call BuyGoldeUI_Lgold.Pay");
        host.Run("wait 3");
        Assert.Equal(gold, User.getGold());
        Assert.Equal(0, User.getLoveInfinite());
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDBKey("db_PayLog", 0));
        Assert.NotNull(Play.Active<BuyGoldUI>());
    }

    [Fact]
    public void APurchaseSetToPaidGrantsItsRowAndTheMapOffersTheNextPack()
    {
        // The pack was offered today, an hour ago: the map shows its button for the rest of the two hours.
        string dir = Play.NewDir();
        // The first run sets up the store in dir so the key below is saved there, and the second
        // run starts from it.
        Play.StartIn(dir, "wait 1");
        Singleton<DataManager>.Instance.SaveDBKey("DB_sGoogleLibaoTime" + Util.GetNowTime_Day(), Util.GetNowTime() - 3600);
        GameHost host = Play.StartIn(dir, "wait 3");
        // Read before paying, so the expected gains come from the table row instead of fixed
        // numbers.
        Dictionary<string, string> row = PayManager.GetActivityRow(BuyDaojuLbUI1.PayKey);
        int gold = User.getGold(), spoon = User.getSkill_spoon(true), dropper = User.getSkill_dropper(true), brush = User.getSkill_brush(true);
        host.Run("call LevelSceneUI.OpenGoogleLB");
        host.Run("wait 1");
        // The finally resets the flag even if Pay throws, so other tests in the same process still
        // get unpaid answers.
        try
        {
            BillingService.SetPaidForTests(true);
            host.Run("call BuyDaojuLbUI1.Pay");
            host.Run("wait 1");
        }
        finally
        {
            BillingService.SetPaidForTests(false);
        }
        Assert.Equal(gold + int.Parse(row["iGold"]), User.getGold());
        Assert.Equal(spoon + int.Parse(row["spoon"]), User.getSkill_spoon(true));
        Assert.Equal(dropper + int.Parse(row["dropper"]), User.getSkill_dropper(true));
        Assert.Equal(brush + int.Parse(row["brush"]), User.getSkill_brush(true));
        // A PayKeyLog value of 1 records the purchase. Once the panel has closed, opening the pack
        // again must show BuyDaojuLbUI2.
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("PayKeyLog" + BuyDaojuLbUI1.PayKey, 0));
        host.Run("wait 4");
        Assert.Null(Play.Active<BuyDaojuLbUI1>());
        host.Run("call LevelSceneUI.OpenGoogleLB");
        host.Run("wait 1");
        Assert.NotNull(Play.Active<BuyDaojuLbUI2>());
    }

    [Fact]
    public void TheFreePackADayAfterTheFirstLoginIsGrantedOnceForTwoPresses()
    {
        string dir = Play.NewDir();
        new GameHost(dir, china: true).Run("wait 1");
        // 90000 seconds is 25 hours, which puts the first login more than a day back.
        Singleton<DataManager>.Instance.SaveDBKey("DB_FirstLoginGetNowTime", Util.GetNowTime() - 90000);
        GameHost host = new GameHost(dir, china: true);
        host.Run("wait 3");
        int gold = User.getGold(), spoon = User.getSkill_spoon(true);
        host.Run("call LevelSceneUI.OpenReward24");
        host.Run("wait 1");
        host.Run("call SaleChinaUI.Pay");
        host.Run("wait 1");
        host.Run("call SaleChinaUI.Pay");                  // again, before the panel closes
        host.Run("wait 4");
        // Two presses must grant 20 gold and 2 spoons only once.
        Assert.Equal(gold + 20, User.getGold());
        Assert.Equal(spoon + 2, User.getSkill_spoon(true));
        Assert.Null(Play.Active<SaleChinaUI>());
    }

    [Fact]
    public void TheBackpackBuysABoosterWithGold()
    {
        // The China edition's mail button opens the backpack.
        GameHost host = new GameHost(Play.NewDir(), china: true);
        host.Run("wait 3");
        int gold = User.getGold(), spoon = User.getSkill_spoon(true);
        host.Run("call LevelSceneUI.OpenMessageUI");
        host.Run("wait 1");
        host.Run("tap Item1");
        host.Run("wait 1");
        // Read after the item is tapped. The purchase must cost exactly this price and add 3
        // spoons.
        int price = Singleton<DataManager>.Instance.BuySkillMoney;
        host.Run("call ReadBuy.Buy");
        host.Run("wait 2");
        Assert.Equal(spoon + 3, User.getSkill_spoon(true));
        Assert.Equal(gold - price, User.getGold());
        Assert.Null(Play.Active<ReadBuy>());
    }
}
