/*
 * Holds global game state: static switches shared across scenes, per-session flags, and
 * configuration tables read from JSON under Resources/Data. The constructor sets full lives to 30
 * when InitGame.isChina is true and then calls LoadData. LoadData loads every table, indexes
 * board-element keys by table type, derives the level and map-page counts from the map-button
 * table, and reads the sound switches. Save data goes through PlayerPrefs with every value stored
 * as a string, so the int and string accessors share keys. The class also converts times to epoch
 * seconds, fills Text from the language table and forwards analytics events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数据管理：配置表、本地存档（PlayerPrefs）、全局开关和多语言文字。
/// </summary>
public class DataManager : Singleton<DataManager>
{
    #region 全局静态
    //按钮动画时间
    public static float btnAnimationTime = 0.2f;
    //按钮是否可点
    public static bool bClick = true;
    //正在使用道具
    public static bool bSkillIng = false;
    //当前语言（语言表的列名）
    public static string Language = "English";
    //当前选择的关卡
    public static int iSelectNowLv = 1;
    //关卡总数（地图按钮表的行数）
    public static int iLevelMax = 0;
    //关卡是否从 Data/level 读取（本地下载的关卡）
    public static bool isLocalDataLeve = false;
    //是否显示广告条
    public static bool isShowAD = false;

    //屏幕适配
    public static float CandySzie = 0.76f;
    public static float baseScale = 1f;
    public static float NowScale = 1f;
    public static float fSpriteXResolution = 0f;
    public static float fSpriteXResolution_X = 0f;
    public static float fSpriteYResolution = 0f;
    public static float fSpriteYResolution_Y = 0f;

    //熊猫技能
    public static bool NowPanda = false;
    public static bool isPanda = false;
    public static int iPandaCount = 0;
    public static bool isPlayDebug = false;

    //礼包每次启动只弹一次
    public static bool SuperSale = true;
    public static bool bUI1 = true;
    public static bool bUI2 = true;

    public static bool isLook = false;
    #endregion

    #region 配置表
    /// <summary>
    /// Each table maps a row ID to that row's column-name to string-value map.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> dDataGameObj;
    public Dictionary<string, Dictionary<string, string>> dDataGameBarrier;
    public Dictionary<string, Dictionary<string, string>> dDataGameTop;
    public Dictionary<string, Dictionary<string, string>> dDataGameSub;
    public Dictionary<string, Dictionary<string, string>> dDataGameTransfer;
    public Dictionary<string, Dictionary<string, string>> dDataIce;
    public Dictionary<string, Dictionary<string, string>> dDataSkill;
    public Dictionary<string, Dictionary<string, string>> dDataLevelSelect;
    public Dictionary<string, Dictionary<string, string>> dDataMapBtnConf;
    public Dictionary<string, Dictionary<string, string>> dDataLanguage;
    public Dictionary<string, Dictionary<string, string>> dDataActivity;
    public Dictionary<string, Dictionary<string, string>> dDataBuyGold;
    public Dictionary<string, Dictionary<string, string>> dDataGamePush;
    public Dictionary<string, Dictionary<string, string>> dDataSign;
    public Dictionary<string, Dictionary<string, string>> dDataSignchina;

    //元素key -> 所在的表（dDataType）
    public Hashtable htDataCache = new Hashtable();
    #endregion

    #region 场景和界面状态
    public EnumSceneType ChangeSceneType = EnumSceneType.None;
    //地图页数
    public int iMapSize = 1;
    //满体力
    public int iLoveMaxAll = 5;

    public bool SoundSwitch = true;
    public bool MusicSwitch = true;

    /// <summary>
    /// Indexed palette passed to SetLanguageFont; ChallengeObj, for example, uses index 3 for its
    /// text.
    /// </summary>
    public Color[] LanguageColor = new Color[]
    {
        new Color(1f, 1f, 1f, 1f),                  //0 白
        new Color(0.55f, 0.27f, 0.07f, 1f),         //1 描边棕
        new Color(0.2f, 0.4f, 0.1f, 1f),            //2 描边绿
        new Color(0.45f, 0.25f, 0.1f, 1f),          //3 正文棕
        new Color(0.6f, 0.6f, 0.6f, 1f),            //4 灰（关）
        new Color(0.3f, 0.8f, 0.2f, 1f),            //5 绿（开）
        new Color(1f, 0.85f, 0.2f, 1f),             //6 黄
        new Color(0.9f, 0.2f, 0.2f, 1f)             //7 红
    };

    public bool IsLoadLevel = false;
    public bool bReplay = false;
    public int iReplay = 0;
    public bool bOpenReplay = false;
    public bool bOpenExitUI = false;
    public bool bLevelMoveing = false;
    public bool bFirstLoginMap = true;
    public bool bGameingOpenUI = false;
    public bool bHaoPin = false;
    public bool bFacebookSend = false;
    public bool bCloseFB = false;
    public bool bOpenSign = false;
    public bool bOpenShopUI = false;
    public bool bOpenChallengeOpen = false;
    /// <summary>
    /// This is read once when the instance is built, so later changes to InitGame.isChina do not
    /// update it.
    /// </summary>
    public bool b_isGoolge = !InitGame.isChina;
    public bool b_openGoolgeVideo = false;
    public bool bBuyLivesUI = false;
    public bool bvip = false;
    public bool bvipcn = false;
    public bool OpenVipTemp = false;
    public int iClickRewardBtnLVID = 0;

    //促销
    public int iSaleKey = 0;
    public bool iSaleKeyOpenPlay = false;
    public bool bCloseSale = false;
    public bool bLoseOpenSale = false;
    public bool bLoseOpenSaleReplay = false;
    public bool OpenSaleChina = false;
    public bool OpenSaleChinaAndPlay = false;
    public bool OpenUILive_Money = false;
    public bool bBuyok = false;
    public int icloseOpenID = 0;
    public int iSelectBuyChinaType = 0;

    //免费道具
    public bool bFreeDrops = false;
    public int FreeDropsID = 0;
    public int FreeDropsCount = 0;

    //购买道具
    public int BuySkillIndex = 0;
    public int BuySkillCount = 0;
    public int BuySkillMoney = 0;
    public bool bBuySkillType = false;
    public bool bBuyPlaySkill = false;
    public Put_SkillType OpenBuySkillSwitchIconType;

    //开局道具
    public bool bSelectPlaySkill1 = false;
    public bool bSelectPlaySkill2 = false;
    public bool bSelectPlaySkill3 = false;
    public bool bplayGameSkill = false;
    public bool badrewardadd3 = false;

    //失败提示
    public bool bLoseTip = false;
    public int iLoseTipCount1 = 0;
    public string iLoseTipCount2 = string.Empty;
    #endregion

    public DataManager()
    {
        // The larger full-lives value is set before LoadData runs.
        if (InitGame.isChina)
        {
            iLoveMaxAll = 30;
        }
        LoadData();
    }

    /// <summary>
    /// 读取所有配置表和声音开关
    /// </summary>
    public void LoadData()
    {
        dDataGameObj = LoadTable("dDataGameObj");
        dDataGameBarrier = LoadTable("dDataGameBarrier");
        dDataGameTop = LoadTable("dDataGameTop");
        dDataGameSub = LoadTable("dDataGameSub");
        dDataGameTransfer = LoadTable("dDataGameTransfer");
        dDataIce = LoadTable("dDataIce");
        dDataSkill = LoadTable("dDataSkill");
        dDataLevelSelect = LoadTable("dDataLevelSelect");
        dDataMapBtnConf = LoadTable("dDataMapBtnConf");
        dDataLanguage = LoadTable("dDataLanguage");
        dDataActivity = LoadTable("dDataActivity");
        dDataBuyGold = LoadTable("dDataBuyGold");
        dDataGamePush = LoadTable("dDataGamePush");
        dDataSign = LoadTable("dDataSign");
        dDataSignchina = LoadTable("dDataSignchina");

        // Cleared before refilling, so a repeated LoadData leaves no keys from an earlier load.
        htDataCache.Clear();
        // Only these six board-element tables are indexed. When two tables share a key, the later
        // AddCache call overwrites it, so dDataIce wins over earlier tables.
        AddCache(dDataGameObj, dDataType.dDataGameObj);
        AddCache(dDataGameBarrier, dDataType.dDataGameBarrier);
        AddCache(dDataGameTop, dDataType.dDataGameTop);
        AddCache(dDataGameSub, dDataType.dDataGameSub);
        AddCache(dDataGameTransfer, dDataType.dDataGameTransfer);
        AddCache(dDataIce, dDataType.dDataIce);

        //关卡数和地图页数来自地图按钮表
        iLevelMax = dDataMapBtnConf.Count;
        // The page count is the highest mapid plus one. For example, mapids 0, 1 and 2 give
        // iMapSize 3, and an empty table gives 1. A row without a mapid column, or with a
        // non-integer value, throws here.
        int iMaxMapID = 0;
        foreach (Dictionary<string, string> row in dDataMapBtnConf.Values)
        {
            int mapid = int.Parse(row["mapid"]);
            if (mapid > iMaxMapID)
            {
                iMaxMapID = mapid;
            }
        }
        iMapSize = iMaxMapID + 1;

        // Sound and music default to on when nothing is saved; any saved value other than 1 turns
        // them off.
        SoundSwitch = GetDBKey("db_SoundSwitch", 1) == 1;
        MusicSwitch = GetDBKey("db_MusicSwitch", 1) == 1;
    }

    //读取 Resources/Data/<name> 的 json 表，没有文件时为空表
    private Dictionary<string, Dictionary<string, string>> LoadTable(string name)
    {
        Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
        TextAsset text = Resources.Load<TextAsset>("Data/" + name);
        if (text == null)
        {
            return table;
        }

        // The JSON root is an object of rows keyed by ID, each row an object of columns. Values
        // are kept as their ToString text, and null entries become empty strings.
        JsonData data = JsonMapper.ToObject(text.text);
        foreach (string id in data.Keys)
        {
            Dictionary<string, string> row = new Dictionary<string, string>();
            JsonData jsonRow = data[id];
            foreach (string column in jsonRow.Keys)
            {
                JsonData value = jsonRow[column];
                row[column] = value == null ? string.Empty : value.ToString();
            }
            table[id] = row;
        }
        return table;
    }

    private void AddCache(Dictionary<string, Dictionary<string, string>> table, dDataType type)
    {
        foreach (string key in table.Keys)
        {
            htDataCache[key] = type;
        }
    }

    #region 本地存档
    //int 和 string 存在同一个键上
    public int GetDBKey(string key, int def = 0)
    {
        // Ints are parsed from the stored string; an unset key or non-numeric text returns def.
        // For example, "12" returns 12 and "abc" returns def.
        string value = PlayerPrefs.GetString(key, string.Empty);
        int result;
        if (int.TryParse(value, out result))
        {
            return result;
        }
        return def;
    }

    public string GetDBKey(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public void SaveDBKey(string key, int value)
    {
        PlayerPrefs.SetString(key, value.ToString());
        // PlayerPrefs.Save runs after every write, so each value reaches disk immediately rather
        // than only at quit.
        PlayerPrefs.Save();
    }

    public void SaveDBKey(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    //清理推送记录（推送记录不入库，没有可清的）
    public void TestDeletePush()
    {
    }
    #endregion

    #region 时间
    //当前时间戳（秒）
    public static int GetAudioNowTime()
    {
        // Static shortcut that passes the current local time to the shared instance's
        // DateTimeToStamp.
        return Singleton<DataManager>.Instance.DateTimeToStamp(DateTime.Now);
    }

    //将时间转换为时间戳（秒）
    public int DateTimeToStamp(DateTime time)
    {
        // The epoch is converted to local time so that subtracting it from a local DateTime such
        // as DateTime.Now gives seconds since the epoch. The int cast drops the fraction.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }
    #endregion

    #region 多语言
    public void SetLanguageFont(Text text, Color color, Color outlineColor, float fSpacing, string key, string group = "Public")
    {
        // The text comes from the current Language column of the key's row; an unknown key or
        // language column throws KeyNotFoundException.
        text.text = dDataLanguage[key][Language];
        text.color = color;
    }
    #endregion

    public Vector3 GetPositionByRowCol(int row, int col)
    {
        return Ulti.GetPositionByRowCol(row, col);
    }

    #region 统计
    public void GAEvent(string sEvent)
    {
        // Forwards the event name unchanged to the analytics library.
        Umeng.Analytics.Event(sEvent);
    }

    //1 开始 2 完成 3 失败
    public void GAEventLevelStatus(int iStatus, string sLevel)
    {
        if (iStatus == 1)
        {
            Umeng.GA.StartLevel(sLevel);
        }
        else if (iStatus == 2)
        {
            Umeng.GA.FinishLevel(sLevel);
        }
        else
        {
            // Any status other than 1 or 2 is reported as a failure, not only 3.
            Umeng.GA.FailLevel(sLevel);
        }
    }
    #endregion

    //挑战任务计数（挑战开启时）
    public void SetChallenge(string sType, int iCount)
    {
        // Counting happens only once DB_ChallengeOpen is saved as 1; before that, calls are
        // ignored. Counts accumulate: calls with 3 and then 2 raise DB_Challenge_<type> by 5.
        if (GetDBKey("DB_ChallengeOpen", 0) != 1)
        {
            return;
        }
        SaveDBKey("DB_Challenge_" + sType, GetDBKey("DB_Challenge_" + sType, 0) + iCount);
    }
}
