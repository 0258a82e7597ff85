/*
 * Drives the level editor scene with text commands. A map is made by size, cells are painted by
 * tapping their screen points with a chosen palette entry, goals go through the editor's goal
 * panels, and SaveLevel writes lvN.txt under Resources/Data/level. The tests then read that text,
 * reopen the editor and load the level back, or play it in GameScene, and compare cells and goals.
 * Each test that writes a file uses its own level number (9001 to 9004) and deletes the file in a
 * finally block, even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// A new host on the LevelEditor scene. The tests call it again with the same dir to start over
    /// before loading a saved level.
    /// </summary>
    static GameHost OpenEditor(string dir)
    {
        return new GameHost(dir, false, "LevelEditor");
    }

    static string LevelFile(int n)
    {
        // E.g. level 9001 gives Resources/Data/level/lv9001.txt under Application.dataPath, the
        // file SaveLevel writes and the load reads.
        return Path.Combine(Application.dataPath, "Resources", "Data", "level", "lv" + n + ".txt");
    }

    static void NewMap(GameHost host, int rows, int cols)
    {
        // Rows go into mapH and columns into mapV; both are typed before CreateMap is called.
        host.Run("type mapH " + rows);
        host.Run("type mapV " + cols);
        host.Run("call LevelEditor.CreateMap");
    }

    /// <summary>The screen point of a board cell, where the player presses to paint it.</summary>
    static Vector3 CellOnScreen(int row, int col)
    {
        // Reads the cell's object in TempArray, so a map must have been made first. The main
        // camera turns its world position into pixels.
        return Camera.main.WorldToScreenPoint(LevelEditor.levelEditor.TempArray[row, col].transform.position);
    }

    static void TapCell(GameHost host, int row, int col)
    {
        Vector3 p = CellOnScreen(row, col);
        // Invariant formatting keeps the decimal point a '.', so the coordinates are written the
        // same way in any culture.
        host.Run(FormattableString.Invariant($"tap {p.x} {p.y}"));
    }

    /// <summary>NAME[k] that points the host at this object among the active ones of its name.</summary>
    static string Named(Component c)
    {
        GameObject go = c.gameObject;
        // Counts only the active objects of that name, in the order AllObjects returns them. E.g.
        // the second active copy gives NAME[1], and an object not among them gives NAME[-1].
        return go.name + "[" + EngineHost.AllObjects().Where(o => o.activeInHierarchy && o.name == go.name).ToList().IndexOf(go) + "]";
    }

    /// <summary>An order goal of 10 A for the dog, and A and B to spawn.</summary>
    static void SetGoals(GameHost host)
    {
        // Picking 1 first makes the choice of 0 a change of value, even when 0 was already
        // selected.
        host.Run("pick leveldropdown 1");
        host.Run("pick leveldropdown 0");                   // 订单类型
        host.Run("type inputDingDan 1");
        host.Run("call EditorLevelType.dingdan");
        // The order slot that dingdan made. It is given the first select entry (A), a count of 10
        // and an ID of 2, which the load test reads back as A:10:2.
        EditorLevelTypeObj order = EditorLevelType.mEditorLevelType.dindanArray[0];
        host.Run("tap " + Named(order));
        host.Run("tap EditorLevelSelectObj(Clone)[0]");     // A
        host.Run("type " + Named(order.numField) + " 10");
        host.Run("type " + Named(order.IDField) + " 2");
        host.Run("call LevelEditor.mubiao");
        host.Run("type inputMubiao 2");
        host.Run("call EditorLevelType.mubiao");
        // Two mubiao slots: the k-th gets the k-th select entry (A, then B) and a count of 1.
        for (int k = 0; k < 2; k++)
        {
            EditorLevelTypeObj spawn = EditorLevelType.mEditorLevelType.mubiaoArray[k];
            host.Run("tap " + Named(spawn));
            host.Run("tap EditorLevelSelectObj(Clone)[" + k + "]");
            host.Run("type " + Named(spawn.numField) + " 1");
        }
    }

    static void SaveAs(GameHost host, int level)
    {
        host.Run("type level " + level);
        host.Run("type move 20");
        host.Run("type Iscore1 200");
        host.Run("type Iscore2 600");
        host.Run("type Iscore3 900");
        host.Run("type IPandaScore 1");
        // Every field is typed before SaveLevel is called.
        host.Run("call LevelEditor.SaveLevel");
    }

    /// <summary>The text SaveLevel writes for the map with SetGoals' goals; the file is deleted after.</summary>
    static string SavedText(GameHost host, int level)
    {
        // The finally deletes the file even when saving or reading throws, so no test level is
        // left in Resources.
        try
        {
            SetGoals(host);
            SaveAs(host, level);
            return File.ReadAllText(LevelFile(level));
        }
        finally
        {
            File.Delete(LevelFile(level));
        }
    }

    static void Load(GameHost host, int level)
    {
        host.Run("type level " + level);
        host.Run("call LevelEditor.selectLoadLevel");
        host.Run("wait 1");
    }

    [Fact]
    public void APaintedLevelSavedLoadsBackWithItsCellsAndGoalsAndPlays()
    {
        string dir = Play.NewDir();
        const int level = 9001;
        try
        {
            GameHost host = OpenEditor(dir);
            NewMap(host, 6, 6);
            host.Run("pick dropdown 4");                    // 糖果
            host.Run("tap EditorSelectObj(Clone)[0]");      // A
            TapCell(host, 0, 0);
            TapCell(host, 0, 2);
            host.Run("tap EditorSelectObj(Clone)[1]");      // B
            TapCell(host, 0, 1);
            host.Run("pick dropdown 1");                    // 雪糕
            host.Run("tap EditorSelectObj(Clone)[1]");      // A_1_1
            TapCell(host, 2, 1);

            SetGoals(host);
            SaveAs(host, level);
            Assert.True(File.Exists(LevelFile(level)));

            host = OpenEditor(dir);
            Load(host, level);
            LevelEditor editor = LevelEditor.levelEditor;
            Assert.Equal("6", editor.mapH.text);
            Assert.Equal("6", editor.mapV.text);
            // The three painted candies come back in place, and an unpainted cell loads as null.
            Assert.Equal(new[] { "A", "B", "A", null }, new[] { editor.CandyObjArray[0, 0], editor.CandyObjArray[0, 1], editor.CandyObjArray[0, 2], editor.CandyObjArray[1, 0] }.Select(o => o ? o.Key : null));
            Assert.Equal("A_1_1", editor.IceArray[2, 1].Key);
            // Only the one painted ice cell exists after loading.
            Assert.Equal(1, editor.IceArray.Cast<EditorObj>().Count(o => o));
            EditorLevelType goals = EditorLevelType.mEditorLevelType;
            Assert.Equal(new[] { "A:10:2" }, goals.dindanArray.Select(s => s.Key + ":" + s.numField.text + ":" + s.IDField.text));
            Assert.Equal(new[] { "A:1", "B:1" }, goals.mubiaoArray.Select(s => s.Key + ":" + s.numField.text));

            // Saves and switches to GameScene; the checks after it read the level from
            // LevelManager and the spawned board.
            host.Run("call LevelEditor.SaveLevelPlay");
            host.Run("wait 3");
            Assert.Equal("GameScene", EngineHost.ActiveSceneName);
            LevelManager lm = Singleton<LevelManager>.Instance;
            Assert.Equal(6, lm.GribVisibleSize.width);
            Assert.Equal(6, lm.GribVisibleSize.height);
            Assert.Equal("A", lm.ObjTarget.Single().key);
            Assert.Equal(10, lm.ObjTarget.Single().value);
            Assert.Equal(1, lm.ObjTargetPeople.Single().value);   // dog
            // The ice entry's text begins with its key and a 0 field.
            Assert.StartsWith("A_1_1#0#", lm.ice[2, 1]);
            Assert.Equal(new[] { "A", "B", "A" }, Enumerable.Range(0, 3).Select(c => CandySpawner.spawn.CandyObjArray[0, c].candy.Key));
        }
        finally
        {
            File.Delete(LevelFile(level));
        }
    }

    [Fact]
    public void TheEditorOpensFromALevelWithThatLevelLoaded()
    {
        GameHost host = Play.Start("wait 3");
        if (Play.Active<BuySaleUI>() != null) { host.Run("call BuySaleUI.CloseSaleUI"); host.Run("wait 1"); }
        host.Run("tap Level1");
        host.Run("wait 1");
        host.Run("call PlayUI.PlayGame");
        host.Run("wait 5");
        host.Run("call GamePanelUI.PlayLevelEditor");
        host.Run("wait 2");
        Assert.Equal("LevelEditor", EngineHost.ActiveSceneName);
        LevelEditor editor = LevelEditor.levelEditor;
        Assert.Equal("1", editor.level.text);
        // Level 1 is 7×7, with all 49 of its cells an X and a single order of A.
        Assert.Equal("7", editor.mapH.text);
        Assert.Equal(49, editor.CellObjArray.Cast<EditorObj>().Count(o => o && o.Key == "X"));
        Assert.Equal("A", EditorLevelType.mEditorLevelType.dindanArray.Single().Key);
    }

    [Fact]
    public void NewMapsFitOnTheScreenAfterALevelOfAnotherSizeWasLoaded()
    {
        GameHost host = OpenEditor(Play.NewDir());
        // Level 1's 7×7 map is loaded first, so each new map must fit the screen at its own size.
        Load(host, 1);
        foreach (int size in new[] { 6, 9 })
        {
            NewMap(host, size, size);
            // Both corner cells must fall inside the screen, measured in pixels.
            foreach (Vector3 p in new[] { CellOnScreen(0, 0), CellOnScreen(size - 1, size - 1) })
            {
                Assert.InRange(p.x, 0, Screen.width);
                Assert.InRange(p.y, 0, Screen.height);
            }
        }
    }

    [Fact]
    public void DeleteClearsTheChosenLayerOfANewMap()
    {
        GameHost host = OpenEditor(Play.NewDir());
        NewMap(host, 6, 6);
        host.Run("pick dropdown 4");
        host.Run("tap EditorSelectObj(Clone)[0]");
        TapCell(host, 0, 0);
        TapCell(host, 5, 5);
        host.Run("pick dropdown2 4");                       // 糖果
        // Delete acts on the layer picked in dropdown2. With the candy layer picked, both painted
        // candies go and all 36 cells stay.
        host.Run("call LevelEditor.deleteLevelData");
        LevelEditor editor = LevelEditor.levelEditor;
        Assert.Equal(0, editor.CandyObjArray.Cast<EditorObj>().Count(o => o));
        Assert.Equal(36, editor.CellObjArray.Cast<EditorObj>().Count(o => o));
    }

    [Fact]
    public void PiecesHangingOverTheBoardsEdgeSaveTheirCellsOnTheBoard()
    {
        GameHost host = OpenEditor(Play.NewDir());
        NewMap(host, 6, 6);
        host.Run("pick dropdown 1");                    // 雪糕
        host.Run("tap EditorSelectObj(Clone)[2]");      // A_2_1, one cell over the bottom row
        TapCell(host, 0, 0);
        host.Run("pick dropdown 4");                    // 糖果
        host.Run("tap EditorSelectObj(Clone)[18]");     // FM, 2×2, one column over the right edge
        TapCell(host, 5, 5);
        // SavedText adds the goals, saves as level 9003 and deletes the file after reading it.
        string text = SavedText(host, 9003);
        // The quote and bracket before A_2_1 put it first in a saved row, and the quote and
        // bracket after each FM entry put it last in a row.
        Assert.Contains("[\"A_2_1#0#N#\",", text);
        Assert.Contains("\"FM#@#0#@#\"]", text);
        Assert.Contains("\"FM#@#2#@#\"]", text);
    }

    [Fact]
    public void AClearedTerrainSavesPlainCellsWhereNoneWasPaintedAgain()
    {
        GameHost host = OpenEditor(Play.NewDir());
        NewMap(host, 6, 6);
        host.Run("pick dropdown2 0");                   // 地形
        // The terrain layer is emptied before one hole is painted at (0,0).
        host.Run("call LevelEditor.deleteLevelData");
        host.Run("tap EditorSelectObj(Clone)[4]");      // N, a hole
        TapCell(host, 0, 0);
        string text = SavedText(host, 9004);
        Assert.Contains("[\"N#@#0#@#\",\"X#@#0#@#\",", text);
        // Splitting on the X entry gives one part more than there are X's: 35 X's, every other
        // cell of the 36, give 36 parts.
        Assert.Equal(35, text.Split("\"X#@#0#@#\"").Length - 1);
    }

    [Fact]
    public void PortalPairsAndWallTopsKeepTheirNumbersThroughSaveAndLoad()
    {
        string dir = Play.NewDir();
        const int level = 9002;
        try
        {
            GameHost host = OpenEditor(dir);
            NewMap(host, 6, 6);
            host.Run("pick dropdown 6");                    // 顶部: Z, O 1..10, I 1..10, S, T, T2, X1, X2, SZ1 ×4, ...
            host.Run("tap EditorSelectObj(Clone)[3]");      // O 3
            TapCell(host, 4, 1);
            host.Run("tap EditorSelectObj(Clone)[13]");     // I 3
            TapCell(host, 1, 4);
            host.Run("tap EditorSelectObj(Clone)[26]");     // SZ1, first wall
            TapCell(host, 2, 2);
            SetGoals(host);
            SaveAs(host, level);
            string text = File.ReadAllText(LevelFile(level));
            Assert.Contains("\"O#3#0000#\"", text);
            Assert.Contains("\"I#3#0000#\"", text);
            Assert.Contains("\"SZ1#26#1000#\"", text);

            host = OpenEditor(dir);
            Load(host, level);
            EditorObj[,] tops = LevelEditor.levelEditor.TopArray;
            Assert.Equal("O", tops[4, 1].Key);
            // After loading, Index holds the palette position (3 for O 3, 13 for I 3), not the
            // number written in the text.
            Assert.Equal(3, tops[4, 1].Index);
            Assert.Equal("I", tops[1, 4].Key);
            Assert.Equal(13, tops[1, 4].Index);
            Assert.Equal("SZ1", tops[2, 2].Key);
            // Only the first of the wall's four sides is set.
            Assert.Equal(new[] { true, false, false, false }, new[] { tops[2, 2].top1, tops[2, 2].top2, tops[2, 2].top3, tops[2, 2].top4 });
        }
        finally
        {
            File.Delete(LevelFile(level));
        }
    }
}
