/*
 * Holds the current level's settings and match state. LoadLevelData parses a JSON level file, from
 * the project folder or from Resources, into targets, wolf data, star thresholds, spawn chances
 * and six board grids. The grids are flipped so that row 0 is the bottom. With bNewGame it also
 * resets moves, score and purchase flags. The score and star methods work on iScore, and the
 * static helpers split the '#'-separated cell strings used by the grids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 当前关卡的数据：读取关卡文件（LevelEditor.SaveLevel 写的格式），目标、步数、分数和星星。
/// 棋盘数组第0行在最下面，文件里第一行是最上面一行。
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    public struct LevelObject
    {
        public string key;
        public int value;
    }

    public class GribSize
    {
        public int width;
        public int height;
    }

    //剩余步数
    public static int iNowMove = 0;
    //关卡数据读取完成
    public static bool isNetLoadOver = false;

    //当前关卡
    public int iLevelIndex = 1;
    //回复一点体力的时间（秒）
    public int ResTime = 1800;

    public string LevelName = string.Empty;
    public LevelsType levelTpye = LevelsType.COMMON;
    //收集地板关卡
    public bool bDIBAN = false;
    //只有一个目标
    public bool isSingleRoom = false;
    /// <summary>
    /// The move count from the file; iNowMove is reset to it on a new game.
    /// </summary>
    public int iConfigMove = 0;
    public int iAllTarget = 0;

    public List<LevelObject> ObjTarget = new List<LevelObject>();
    //目标人物 0 cow ... 9 sloth
    public List<LevelObject> ObjTargetPeople = new List<LevelObject>();
    public List<LevelObject> ObjWolfTarget = new List<LevelObject>();
    public List<LevelObject> ObjWolfSkill = new List<LevelObject>();
    public int wolfHp = 0;
    public int wolfbout = 0;

    public List<LevelObject> gemSpawnChance = new List<LevelObject>();
    //过关后使用
    public List<LevelObject> gemSpawnChanceAll = new List<LevelObject>();

    public int levelMasteryScore1 = 0;
    public int levelMasteryScore2 = 0;
    public int levelMasteryScore3 = 0;
    public int iPandaScore = 0;

    public GribSize GribVisibleSize = new GribSize();
    public string[,] obj;
    public string[,] sub;
    public string[,] top;
    public string[,] transfer;
    public string[,] barrier;
    public string[,] ice;

    //当前分数
    public int iScore = 0;
    //新手引导
    public bool isOpenGuide = false;
    //过关提示播放完
    public bool isPlayTipWinUI = false;
    //可以购买步数
    public bool bBuySetup = true;
    //购买步数次数
    public int bBuySetupOne = 0;

    private static readonly string[] PeopleNames = new string[]
    {
        "cow", "dog", "elephant", "leopard", "penguin", "hippo", "eagle", "crocodile", "owl", "sloth"
    };

    public LevelManager()
    {
        if (InitGame.isChina)
        {
            // The China build uses a shorter life regeneration time: 300 seconds instead of 1800.
            ResTime = 300;
        }
    }

    /// <summary>
    /// 读取关卡 lv&lt;N&gt;.txt。sLevelName 为空时读 DataManager.iSelectNowLv；bNewGame 时重置本局的步数、分数和标记。
    /// </summary>
    public void LoadLevelData(bool bNewGame = true, string sLevelName = "")
    {
        isNetLoadOver = false;
        string name = sLevelName;
        if (name == string.Empty)
        {
            name = DataManager.iSelectNowLv.ToString();
        }

        string text;
        if (DataManager.isLocalDataLeve)
        {
            // Local mode reads from the project data folder; otherwise the file comes from
            // Resources, where the path has no .txt extension.
            text = File.ReadAllText(Application.dataPath + "/Data/level/lv" + name + ".txt");
        }
        else
        {
            text = Resources.Load<TextAsset>("Data/level/lv" + name).text;
        }

        JsonData data = JsonMapper.ToObject(text);
        LevelName = data["name"].ToString();

        JsonData objective = data["Objective"];
        int iType = int.Parse(objective["levelTpye"].ToString());
        // Type 4 is a floor-collection level but still maps to COMMON below; only types 2 and 3
        // give TIGER and WOLF.
        bDIBAN = iType == 4;
        if (iType == 2)
        {
            levelTpye = LevelsType.TIGER;
        }
        else if (iType == 3)
        {
            levelTpye = LevelsType.WOLF;
        }
        else
        {
            levelTpye = LevelsType.COMMON;
        }
        iConfigMove = int.Parse(objective["imove"].ToString());

        ObjTarget = new List<LevelObject>();
        if (HasKey(objective, "target"))
        {
            JsonData target = objective["target"];
            for (int i = 0; i < target.Count; i++)
            {
                foreach (string key in target[i].Keys)
                {
                    //收集地板的目标在关卡文件里写作 PDB，游戏里的目标是 GD
                    string targetKey = key;
                    if (bDIBAN && key == "PDB")
                    {
                        targetKey = "GD";
                    }
                    // Each target entry is an object, and every key in it is added in order.
                    ObjTarget.Add(NewObject(targetKey, int.Parse(target[i][key].ToString())));
                }
            }
        }

        ObjTargetPeople = new List<LevelObject>();
        if (HasKey(objective, "targetPeople"))
        {
            JsonData people = objective["targetPeople"];
            foreach (string key in people.Keys)
            {
                // The value is the index in PeopleNames, so dog gives 1; a name not in the list
                // gives -1.
                ObjTargetPeople.Add(NewObject(key, Array.IndexOf(PeopleNames, people[key].ToString())));
            }
        }

        wolfHp = HasKey(objective, "wolfHp") ? int.Parse(objective["wolfHp"].ToString()) : 0;
        wolfbout = HasKey(objective, "wolfbout") ? int.Parse(objective["wolfbout"].ToString()) : 0;
        ObjWolfSkill = ReadObjects(objective, "wolfskill");
        ObjWolfTarget = ReadObjects(objective, "wolftarget");

        iAllTarget = ObjTarget.Count;
        // Only common levels with exactly one target count as single.
        isSingleRoom = levelTpye == LevelsType.COMMON && ObjTarget.Count == 1;

        levelMasteryScore1 = int.Parse(data["levelMasteryScore1"].ToString());
        levelMasteryScore2 = int.Parse(data["levelMasteryScore2"].ToString());
        levelMasteryScore3 = int.Parse(data["levelMasteryScore3"].ToString());
        iPandaScore = HasKey(data, "iPandaScore") ? int.Parse(data["iPandaScore"].ToString()) : 0;

        gemSpawnChance = ReadObjects(data, "gemSpawnChance");
        // A separate list, so later changes to gemSpawnChance leave this copy unchanged.
        gemSpawnChanceAll = new List<LevelObject>(gemSpawnChance);

        JsonData board = data["board"];
        GribVisibleSize = new GribSize();
        // The size must be set before ReadGrid, which allocates each grid from it.
        GribVisibleSize.width = int.Parse(board["visibleSize"]["width"].ToString());
        GribVisibleSize.height = int.Parse(board["visibleSize"]["height"].ToString());
        ice = ReadGrid(board, "ice");
        transfer = ReadGrid(board, "transfer");
        sub = ReadGrid(board, "sub");
        barrier = ReadGrid(board, "barrier");
        obj = ReadGrid(board, "obj");
        top = ReadGrid(board, "top");

        if (bNewGame)
        {
            iNowMove = iConfigMove;
            iScore = 0;
            isPlayTipWinUI = false;
            bBuySetup = true;
            bBuySetupOne = 0;
            // The guide runs only on levels 1 and 2 that are not yet passed: with iNowPassLevelID
            // 1, level 2 gets the guide and level 1 does not. This checks iLevelIndex, not the
            // file name that was loaded.
            isOpenGuide = iLevelIndex <= 2 && iLevelIndex > Singleton<UserManager>.Instance.iNowPassLevelID; //前两关没通过时有新手引导
        }

        // Set only after parsing finishes, so a parse exception leaves it false.
        isNetLoadOver = true;
    }

    private static bool HasKey(JsonData data, string key)
    {
        // Data that is not an object, such as an array, reports no keys.
        return data.IsObject && data.Keys.Contains(key);
    }

    private static LevelObject NewObject(string key, int value)
    {
        LevelObject levelObject = new LevelObject();
        levelObject.key = key;
        levelObject.value = value;
        return levelObject;
    }

    //{"key": value, ...}
    private static List<LevelObject> ReadObjects(JsonData data, string name)
    {
        List<LevelObject> list = new List<LevelObject>();
        if (!HasKey(data, name))
        {
            return list;
        }
        JsonData objects = data[name];
        foreach (string key in objects.Keys)
        {
            list.Add(NewObject(key, int.Parse(objects[key].ToString())));
        }
        return list;
    }

    //文件第一行是最上面一行（第 height-1 行）
    private string[,] ReadGrid(JsonData board, string name)
    {
        int height = GribVisibleSize.height;
        int width = GribVisibleSize.width;
        string[,] grid = new string[height, width];
        JsonData rows = board[name];
        for (int a = 0; a < height; a++)
        {
            for (int b = 0; b < width; b++)
            {
                // Flips the rows: with height 9, file row 0 goes to grid row 8 and file row 8 goes
                // to grid row 0.
                grid[(height - 1) - a, b] = rows[a][b].ToString();
            }
        }
        return grid;
    }

    #region 分数和星星
    public int GetScore()
    {
        return iScore;
    }

    public void AddScore(int score)
    {
        iScore += score;
    }

    public int GetStar()
    {
        // Thresholds are checked from the highest down: with thresholds 1000, 2000 and 3000, a
        // score of 2500 gives 2 stars and a score below 1000 gives 0.
        if (iScore >= levelMasteryScore3)
        {
            return 3;
        }
        if (iScore >= levelMasteryScore2)
        {
            return 2;
        }
        if (iScore >= levelMasteryScore1)
        {
            return 1;
        }
        return 0;
    }

    //过关时的星星数
    public int iStarResult
    {
        get { return GetStar(); }
    }
    #endregion

    #region 格子数据 "字段0#字段1#字段2#字段3#"
    //obj: key#技能#图片序号#掉落糖果#
    public static string GetObjKeyByID(string id)
    {
        // The strings end with '#', so Split yields an extra empty last element; a missing field
        // makes the index throw IndexOutOfRangeException.
        return id.Split('#')[0];
    }

    public static string GetObjCreateSkillByID(string id)
    {
        return id.Split('#')[1];
    }

    public static string GetObjPicByID(string id)
    {
        return id.Split('#')[2];
    }

    public static string GetObjCreateCandy(string id)
    {
        return id.Split('#')[3];
    }

    //sub: key#@#0#@#
    public static string GetSubKeyByID(string id)
    {
        return id.Split('#')[0];
    }

    //top: key#序号#四面墙#
    public static string GetTopKeyByID(string id)
    {
        return id.Split('#')[0];
    }

    public static string GetTopIndexByID(string id)
    {
        return id.Split('#')[1];
    }

    public static string GetTopTransferByID(string id)
    {
        return id.Split('#')[2];
    }

    //技能表的 id
    public static CreateSkillType GetCreateSkillTypeForID(int id)
    {
        // A plain cast: an id with no matching CreateSkillType member is still returned as that
        // number.
        return (CreateSkillType)id;
    }
    #endregion
}
