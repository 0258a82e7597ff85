using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The match rules on level 1's board: the specials a four, five, L and T make, the cascade's combo score,
/// the stalemate reshuffle, what a special and a pair of specials clear. E's (a colour the level never
/// drops) make the shapes; the rest of the board is Level.Quiet, where nothing lines up.
/// </summary>
public class RulesTests
{
    static CandyObj[,] Board { get { return Level.Board; } }

    static bool Gone(CandyObj piece)
    {
        return piece == null || piece.candy.State == CandyState.REMOVING || piece.candy.State == CandyState.REMOVEEND || piece.candy.isRemoveMove;
    }

    /// <summary>Which of the pieces that stood on the board before are gone (X) or still there (.), top row
    /// first.</summary>
    static string[] GoneSince(CandyObj[,] before)
    {
        int h = before.GetLength(0), w = before.GetLength(1);
        return Enumerable.Range(0, h).Select(i => new string(Enumerable.Range(0, w).Select(c => Gone(before[h - 1 - i, c]) ? 'X' : '.').ToArray())).ToArray();
    }

    [Theory]
    // four in a row: striped across
    [InlineData(new[] { "ABCDAFF", "CDABFDA", "ABCDABC", "CDABCDA", "ABCDABC", "EEAECDA", "ABEDABC" }, "E_0_2 A_1_2", SkillType.H_SKILL)]
    // four in a column: striped down
    [InlineData(new[] { "ABCDAFF", "CDABFDA", "ABCDABC", "EDABCDA", "AECDABC", "EDABCDA", "EBCDABC" }, "E_2_1 A_2_0", SkillType.V_SKILL)]
    // five: colour bomb
    [InlineData(new[] { "ABCDAFF", "CDABFDA", "ABCDABC", "CDABCDA", "ABCDABC", "EEAEEDA", "ABEDABC" }, "E_0_2 A_1_2", SkillType.C_SKILL)]
    // a row and a column meeting at both their ends: L
    [InlineData(new[] { "ABCDAFF", "CDABFDA", "ABCDABC", "CDEBCDA", "ABEDABC", "EEABCDA", "ABEDABC" }, "E_0_2 A_1_2", SkillType.L_SKILL)]
    // a column meeting a row in its middle: T
    [InlineData(new[] { "ABCDAFF", "CDABFDA", "ABCDABC", "CEABCDA", "AECDABC", "EDEBCDA", "AECDABC" }, "E_0_1 D_1_1", SkillType.T_SKILL)]
    public void AMatchOfMoreThanThreeLeavesItsSpecialOnThePieceMovedIn(string[] rows, string drag, SkillType skill)
    {
        GameHost host = Level.Start(1);
        Level.Set(host, rows);
        CandyObj moved = GameObject.Find(drag.Split(' ')[0]).GetComponent<CandyObj>();
        host.Run("drag " + drag);
        host.Run("wait 0.5");
        Assert.False(Gone(moved));
        Assert.Equal(skill, moved.candy.skillType);
        Assert.Single(Board.Cast<CandyObj>(), p => p.candy.Key == "E");
        Assert.Equal(19, LevelManager.iNowMove);
    }

    [Fact]
    public void ACascadeScoresTheComboBonus()
    {
        GameHost host = Level.Start(1);
        // The E's in the second row go; the F's above then fall onto the F below: a second line.
        Level.Set(host, "ABCDAFF", "CDABFDA", "ABCDABC", "FDABCDA", "FBCDABC", "EEABCDA", "FBEDABC");
        CandyObj[] fs = { Board[0, 0], Board[2, 0], Board[3, 0] };
        host.Run("drag E_0_2 A_1_2");
        Level.Until(host, () => fs.All(Gone));
        Assert.All(fs, f => Assert.True(Gone(f)));
        // three pieces at 20, and 40 for the second step of the cascade
        Assert.Contains(EngineHost.AllObjects(), o => o.activeInHierarchy && o.name == "ScoreBubble" && o.transform.Find("score").GetComponent<UnityEngine.UI.Text>().text == "100");
        Assert.True(Singleton<LevelManager>.Instance.GetScore() >= 160);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ABoardWithNoMoveIsReshuffled_OneWithAMoveIsLeft(bool aMoveLeft)
    {
        GameHost host = Level.Start(1);
        string[] rows = aMoveLeft ? Level.Quiet : new[] { "ABCDABC", "CDABCDA", "ABCDABC", "CDABCDA", "ABCDABC", "CDABCDA", "ABCDABC" };
        Level.Set(host, rows);
        CandyObj[,] before = (CandyObj[,])Board.Clone();
        Assert.Equal(aMoveLeft, RemoveControlle.Controlle.CheckStalemate() != null);
        // the game looks for a move when the board has been still for about 5 s
        host.Run("wait 6");
        Level.Until(host, () => !PassLevel.action.isRestChange);
        Assert.Equal(aMoveLeft, before.Cast<CandyObj>().SequenceEqual(Board.Cast<CandyObj>()));
        Assert.Equal(new HashSet<CandyObj>(before.Cast<CandyObj>()), new HashSet<CandyObj>(Board.Cast<CandyObj>()));
        Assert.False(RemoveControlle.Controlle.CheckThreeRemove());
        Assert.Equal(20, LevelManager.iNowMove);
        Level.MakeAMove(host);
        host.Run("wait 1");
        Assert.Equal(19, LevelManager.iNowMove);
    }

    [Fact]
    public void AStripedPieceInALineClearsItsRow()
    {
        GameHost host = Level.Start(1);
        Level.Set(host, "ABCDAFF", "CDABFDA", "ABCDABC", "CDABCDA", "ABCDABC", "EEAECDA", "ABCDABC");
        Board[1, 3].ChangeToSkill(SkillType.H_SKILL);
        CandyObj[,] before = (CandyObj[,])Board.Clone();
        host.Run("drag E_1_3 A_1_2");
        host.Run("wait 0.3");
        Assert.Equal(new[] { ".......", ".......", ".......", ".......", ".......", "XXXXXXX", "......." }, GoneSince(before));
    }

    [Fact]
    public void AColourBombSwappedWithAPieceClearsThatColour()
    {
        GameHost host = Level.Start(1);
        Level.Set(host, "ABCDAFF", "CDABFDA", "ABCDABC", "CDAECDA", "ABCDABC", "CDABCDA", "ABCDABC");
        CandyObj bomb = Board[3, 3];
        bomb.ChangeToSkill(SkillType.C_SKILL);
        CandyObj[] before = Board.Cast<CandyObj>().ToArray();
        host.Run("drag E_3_3 C_3_4");
        host.Run("wait 0.3");
        Assert.All(before, p => Assert.Equal(p == bomb || p.candy.Key == "C", Gone(p)));
    }

    /// <summary>The pressed special (an E at 3,3) is dragged onto its partner at 3,4; the other E stands at
    /// 5,1.</summary>
    static CandyObj[,] SetPair(GameHost host, SkillType pressed, SkillType partner)
    {
        Level.Set(host, "ABCDAFF", "CEABFDA", "ABCDABC", "CDAECDA", "ABCDABC", "CDABCDA", "ABCDABC");
        Board[3, 3].ChangeToSkill(pressed);
        Board[3, 4].ChangeToSkill(partner);
        CandyObj[,] before = (CandyObj[,])Board.Clone();
        host.Run("drag E_3_3 C_3_4");
        host.Run("wait 0.7");
        return before;
    }

    [Theory]
    // two colour bombs: the whole board
    [InlineData(SkillType.C_SKILL, SkillType.C_SKILL, new[] { "XXXXXXX", "XXXXXXX", "XXXXXXX", "XXXXXXX", "XXXXXXX", "XXXXXXX", "XXXXXXX" })]
    // two striped: a cross through the cell they meet in
    [InlineData(SkillType.H_SKILL, SkillType.V_SKILL, new[] { "....X..", "....X..", "....X..", "XXXXXXX", "....X..", "....X..", "....X.." })]
    // two T's, or an L and a T: three rows and three columns
    [InlineData(SkillType.T_SKILL, SkillType.T_SKILL, new[] { "...XXX.", "...XXX.", "XXXXXXX", "XXXXXXX", "XXXXXXX", "...XXX.", "...XXX." })]
    [InlineData(SkillType.L_SKILL, SkillType.T_SKILL, new[] { "...XXX.", "...XXX.", "XXXXXXX", "XXXXXXX", "XXXXXXX", "...XXX.", "...XXX." })]
    // striped and T: row, column and both diagonals
    [InlineData(SkillType.H_SKILL, SkillType.T_SKILL, new[] { ".X..X..", "..X.X.X", "...XXX.", "XXXXXXX", "...XXX.", "..X.X.X", ".X..X.." })]
    // striped across and L: three rows; striped down and L: three columns
    [InlineData(SkillType.H_SKILL, SkillType.L_SKILL, new[] { ".......", ".......", "XXXXXXX", "XXXXXXX", "XXXXXXX", ".......", "......." })]
    [InlineData(SkillType.V_SKILL, SkillType.L_SKILL, new[] { "...XXX.", "...XXX.", "...XXX.", "...XXX.", "...XXX.", "...XXX.", "...XXX." })]
    // T or L and a colour bomb: every piece of the T's (L's) colour becomes a T (L) and goes off (the other E)
    [InlineData(SkillType.T_SKILL, SkillType.C_SKILL, new[] { "XXXX...", "XXXX...", "XXXX...", "XXXXX..", ".......", ".......", "......." })]
    [InlineData(SkillType.L_SKILL, SkillType.C_SKILL, new[] { "XXX....", "XXX....", "XXX....", "...XX..", ".......", ".......", "......." })]
    public void APairOfSpecialsSwappedTogetherClearsWhatTheirPairNames(SkillType pressed, SkillType partner, string[] gone)
    {
        GameHost host = Level.Start(1);
        CandyObj[,] before = SetPair(host, pressed, partner);
        Assert.Equal(gone, GoneSince(before));
    }

    [Fact]
    public void AStripedPieceAndAColourBombTurnEveryPieceOfTheStripesColourIntoAStripe()
    {
        GameHost host = Level.Start(1);
        CandyObj[,] before = SetPair(host, SkillType.H_SKILL, SkillType.C_SKILL);
        string[] gone = GoneSince(before);
        // the other E at 5,1 went off across or down
        bool row = gone[1] == "XXXXXXX", col = gone.All(r => r[1] == 'X');
        Assert.True(row || col);
        Assert.Equal(row ? "...XX.." : ".X.XX..", gone[3]);
    }
}
