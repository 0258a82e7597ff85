using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 1 (an order level: 10 red candies in 20 moves) started from the map, and its board. Where a test
/// needs a known board, it gives the pieces their keys through the game's own InitCandyObj, as the spawner
/// does, then plays with drags and the panels' buttons.
/// </summary>
public static class Level
{
    /// <summary>Starts level n from the map as a new player (or as the player saved in dir); the board's
    /// random draws are seeded so that a run repeats.</summary>
    public static GameHost Start(int n, string dir = null)
    {
        Random.InitState(n);
        GameHost host = dir == null ? Play.Start("wait 3") : Play.StartIn(dir, "wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        host.Run("tap Level" + n);
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 6");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
        return host;
    }

    public static CandyObj[,] Board { get { return CandySpawner.spawn.CandyObjArray; } }

    /// <summary>Gives every piece its key: one string a row, the top row first, one letter a piece.</summary>
    public static void Set(GameHost host, params string[] rows)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            int row = rows.Length - 1 - i;
            for (int col = 0; col < rows[i].Length; col++) Board[row, col].InitCandyObj(row, col, rows[i][col].ToString());
        }
        host.Run("wait 0.5");
    }

    /// <summary>
    /// The tests' boards are this one with a few pieces changed: no three stand in a line, nor come to when
    /// pieces fall; the F's top right leave one move, so the board is not reshuffled as a stalemate.
    /// </summary>
    public static readonly string[] Quiet =
    {
        "ABCDAFF",
        "CDABFDA",
        "ABCDABC",
        "CDABCDA",
        "ABCDABC",
        "CDABCDA",
        "ABCDABC",
    };

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    public static void Until(GameHost host, System.Func<bool> done, int seconds = 20)
    {
        for (int t = 0; t < seconds * 10 && !done(); t++) host.Run("wait 0.1");
    }

    /// <summary>The player swaps the first pair the game's own hint check finds.</summary>
    public static void MakeAMove(GameHost host)
    {
        Until(host, () => GameLogic.action.CanTouch() || PassLevel.isWinFlag);
        if (PassLevel.isWinFlag) return;
        KeyValuePair<Vector2, OrientationType> move = RemoveControlle.Controlle.CheckStalemate()
            .First(kv => kv.Value == OrientationType.UP || kv.Value == OrientationType.RIGHT);
        Vector2 p = move.Key, q = p + (move.Value == OrientationType.UP ? new Vector2(1, 0) : new Vector2(0, 1));
        host.Run("drag " + Board[(int)p.x, (int)p.y].name + " " + Board[(int)q.x, (int)q.y].name);
    }
}

/// <summary>
/// Playing a level (issue 4) as a new player: a move, a swap that goes back, winning, losing, pausing.
/// </summary>
public class GameTests
{
    static int Score { get { return Singleton<LevelManager>.Instance.GetScore(); } }

    static UserManager User { get { return Singleton<UserManager>.Instance; } }

    static string MovesShown()
    {
        GamePanelUI panel = GamePanelUI.action;
        Image[] digits = { panel.iMove_Num1, panel.iMove_Num2, panel.iMove_Num3 };
        return string.Concat(digits.Where(d => d.enabled).Select(d => d.sprite.name.Substring(d.sprite.name.Length - 1)));
    }

    /// <summary>A line of red (A, the goal) at the bottom left: A_1_2 dragged down.</summary>
    static readonly string[] RedLine =
    {
        "ABCDAFF",
        "CDABFDA",
        "ABCDABC",
        "CDABCDA",
        "ABCDABC",
        "CDABCDA",
        "AACDABC",
    };

    [Fact]
    public void AMoveThatMakesALineRemovesItRefillsTheBoardAndCountsAMove()
    {
        GameHost host = Level.Start(1);
        Level.Set(host, RedLine);
        CandyObj[] line = { Level.Board[0, 0], Level.Board[0, 1], Level.Board[1, 2] };
        host.Run("drag A_1_2 C_0_2");
        Level.Until(host, () => GameLogic.action.CanTouch());
        Assert.All(line, piece => Assert.True(piece == null));
        Assert.True(Score >= 60);
        Assert.Equal(19, LevelManager.iNowMove);
        Assert.Equal("19", MovesShown());
        Assert.True(PassLevel.action.NowTarget[0].value <= 7);
        foreach (CandyObj piece in Level.Board) Assert.True(piece != null && piece.candy.State == CandyState.NORMAL);
    }

    [Fact]
    public void ASwapThatMakesNoLineGoesBackAndCostsNothing()
    {
        GameHost host = Level.Start(1);
        Level.Set(host, RedLine);
        CandyObj b = Level.Board[0, 5], c = Level.Board[0, 6];
        host.Run("drag B_0_5 C_0_6");
        host.Run("wait 1");
        Assert.Same(b, Level.Board[0, 5]);
        Assert.Same(c, Level.Board[0, 6]);
        Assert.Equal(Ulti.GetPositionByRowCol(0, 5), b.transform.localPosition);
        Assert.Equal(Ulti.GetPositionByRowCol(0, 6), c.transform.localPosition);
        Assert.Equal(20, LevelManager.iNowMove);
        Assert.Equal(0, Score);
    }

    [Fact]
    public void MeetingTheGoalWinsSavesTheStarsAndOpensTheNextLevel()
    {
        string dir = Play.NewDir();
        GameHost host = Level.Start(1, dir);
        for (int i = 0; i < 20 && !PassLevel.isWinFlag; i++) Level.MakeAMove(host);
        // The moves left become specials that go off one by one before WinUI opens.
        Level.Until(host, () => Play.Active<WinUI>() != null, 60);
        Assert.NotNull(Play.Active<WinUI>());
        int stars = Singleton<LevelManager>.Instance.iStarResult;
        Assert.InRange(stars, 1, 3);
        Assert.Equal(stars, Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_1", 0));
        Level.Until(host, () => WinUI.action.Next_Btn.activeSelf);
        host.Run("call WinUI.ClickNext");
        host.Run("wait 4");
        Assert.Equal("LevelScene", EngineHost.ActiveSceneName);
        Assert.Equal("Level 2", Play.Active<PlayUI>().Level_Interface_LevelS.text);

        // After a restart the stars are still there and level 2 can be played.
        host = Play.StartIn(dir, "wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        Assert.Equal(stars, Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_1", 0));
        Assert.Equal(1, User.iNowPassLevelID);
        host.Run("tap Level2");
        host.Run("wait 1");
        Assert.Equal("Level 2", Play.Active<PlayUI>().Level_Interface_LevelS.text);
    }

    /// <summary>Level 1's last move (the moves before it spent) is a line of E's, which no goal wants.</summary>
    static void PlayTheLastMove(GameHost host)
    {
        LevelManager.iNowMove = 1;
        Level.Set(host,
            "ABCDAFF",
            "CDABFDA",
            "ABCDABC",
            "CDABCDA",
            "ABCDABC",
            "CDEBCDA",
            "EECDABC");
        host.Run("drag E_1_2 C_0_2");
        Level.Until(host, () => Play.Active<LoseBuyStepUI>() != null);
    }

    [Fact]
    public void OutOfMovesTheLevelIsLostAndCostsALife_RetryOpensItAgain()
    {
        GameHost host = Level.Start(1);
        int lives = User.getPower();
        PlayTheLastMove(host);
        Assert.NotNull(Play.Active<LoseBuyStepUI>());
        host.Run("call LoseBuyStepUI.ClickClose");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<LoseUI>());
        Assert.True(PassLevel.isLoseFlag);
        Assert.Equal(lives - 1, User.getPower());
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_1", 0));
        host.Run("call LoseUI.ClickRetry");
        host.Run("wait 4");
        Assert.Equal("LevelScene", EngineHost.ActiveSceneName);
        Assert.Equal("Level 1", Play.Active<PlayUI>().Level_Interface_LevelS.text);
    }

    [Fact]
    public void OutOfMovesFiveMoreCanBeBoughtWithGoldAndTheLevelGoesOn()
    {
        GameHost host = Level.Start(1);
        int gold = User.getGold();
        PlayTheLastMove(host);
        host.Run("call LoseBuyStepUI.ClickBuy");
        host.Run("wait 2");
        Assert.Equal(gold - 90, User.getGold());
        Assert.Equal(5, LevelManager.iNowMove);
        Assert.Equal("5", MovesShown());
        Assert.Null(Play.Active<LoseBuyStepUI>());
        Assert.Null(Play.Active<LoseUI>());
        Level.MakeAMove(host);
        host.Run("wait 1");
        Assert.Equal(4, LevelManager.iNowMove);
    }

    [Fact]
    public void WithTooLittleGoldBuyingMovesOpensTheGoldShopThenTheOfferAgain()
    {
        GameHost host = Level.Start(1);
        User.delGold(User.getGold() - 10);
        PlayTheLastMove(host);
        host.Run("call LoseBuyStepUI.ClickBuy");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<BuyGoldUI>());
        Assert.Equal(10, User.getGold());
        Assert.Equal(0, LevelManager.iNowMove);
        host.Run("call BuyGoldUI.CloseGoldUI");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<LoseBuyStepUI>());
    }

    [Fact]
    public void WhilePausedTheBoardTakesNoMove_ContinueResumes()
    {
        GameHost host = Level.Start(1);
        Level.Set(host, RedLine);
        host.Run("call GamePanelUI.Pause");
        host.Run("wait 1");
        Assert.NotNull(Play.Active<PauseUI>());
        host.Run("drag A_1_2 C_0_2");
        host.Run("wait 1");
        Assert.Equal(20, LevelManager.iNowMove);
        host.Run("call PauseUI.ClickContinue");
        host.Run("wait 1");
        Assert.Null(Play.Active<PauseUI>());
        host.Run("drag A_1_2 C_0_2");
        host.Run("wait 1");
        Assert.Equal(19, LevelManager.iNowMove);
    }
}
