using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level types (tiger, wolf, floor) and the board's obstacles, each started from the map as a player
/// who has reached the level. A move is set up by giving a few pieces their keys through the game's own
/// InitCandyObj (as the spawner does), then made with a drag.
/// </summary>
public class LevelTypeTests
{
    /// <summary>Starts level n from the map; the board's random draws are seeded so that a run repeats.</summary>
    static GameHost StartLevel(int n)
    {
        Random.InitState(n);
        GameHost host = Play.Start("wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        Singleton<UserManager>.Instance.iNowPassLevelID = n - 1;
        host.Run("tap Level" + n);
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 6");
        Assert.Equal("GameScene", EngineHost.ActiveSceneName);
        Assert.Equal(n.ToString(), Singleton<LevelManager>.Instance.LevelName);
        return host;
    }

    static CandyObj At(int row, int col) { return CandySpawner.spawn.CandyObjArray[row, col]; }

    static bool Plain(CandyObj o) { return o != null && o.candy.Key.Length == 1 && o.candy.skillType == SkillType.NONE; }

    static bool InLine(int row, int col)
    {
        string k = At(row, col).candy.Key;
        int h = Singleton<LevelManager>.Instance.GribVisibleSize.height, w = Singleton<LevelManager>.Instance.GribVisibleSize.width;
        System.Func<int, int, bool> same = (r, c) => r >= 0 && c >= 0 && r < h && c < w && Plain(At(r, c)) && At(r, c).candy.Key == k;
        int n = 1;
        for (int c = col - 1; same(row, c); c--) n++;
        for (int c = col + 1; same(row, c); c++) n++;
        if (n >= 3) return true;
        n = 1;
        for (int r = row - 1; same(r, col); r--) n++;
        for (int r = row + 1; same(r, col); r++) n++;
        return n >= 3;
    }

    /// <summary>
    /// Gives the pieces at the cells these keys, then changes any other plain piece that now stands in a
    /// line, so that only the move the test makes clears anything.
    /// </summary>
    static void Lay(params (int row, int col, string key)[] cells)
    {
        foreach (var c in cells) At(c.row, c.col).InitCandyObj(c.row, c.col, c.key);
        int h = Singleton<LevelManager>.Instance.GribVisibleSize.height, w = Singleton<LevelManager>.Instance.GribVisibleSize.width;
        for (int r = 0; r < h; r++)
            for (int c = 0; c < w; c++)
            {
                if (!Plain(At(r, c)) || cells.Any(x => x.row == r && x.col == c)) continue;
                foreach (string k in new[] { "A", "B", "C", "D" })
                {
                    if (!InLine(r, c)) break;
                    At(r, c).InitCandyObj(r, c, k);
                }
            }
    }

    static void Swap(GameHost host, int r1, int c1, int r2, int c2)
    {
        host.Run("wait 0.2");
        host.Run("drag " + At(r1, c1).name + " " + At(r2, c2).name);
    }

    /// <summary>Runs frames until every cell that takes a piece holds one at rest (at most 20 s).</summary>
    static void Settle(GameHost host)
    {
        int h = Singleton<LevelManager>.Instance.GribVisibleSize.height, w = Singleton<LevelManager>.Instance.GribVisibleSize.width;
        for (int t = 0, stillFor = 0; t < 40 && stillFor < 2; t++)
        {
            bool still = true;
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    CellObj cell = GribSpawner.spawn.CellObjArray[r, c];
                    if (cell == null || cell.cell.Key == "K") continue;
                    if (At(r, c) == null || At(r, c).candy.State != CandyState.NORMAL) still = false;
                }
            stillFor = still ? stillFor + 1 : 0;
            host.Run("wait 0.3");
        }
    }

    /// <summary>Runs frames until the condition holds (at most 10 s).</summary>
    static void Until(GameHost host, System.Func<bool> done)
    {
        for (int t = 0; t < 100 && !done(); t++) host.Run("wait 0.1");
    }

    static int Goal(string key) { return PassLevel.action.NowTarget.First(t => t.key == key).value; }

    static int Tops(string key)
    {
        return TopSpawner.spawn.TopObjArray.Cast<TopObj>().Count(t => t != null && t.top.Key == key);
    }

    [Fact]
    public void TheTigerEatsItsFilledPlateAndIsServedTheNextGoal()
    {
        GameHost host = StartLevel(3);
        Sprite_cow tiger = PassLevel.action.Sprite_boss;
        Assert.Equal("A", tiger.sBoxKey);
        for (int i = 0; i < 3 && tiger.sBoxKey == "A"; i++)
        {
            Lay((0, 0, "A"), (0, 1, "A"), (0, 2, "B"), (0, 3, "A"));
            Swap(host, 0, 2, 0, 3);
            host.Run("wait 1");
            Settle(host);
            if (i == 0) Assert.True(Goal("A") <= 5);
        }
        Until(host, () => tiger.sBoxKey == "B");
        Assert.Equal("B", tiger.sBoxKey);
        Assert.Equal(8, tiger.iSpriteNumberSum);
    }

    [Fact]
    public void TheWolfLosesBloodToItsTargetsAndAttacksEveryWolfboutMoves()
    {
        GameHost host = StartLevel(4);
        Assert.Equal("60", PassLevel.action.wolfui.BloodText.text);
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(0, Tops("T"));
            Lay((0, 0, "A"), (0, 1, "A"), (0, 2, "C"), (0, 3, "A"));
            Swap(host, 0, 2, 0, 3);
            host.Run("wait 1");
            Settle(host);
            if (i == 1) Assert.True(int.Parse(PassLevel.action.wolfui.BloodText.text) <= 57);
        }
        // wolfskill {"T": 2}: after the third move the wolf throws two locks onto the board.
        Assert.False(PassLevel.isWinFlag);
        Until(host, () => Tops("T") == 2);
        Assert.Equal(2, Tops("T"));
    }

    [Fact]
    public void AMatchTouchingTheFloorSpreadsItAndTheGoalCountsTheCellsLeft()
    {
        GameHost host = StartLevel(5);
        Assert.True(LevelManager.Instance.bDIBAN);
        BarrierObj[,] floor = GribSpawner.spawn.BarrierArray;
        Assert.Null(floor[3, 0]);
        Lay((2, 0, "A"), (3, 0, "A"), (4, 0, "B"), (4, 1, "A"));
        Swap(host, 4, 0, 4, 1);
        host.Run("wait 1");
        Settle(host);
        Assert.Equal("PDB", floor[3, 0].barrier.Key);
        Assert.Equal("PDB", floor[4, 0].barrier.Key);
        int left = floor.Cast<BarrierObj>().Count(b => b == null);
        Assert.Equal(left, Goal("GD"));
        Assert.True(left <= 16);
    }

    [Fact]
    public void TopsOnTheBoard_APortalPassesAPiece_AWallHoldsThePiecesAbove_ALockOpensOnAMatch()
    {
        GameHost host = StartLevel(7);
        // The portal: entrance I at (0,0), exit O at (6,6). A gap under the exit is filled from the entrance.
        CandyObj entering = At(0, 0);
        Lay((6, 3, "D"), (6, 4, "A"), (6, 5, "A"), (6, 6, "B"), (5, 6, "A"));
        Swap(host, 5, 6, 6, 6);
        host.Run("wait 0.5");
        Assert.True(entering != null && (int)entering.candy.Position.y == 6);
        Settle(host);

        // The walls under (4,1) and (4,2): a match below them does not let their pieces fall.
        CandyObj held1 = At(4, 1), held2 = At(4, 2), free = At(4, 0);
        Lay((3, 0, "A"), (3, 1, "A"), (3, 2, "B"), (3, 3, "A"));
        Swap(host, 3, 2, 3, 3);
        host.Run("wait 1");
        Settle(host);
        Assert.Same(held1, At(4, 1));
        Assert.Same(held2, At(4, 2));
        Assert.NotSame(free, At(4, 0));

        // A lock (T) at (2,2): its piece can't be moved, and a match through it opens the lock and keeps the piece.
        int locks = Tops("T");
        CandyObj locked = At(2, 2);
        Lay((2, 1, "C"), (2, 2, "C"), (2, 3, "A"), (1, 3, "C"));
        Swap(host, 2, 2, 1, 2);
        host.Run("wait 2");
        Assert.Same(locked, At(2, 2));
        Assert.Equal(locks, Tops("T"));
        Swap(host, 2, 3, 1, 3);
        host.Run("wait 1");
        Settle(host);
        Assert.Null(TopSpawner.spawn.TopObjArray[2, 2]);
        Assert.Same(locked, At(2, 2));

        // A swap across the wall is no possible move (the hint and the stalemate check skip it).
        Lay((3, 1, "A"), (4, 1, "B"), (5, 1, "A"), (6, 1, "A"));
        Dictionary<Vector2, OrientationType> moves = RemoveControlle.Controlle.CheckStalemate();
        Assert.False(moves != null && moves.TryGetValue(new Vector2(3, 1), out OrientationType up) && up == OrientationType.UP);
    }

    [Fact]
    public void TwoEntrancesOfOnePortalSendOnePieceIntoItsEmptyExit()
    {
        GameHost host = StartLevel(7);
        // A second entrance linked to the exit at (6,6), at (0,1) beside the level's own at (0,0).
        Singleton<LevelManager>.Instance.top[0, 1] = "I#1#0000#";
        TopSpawner.spawn.CreateTop(0, 1, "I", 1, "0000");
        CandyObj[] entering = { At(0, 0), At(0, 1) };
        Lay((6, 3, "D"), (6, 4, "A"), (6, 5, "A"), (6, 6, "B"), (5, 6, "A"));
        Swap(host, 5, 6, 6, 6);
        host.Run("wait 0.5");
        Settle(host);
        Assert.All(entering, o => Assert.True(o == null || At((int)o.candy.Position.x, (int)o.candy.Position.y) == o));
    }

    [Fact]
    public void TheBeltTurnsOneCellAfterAMove_ATrackCarriesItsPiecesOnToItsEnd()
    {
        GameHost host = StartLevel(8);
        Lay((6, 3, "D"), (6, 4, "A"), (6, 5, "A"), (6, 6, "B"), (5, 6, "A"));
        CandyObj[] belt = Enumerable.Range(0, 7).Select(c => At(3, c)).ToArray();
        Swap(host, 5, 6, 6, 6);
        // The belt turns once the board has settled after the move; the test looks before any new line clears.
        Until(host, () => At(3, 0) == belt[6]);
        for (int c = 0; c < 6; c++) Assert.Same(belt[c], At(3, c + 1));
        Assert.Same(belt[6], At(3, 0));

        // Level 10: a track along row 0 from (0,0) to (0,6), under a row of holes. A gap moves the pieces
        // behind it on toward the end, and new pieces come in at the head.
        host = StartLevel(10);
        Lay((0, 0, "D"), (0, 1, "B"), (0, 2, "C"), (0, 3, "A"), (0, 4, "A"), (0, 5, "B"), (0, 6, "A"));
        CandyObj[] track = Enumerable.Range(0, 7).Select(c => At(0, c)).ToArray();
        Swap(host, 0, 5, 0, 6);
        Until(host, () => At(0, 5) == track[2]);
        Assert.Same(track[0], At(0, 3));
        Assert.Same(track[1], At(0, 4));
        Assert.Same(track[2], At(0, 5));
        Assert.NotNull(At(0, 0));
    }

    [Fact]
    public void AKCellTakesNoPiece_TheCellBelowItIsStillFilled()
    {
        GameHost host = StartLevel(9);
        Assert.Equal("K", GribSpawner.spawn.CellObjArray[2, 3].cell.Key);
        Assert.Null(At(2, 3));
        Lay((1, 2, "A"), (1, 3, "A"), (1, 4, "B"), (0, 4, "A"));
        Swap(host, 1, 4, 0, 4);
        host.Run("wait 1");
        Settle(host);
        Assert.Null(At(2, 3));
        Assert.NotNull(At(1, 3));
    }

    [Fact]
    public void IceAndCookiesUnderAMatchAreCleared_AWholeIceBlockOnlyWhenAllItsCellsAre()
    {
        GameHost host = StartLevel(6);
        string[,] ice = Singleton<LevelManager>.Instance.ice;
        int ices = Goal("A_1_1");

        Lay((1, 0, "A"), (1, 1, "A"), (1, 2, "B"), (2, 2, "A"));
        Swap(host, 1, 2, 2, 2);
        host.Run("wait 1");
        Settle(host);
        Assert.StartsWith("X#", ice[1, 1]);
        Assert.True(Goal("A_1_1") < ices);

        // The two-cell block at (5,5) and (4,5): the first cell opened collects nothing.
        Lay((5, 4, "A"), (5, 5, "A"), (5, 6, "B"), (6, 6, "A"));
        Swap(host, 5, 6, 6, 6);
        host.Run("wait 1");
        Settle(host);
        Assert.StartsWith("A_2_1#0", ice[5, 5]);
        ices = Goal("A_1_1");
        Lay((4, 4, "A"), (4, 5, "A"), (4, 6, "B"), (5, 6, "A"));
        Swap(host, 4, 6, 5, 6);
        host.Run("wait 1");
        Settle(host);
        Assert.StartsWith("X#", ice[5, 5]);
        Assert.True(Goal("A_1_1") < ices);

        // Level 11: the cookies' level, a cookie at (0,3).
        host = StartLevel(11);
        int cookies = Goal("CO1");
        Lay((0, 2, "A"), (0, 3, "A"), (0, 4, "B"), (1, 4, "A"));
        Swap(host, 0, 4, 1, 4);
        host.Run("wait 1");
        Settle(host);
        Assert.Null(GribSpawner.spawn.BarrierArray[0, 3]);
        Assert.True(Goal("CO1") < cookies);
    }

    [Fact]
    public void AQPClearFiresOnceForTheWholePiece_RemovesAllItsCellsAndTheBoardRefills()
    {
        GameHost host = StartLevel(10);
        // The 2x2 QP sits at (5,4) (5,5) (4,4) (4,5); a line on row 6 hits its two upper cells.
        CandyObj[] qp = { At(5, 4), At(5, 5), At(4, 4), At(4, 5) };
        Assert.All(qp, o => Assert.Equal("QP", o.candy.Key));
        Lay((6, 4, "A"), (6, 5, "A"), (6, 6, "B"), (5, 6, "A"));
        Swap(host, 6, 6, 5, 6);
        host.Run("wait 0.5");
        Assert.Single(EngineHost.AllObjects(), o => o.name == "QPTop");
        Until(host, () => qp.All(o => o == null));
        Assert.All(qp, o => Assert.True(o == null));
        Settle(host);
        Assert.DoesNotContain(CandySpawner.spawn.CandyObjArray.Cast<CandyObj>(), o => o != null && o.candy.Key == "QP");
        Assert.False(PassLevel.action.isRestChange);
        Assert.Null(Play.Active<LoseUI>());
        Assert.NotNull(At(4, 4));
        Assert.NotNull(At(5, 5));
    }
}
