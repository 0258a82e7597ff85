/*
 * Plays the in-level boosters, buying them, the pre-game boosters, the panda skill, the
 * first-level guide and a level unlock through a GameHost that runs text commands (tap, drag,
 * call, wait). Each test then checks the board, the player's stock and the open panels. ToMap
 * starts a game and writes the passed-level key, and InLevel builds on it to reach a level with
 * the boosters unlocked. The tests then act through Use, MakeAMove or raw commands. MakeAMove and
 * QuietPair choose pieces with Lines, which predicts from the keys on the board whether a swap
 * makes a line of three. Settle and the fixed waits pace each step to the game's animations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boosters in a level (spoon, dropper, brush, shuffle, cream), buying them, the pre-game boosters,
/// the panda skill, the guide of the first levels and a booster unlocked by passing a level.
/// </summary>
public class BoosterTests
{
    static UserManager User { get { return Singleton<UserManager>.Instance; } }
    /// <summary>
    /// Indexed [row, column] as the spawner keeps it. A cleared cell holds null, or a destroyed
    /// Unity object that compares equal to null.
    /// </summary>
    static CandyObj[,] Board { get { return CandySpawner.spawn.CandyObjArray; } }

    static GameHost ToMap(int passed)
    {
        // The sale panel can be open over the map at start, so it is closed before any level is
        // tapped.
        GameHost host = Play.Start("wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        // Marks levels 1 to passed as passed, so the next level can be tapped; e.g. ToMap(4) lets
        // InLevel tap Level5.
        Singleton<DataManager>.Instance.SaveDBKey("DB_iNowPassLevelID", passed);
        return host;
    }

    /// <summary>A player who has passed levels 1 to 4 and unlocked the boosters, in level 5 (6×6, a floor to
    /// lay: no booster wins it by chance).</summary>
    static GameHost InLevel(params string[] onPlayUI) { return InLevel(false, onPlayUI); }

    /// <summary>As above; with videoReward, the ad service reports the PlayUI reward video watched.</summary>
    static GameHost InLevel(bool videoReward, params string[] onPlayUI) { return InLevel(5, videoReward, onPlayUI); }

    /// <summary>As above, in the given level, the levels before it passed.</summary>
    static GameHost InLevel(int level, bool videoReward, params string[] onPlayUI)
    {
        GameHost host = ToMap(level - 1);
        // A DB_SkillOpen_n of 0 marks booster n unlocked, as the level-three test reads back for
        // the spoon. Key 9 is the one that lets SkillPlayBtn1 be chosen in the pre-game tests.
        foreach (int n in new[] { 1, 2, 3, 4, 5, 9, 10, 11 }) Singleton<DataManager>.Instance.SaveDBKey("DB_SkillOpen_" + n, 0);
        host.Run("tap Level" + level);
        host.Run("wait 1");
        // Each command for the PlayUI runs before the level starts, one second apart, such as the
        // SkillPlayBtn taps that choose pre-game boosters.
        foreach (string c in onPlayUI) { host.Run(c); host.Run("wait 1"); }
        // Reported before PlayGame, so its reward counts in the level about to start, as the
        // pre-game test expects.
        if (videoReward) PlayUI.action.ResultVideo();
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 6");
        return host;
    }

    /// <summary>Presses the booster's button, then the piece; the booster plays out.</summary>
    static void Use(GameHost host, string button, CandyObj piece)
    {
        // The button call puts the booster in hand and the tap on the piece's name fires it. The
        // six seconds cover the removal and the refill.
        host.Run("call GamePanelUI." + button);
        host.Run("wait 1");
        host.Run("tap " + piece.name);
        host.Run("wait 6");
    }

    /// <summary>The player waits until the board is still (cascades can run for a while).</summary>
    static void Settle(GameHost host)
    {
        // At most 40 waits of half a second, 20 seconds in all. It stops early once the board
        // takes touches again or the level is won.
        for (int i = 0; i < 40 && !GameLogic.action.CanTouch() && !PassLevel.isWinFlag; i++) host.Run("wait 0.5");
    }

    /// <summary>The player makes a swap that makes a line (of a goal's colour when there is one); the board
    /// settles.</summary>
    static void MakeAMove(GameHost host, params string[] goals)
    {
        Settle(host);
        // CheckStalemate gives each cell that starts a line-making swap, with the direction of its
        // partner. Only UP and RIGHT are kept, so each swap is read once from one end: UP pairs
        // the cell with the next row (x+1), and RIGHT pairs it with the next column (y+1).
        List<CandyObj[]> moves = RemoveControlle.Controlle.CheckStalemate(false, false, false)
            .Where(kv => kv.Value == OrientationType.UP || kv.Value == OrientationType.RIGHT)
            .Select(kv => new[] { Board[(int)kv.Key.x, (int)kv.Key.y], kv.Value == OrientationType.UP ? Board[(int)kv.Key.x + 1, (int)kv.Key.y] : Board[(int)kv.Key.x, (int)kv.Key.y + 1] })
            .ToList();
        // When goal keys are given, the first swap whose predicted lines include one of them is
        // taken. With no goals, or none matching, the first swap is taken. A board with no swap at
        // all makes moves[0] throw.
        CandyObj[] move = moves.FirstOrDefault(m => Lines(m[0], m[1]).Intersect(goals).Any()) ?? moves[0];
        host.Run("drag " + move[0].name + " " + move[1].name);
        host.Run("wait 1");
        Settle(host);
    }

    /// <summary>The keys of the lines of three that swapping the two pieces would make.</summary>
    static HashSet<string> Lines(CandyObj a, CandyObj b)
    {
        // Works on keys alone: the swap is imagined by reading b's key at a's cell and a's key at
        // b's cell.
        Vector2 pa = a.candy.Position, pb = b.candy.Position;
        string Key(Vector2 p)
        {
            // A cell off the board or empty gets a key of its own, "?" and the position. No piece
            // key matches it, so no line can run through that cell.
            if (p.x < 0 || p.y < 0 || p.x >= Board.GetLength(0) || p.y >= Board.GetLength(1) || Board[(int)p.x, (int)p.y] == null) return "?" + p;
            return (p == pa ? b : p == pb ? a : Board[(int)p.x, (int)p.y]).candy.Key;
        }
        HashSet<string> lines = new HashSet<string>();
        // For each of the two swapped cells and each axis, the three windows of three that contain
        // the cell are tested, at offsets -2..0, -1..1 and 0..2. E.g. a at (0,2) swapped for a B,
        // with B's at (0,0) and (0,1): the y window -2..0 reads B,B,B and adds B.
        foreach (Vector2 p in new[] { pa, pb })
            foreach (Vector2 step in new[] { new Vector2(1, 0), new Vector2(0, 1) })
                for (int k = -2; k <= 0; k++)
                {
                    string[] keys = Enumerable.Range(k, 3).Select(d => Key(p + step * d)).ToArray();
                    // A window counts only when its three keys are equal. The set keeps each
                    // colour once, so two lines of one colour give a single entry.
                    if (keys.Distinct().Count() == 1) lines.Add(keys[0]);
                }
        return lines;
    }

    /// <summary>
    /// Checks that no spoon is left in hand and that an ordinary move then costs exactly one move,
    /// which shows the board took touches again after the booster.
    /// </summary>
    static void AssertBackInPlay(GameHost host)
    {
        Assert.False(SkillLevel.action.bskill_spoon);
        int moves = LevelManager.iNowMove;
        MakeAMove(host);
        Assert.Equal(moves - 1, LevelManager.iNowMove);
    }

    /// <summary>
    /// The counter shows the stock while it is above zero and the plus object in its place at zero.
    /// E.g. count 3 expects the number visible with text "3" and the plus hidden.
    /// </summary>
    static void AssertStockShown(GameObject button, int count)
    {
        SkilliNumber number = button.GetComponent<SkilliNumber>();
        Assert.Equal(count > 0, number.iNumber.gameObject.activeSelf);
        Assert.Equal(count <= 0, number.Add.activeSelf);
        if (count > 0) Assert.Equal("" + count, number.iNumber.text);
    }

    [Fact]
    public void TheSpoonRemovesThePieceAndTakesOne()
    {
        GameHost host = InLevel();
        CandyObj piece = Board[3, 3];
        int score = Singleton<LevelManager>.Instance.GetScore();
        Use(host, "spoonSkill", piece);
        // Unity's == reports a destroyed object as null, so this checks that the piece's object
        // was destroyed.
        Assert.True(piece == null);
        Assert.True(Singleton<LevelManager>.Instance.GetScore() > score);
        // The stock falls from one to zero; one is the stock the spoon tests that take nothing
        // expect to remain.
        Assert.Equal(0, User.getSkill_spoon());
        AssertStockShown(GamePanelUI.action.Gskill_spoon, 0);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TheDropperRemovesEveryPieceOfThatColourAndTakesOne()
    {
        GameHost host = InLevel();
        CandyObj piece = Board[3, 3];
        // Collected before the tap, because the pieces are gone after it. More than one is
        // required, so the check covers more than the tapped piece.
        List<CandyObj> sameColour = Board.Cast<CandyObj>().Where(o => o != null && o.candy.Key == piece.candy.Key).ToList();
        Assert.True(sameColour.Count > 1);
        Use(host, "skill_dropper", piece);
        Assert.All(sameColour, o => Assert.True(o == null));
        Assert.Equal(0, User.getSkill_dropper());
        AssertStockShown(GamePanelUI.action.Gskill_dropper, 0);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TheBrushClearsTheRowAndColumnAndTakesOne()
    {
        GameHost host = InLevel();
        // Row 3 and column 2 of the 6×6 board, taken before the tap on their crossing piece. That
        // piece is listed twice, which the check allows.
        List<CandyObj> cross = Enumerable.Range(0, 6).Select(i => Board[3, i]).Concat(Enumerable.Range(0, 6).Select(i => Board[i, 2])).ToList();
        Use(host, "skill_brush", Board[3, 2]);
        Assert.All(cross, o => Assert.True(o == null));
        Assert.Equal(0, User.getSkill_brush());
        AssertStockShown(GamePanelUI.action.Gskill_brush, 0);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TheShuffleMovesThePiecesWithoutAMoveAndTakesOne()
    {
        GameHost host = InLevel();
        // Each piece's position before the shuffle. A piece that was moved shows a changed
        // position, and destroyed ones are passed over by the null check.
        Dictionary<CandyObj, Vector2> before = Board.Cast<CandyObj>().ToDictionary(o => o, o => o.candy.Position);
        int moves = LevelManager.iNowMove;
        Use(host, "skill_xipai", Board[3, 3]);
        Assert.Contains(before, kv => kv.Key != null && kv.Key.candy.Position != kv.Value);
        // The shuffle costs no move, unlike an ordinary swap.
        Assert.Equal(moves, LevelManager.iNowMove);
        Assert.Equal(0, User.getSkill_xipai());
        AssertStockShown(GamePanelUI.action.Gskill_xipai, 0);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TheCreamTurnsThePieceIntoASpecialAndTakesOne()
    {
        GameHost host = InLevel();
        CandyObj piece = Board[3, 3];
        Use(host, "skill_cream", piece);
        // The same object stays on its cell, but with a special type.
        Assert.Contains(piece.candy.skillType, new[] { SkillType.H_SKILL, SkillType.V_SKILL, SkillType.L_SKILL, SkillType.T_SKILL });
        Assert.Equal(0, User.getSkill_cream());
        AssertStockShown(GamePanelUI.action.Gskill_cream, 0);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TheSpoonHeldFromAPieceOntoALockedOneAndReleasedThereTakesNothing()
    {
        GameHost host = InLevel(7, false);
        CandyObj locked = Board[2, 2];   // level 7 has a lock (T) at (2,2)
        // The lock is checked as a top before the spoon is used, and again after.
        Assert.Equal("T", TopSpawner.spawn.TopObjArray[2, 2].top.Key);
        host.Run("call GamePanelUI.spoonSkill");
        host.Run("wait 1");
        // The drag starts on the open neighbour and ends on the locked cell, so the spoon is
        // released over the lock.
        host.Run("drag " + Board[2, 1].name + " " + locked.name);
        host.Run("wait 6");
        Assert.True(locked != null);
        Assert.Equal("T", TopSpawner.spawn.TopObjArray[2, 2].top.Key);
        Assert.Equal(1, User.getSkill_spoon());
    }

    [Fact]
    public void TheShuffleUsedAsTheWolfsLocksLandLeavesTheBoardPlayable()
    {
        Random.InitState(4);   // a board these three moves don't win
        GameHost host = InLevel(4, false);
        for (int i = 0; i < 3; i++) MakeAMove(host);
        // wolfbout 3: the wolf throws its locks; the player opens the shuffle and taps a piece as they land.
        host.Run("call GamePanelUI.skill_xipai");
        host.Run("wait 0.3");
        TopObj[,] tops = TopSpawner.spawn.TopObjArray;
        // Polls every 0.05 s, at most 60 times (3 seconds), until some top object has isJump set,
        // i.e. while the locks are in the air.
        for (int i = 0; i < 60 && !tops.Cast<TopObj>().Any(t => t != null && t.isJump); i++) host.Run("wait 0.05");
        Assert.Contains(tops.Cast<TopObj>(), t => t != null && t.isJump);
        // A piece with a one-letter key on a cell with no top, tapped while the locks are still
        // landing.
        CandyObj piece = Board.Cast<CandyObj>().First(o => o != null && o.candy.Key.Length == 1 && tops[(int)o.candy.Position.x, (int)o.candy.Position.y] == null);
        host.Run("tap " + piece.name);
        host.Run("wait 4");
        Assert.False(PassLevel.action.isRestChange);
        AssertBackInPlay(host);
    }

    [Fact]
    public void TappingTheBoostersIconPutsItBackUnused()
    {
        GameHost host = InLevel();
        CandyObj piece = Board[3, 3];
        // Skill1_Btn is the spoon's button, as the flag checked right after shows.
        host.Run("tap Skill1_Btn");
        host.Run("wait 1");
        Assert.True(SkillLevel.action.bskill_spoon);
        // Tapping the icon of the booster in hand returns it, so the later tap on the piece
        // removes nothing and the stock stays at one.
        host.Run("tap Icon_spoon");
        host.Run("wait 1");
        host.Run("tap " + piece.name);
        host.Run("wait 3");
        Assert.True(piece != null);
        Assert.Equal(1, User.getSkill_spoon());
        AssertBackInPlay(host);
    }

    [Fact]
    public void WithNoneLeftTheButtonSellsThreeForGold()
    {
        GameHost host = InLevel();
        // Empties the spoon stock, so the button opens the purchase instead of putting a spoon in
        // hand.
        User.DelSkillConut(Put_SkillType.skill_spoon);
        host.Run("call GamePanelUI.spoonSkill");
        host.Run("wait 1");
        Assert.False(SkillLevel.action.bskill_spoon);
        Assert.NotNull(Play.Active<BuySkillUI>());
        host.Run("call BuySkillUI.buySkill");
        host.Run("wait 4");
        Assert.Null(Play.Active<BuySkillUI>());
        // Three spoons cost 50 of the new player's starting gold.
        Assert.Equal(UserManager.NEW_USER_GOLD - 50, User.getGold());
        Assert.Equal(3, User.getSkill_spoon());
        AssertStockShown(GamePanelUI.action.Gskill_spoon, 3);
    }

    [Fact]
    public void WithTooLittleGoldBuyingOpensTheGoldShopThenTheBoosterAgain()
    {
        GameHost host = InLevel();
        User.DelSkillConut(Put_SkillType.skill_dropper);
        host.Run("call GamePanelUI.skill_dropper");
        host.Run("wait 1");
        host.Run("call BuySkillUI.buySkill");
        host.Run("wait 2");
        // The gold shop replaces the offer, and both gold and stock are left as they were. Closing
        // the shop brings the offer back.
        Assert.NotNull(Play.Active<BuyGoldUI>());
        Assert.Null(Play.Active<BuySkillUI>());
        Assert.Equal(UserManager.NEW_USER_GOLD, User.getGold());
        Assert.Equal(0, User.getSkill_dropper());
        host.Run("call BuyGoldUI.CloseGoldUI");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<BuySkillUI>());
    }

    [Fact]
    public void ThePreGameBoostersAndTheExtraMovesRewardAreSpentWhenTheLevelStarts()
    {
        // All three pre-game buttons are chosen, and the video reward is reported before the
        // start.
        GameHost host = InLevel(true, "tap SkillPlayBtn1", "tap SkillPlayBtn2", "tap SkillPlayBtn3");
        host.Run("wait 12");
        // The expected count is written as a base of 40 plus two extra-move bonuses, 5 and 3.
        Assert.Equal(40 + 5 + 3, LevelManager.iNowMove);
        List<SkillType> specials = Board.Cast<CandyObj>().Select(o => o.candy.skillType).Where(s => s != SkillType.NONE).ToList();
        // One special of type C and at least one line special (H or V) must be on the board.
        Assert.Contains(SkillType.C_SKILL, specials);
        Assert.Contains(specials, s => s == SkillType.H_SKILL || s == SkillType.V_SKILL);
        // All three pre-game stocks are spent down to zero.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { User.getSkill_play1(), User.getSkill_play2(), User.getSkill_play3() });
        AssertBackInPlay(host);
    }

    [Fact]
    public void FromLevelTwentyTheVideoRewardHidesItsButton()
    {
        GameHost host = ToMap(19);
        host.Run("tap Level20");
        host.Run("wait 1");
        PlayUI.action.ResultVideo();
        host.Run("wait 1");
        // The reward at level 20 sets badrewardadd3 and hides the reward button.
        Assert.True(Singleton<DataManager>.Instance.badrewardadd3);
        Assert.False(PlayUI.action.AdRewardBtn.activeSelf);
    }

    [Fact]
    public void APreGameBoosterWithNoneLeftOpensTheShop()
    {
        GameHost host = ToMap(2);
        // Key 9 opened and the play1 stock emptied: the button then opens the shop instead of
        // selecting. Without key 9, as in the next test, the same tap does neither.
        Singleton<DataManager>.Instance.SaveDBKey("DB_SkillOpen_9", 0);
        User.DelSkillConut(Put_SkillType.play1);
        host.Run("tap Level2");
        host.Run("wait 1");
        host.Run("tap SkillPlayBtn1");
        host.Run("wait 1");
        Assert.False(Singleton<DataManager>.Instance.bSelectPlaySkill1);
        Assert.NotNull(Play.Active<BuySkillUI>());
    }

    [Fact]
    public void APreGameBoosterStillLockedCannotBeChosen()
    {
        GameHost host = ToMap(2);
        host.Run("tap Level2");
        host.Run("wait 1");
        host.Run("tap SkillPlayBtn1");
        host.Run("wait 1");
        Assert.False(Singleton<DataManager>.Instance.bSelectPlaySkill1);
        Assert.Null(Play.Active<BuySkillUI>());
    }

    /// <summary>Two neighbours of different colours whose swap makes no line.</summary>
    static CandyObj[] QuietPair()
    {
        // Scans each row for horizontal neighbours and returns the first pair with different keys
        // whose swap Lines finds no line. It returns null when there is none, and the callers
        // index into the result without checking.
        for (int r = 0; r < Board.GetLength(0); r++)
            for (int c = 0; c + 1 < Board.GetLength(1); c++)
                if (Board[r, c].candy.Key != Board[r, c + 1].candy.Key && Lines(Board[r, c], Board[r, c + 1]).Count == 0)
                    return new[] { Board[r, c], Board[r, c + 1] };
        return null;
    }

    [Fact]
    public void ThePandaSkillSwapsAnyTwoPiecesForNoMoveThenRecharges()
    {
        GameHost host = InLevel();
        Singleton<LevelManager>.Instance.iPandaScore = 50;   // the shipped levels keep the panda off (50000)
        // Not ready at start; a single move's score fills the lowered target of 50.
        Assert.False(pandaSkill.action.skillReady);
        MakeAMove(host);
        Assert.True(pandaSkill.action.skillReady);
        host.Run("tap pandaSkilliCon");
        host.Run("wait 1");
        // NowPanda marks the panda in hand. The drag then uses a quiet pair, a swap that an
        // ordinary move would send back.
        Assert.True(DataManager.NowPanda);
        CandyObj[] pair = QuietPair();
        Vector2 from = pair[0].candy.Position, to = pair[1].candy.Position;
        int moves = LevelManager.iNowMove;
        host.Run("drag " + pair[0].name + " " + pair[1].name);
        host.Run("wait 3");
        Assert.False(DataManager.NowPanda);
        // Each piece ends on the other's cell.
        Assert.Equal(new[] { to, from }, new[] { pair[0].candy.Position, pair[1].candy.Position });
        Assert.Equal(moves, LevelManager.iNowMove);
        Assert.False(pandaSkill.action.skillReady);
    }

    /// <summary>A new player in level 1 goes through the guide's goal and move steps (with the panda set
    /// to fill on that move); a move whose cascades already win the level is played again.</summary>
    static GameHost GuidedMove()
    {
        // Up to five attempts, each restarting the game at level 1. If the guided move's cascades
        // win the level, the guide's later steps can't be seen, so the run repeats; the fifth
        // attempt is returned whatever happened.
        for (int attempt = 0; ; attempt++)
        {
            GameHost host = Play.Start("wait 3");
            if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
            host.Run("tap Level1");
            host.Run("wait 1");
            host.Run("call PlayUI.PlayGame");
            host.Run("wait 1");
            Singleton<LevelManager>.Instance.iPandaScore = 50;   // the shipped levels keep the panda off (50000)
            host.Run("wait 5");
            Guide guide = Guide.action;
            Assert.True(guide.GuideBg.activeSelf);
            Assert.Equal("Collect the candies the animals ask for!", guide.GuideText.text);
            // A tap at this screen point moves the guide on from its goal step.
            host.Run("tap 360 1200");
            host.Run("wait 1");
            Assert.Equal("Swap two candies to make a line of three!", guide.GuideText.text);
            Assert.True(guide.Finger.activeSelf);
            List<CandyObj> shown = new List<CandyObj>();
            // GuideObj marks with "1" the cells the guide leaves open, which must be exactly two:
            // the pair to swap.
            for (int r = 0; r < Board.GetLength(0); r++)
                for (int c = 0; c < Board.GetLength(1); c++)
                    if (guide.GuideObj[r, c] == "1") shown.Add(Board[r, c]);
            Assert.Equal(2, shown.Count);
            host.Run("drag " + shown[0].name + " " + shown[1].name);
            host.Run("wait 1");
            Settle(host);
            host.Run("wait 1");
            // The level starts with 20 moves, and one is spent.
            Assert.Equal(19, LevelManager.iNowMove);
            if (!PassLevel.isWinFlag || attempt == 4) return host;
        }
    }

    [Fact]
    public void ANewPlayersFirstLevelGuidesTheGoalAMoveAndThePanda()
    {
        GameHost host = GuidedMove();
        Guide guide = Guide.action;
        Assert.Equal("Mr Panda's skill is ready! Tap him!", guide.GuideText.text);
        host.Run("tap pandaSkilliCon");
        host.Run("wait 1");
        Assert.Equal("Now make a move to use his skill!", guide.GuideText.text);
        host.Run("tap pandaSkilliCon");   // the guide doesn't let it be put back
        host.Run("wait 1");
        Assert.True(DataManager.NowPanda);
        CandyObj[] pair = QuietPair();
        host.Run("drag " + pair[0].name + " " + pair[1].name);
        host.Run("wait 3");
        Assert.False(DataManager.NowPanda);
        Assert.False(guide.GuideBg.activeSelf);
    }

    [Fact]
    public void PassingLevelThreeUnlocksTheSpoon()
    {
        GameHost host = ToMap(2);
        host.Run("tap Level3");
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 6");
        // Before the unlock, the spoon's counter object is hidden.
        Assert.False(GamePanelUI.action.Gskill_spoon.activeSelf);
        host.Run("tap Skill1_Btn");                        // still locked: its button refuses
        host.Run("wait 1");
        Assert.False(SkillLevel.action.bskill_spoon);
        // At most 25 moves, each preferring a line of A or B, until the win flag is set.
        for (int i = 0; i < 25 && !PassLevel.isWinFlag; i++) MakeAMove(host, "A", "B");
        // the moves left turn into specials that go off before the result
        for (int i = 0; i < 120 && Play.Active<UnlookUI>() == null && Play.Active<WinUI>() == null; i++) host.Run("wait 1");
        UnlookUI unlook = Play.Active<UnlookUI>();
        Assert.NotNull(unlook);
        Assert.Equal("You unlocked the Spoon! Removes one candy.", unlook.UnlookRemark.text);
        Assert.True(GamePanelUI.action.Gskill_spoon.activeSelf);
        // The default 1 is passed, so reading 0 shows the key was written as unlocked.
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_1", 1));
        host.Run("call UnlookUI.ClickClose");
        host.Run("wait 2");
        Assert.NotNull(Play.Active<WinUI>());
    }
}
