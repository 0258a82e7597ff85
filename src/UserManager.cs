/*
 * Keeps the player's saved values as keys in DataManager's save: gold, the China currency, energy
 * with its refill timer, the unlimited-energy end time, item counts and level progress. Every
 * getter and setter goes through DataManager on each call; UserManager itself holds only
 * OpenNewLevel. A new player is seeded once, guarded by DB_UserInit. Energy changes shift
 * DB_FullLoveTime, the moment energy would be full, by LevelManager.ResTime per point. Item counts
 * live under "DB_" plus the enum value's name.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家数据：金币、中国版货币、体力（无限体力）、道具库存、关卡进度。都存在 DataManager 的存档里。
/// </summary>
public class UserManager : Singleton<UserManager>
{
    //新玩家的金币
    public const int NEW_USER_GOLD = 100;
    //新玩家每种道具的数量
    public const int NEW_USER_SKILL = 1;

    //刚过了新的一关，地图上要移动到下一关
    public bool OpenNewLevel = false;

    /// <summary>
    /// Seeding runs in the constructor, so the first UserManager created seeds the save.
    /// </summary>
    public UserManager()
    {
        InitUser();
    }

    /// <summary>
    /// 第一次进游戏：满体力、初始金币和道具，道具按关卡解锁（DB_SkillOpen_N 为 1 表示未解锁）
    /// </summary>
    public void InitUser()
    {
        DataManager data = Singleton<DataManager>.Instance;
        // Any nonzero DB_UserInit means seeding already ran, so a returning player's values are
        // left as saved.
        if (data.GetDBKey("DB_UserInit", 0) != 0)
        {
            return;
        }
        data.SaveDBKey("DB_UserInit", 1);
        data.SaveDBKey("DB_LoveCount", data.iLoveMaxAll);
        data.SaveDBKey("DB_FullLoveTime", 0);
        data.SaveDBKey("DB_FirstLoginGetNowTime", Util.GetNowTime());
        data.SaveDBKey("DB_Gold", NEW_USER_GOLD);
        data.SaveDBKey("DB_iNowPassLevelID", 0);
        // Every Put_SkillType value gets NEW_USER_SKILL, stored under its own name, for example
        // DB_skill_spoon.
        foreach (Put_SkillType type in Enum.GetValues(typeof(Put_SkillType)))
        {
            data.SaveDBKey(SkillKey(type), NEW_USER_SKILL);
        }
        //1 勺子 2 吸管 3 刷子 4 吸片机 5 刷皮膜 9~11 开局道具
        int[] skillOpen = new int[] { 1, 2, 3, 4, 5, 9, 10, 11 };
        for (int i = 0; i < skillOpen.Length; i++)
        {
            // Keys are the item numbers, such as DB_SkillOpen_9; numbers missing from the array,
            // like 6 to 8, get no key here.
            data.SaveDBKey("DB_SkillOpen_" + skillOpen[i], 1);
        }
    }

    #region 关卡进度
    //已经通过的最高关卡
    public int iNowPassLevelID
    {
        get { return Singleton<DataManager>.Instance.GetDBKey("DB_iNowPassLevelID", 0); }
        set { Singleton<DataManager>.Instance.SaveDBKey("DB_iNowPassLevelID", value); }
    }

    public void SetLevelStarAndScore(int iLevel, int iStar, int iScore)
    {
        DataManager data = Singleton<DataManager>.Instance;
        // Star and score are each kept as a best: a lower result leaves the saved value alone, and
        // a level never saved reads as 0.
        if (iStar > data.GetDBKey("DB_LevelStar_" + iLevel, 0))
        {
            data.SaveDBKey("DB_LevelStar_" + iLevel, iStar);
        }
        if (iScore > data.GetDBKey("DB_LevelScore_" + iLevel, 0))
        {
            data.SaveDBKey("DB_LevelScore_" + iLevel, iScore);
        }
        // Only a level above the highest passed one raises progress and sets OpenNewLevel. With 7
        // passed, finishing 8 saves 8, while replaying 5 keeps 7.
        if (iLevel > iNowPassLevelID)
        {
            iNowPassLevelID = iLevel;
            OpenNewLevel = true;
        }
    }
    #endregion

    #region 金币
    public int getGold()
    {
        return Singleton<DataManager>.Instance.GetDBKey("DB_Gold", 0);
    }

    public void addGold(int iGold)
    {
        Singleton<DataManager>.Instance.SaveDBKey("DB_Gold", getGold() + iGold);
    }

    public void delGold(int iGold)
    {
        Singleton<DataManager>.Instance.SaveDBKey("DB_Gold", getGold() - iGold);
    }

    //中国版货币
    public int GetcnGb()
    {
        return Singleton<DataManager>.Instance.GetDBKey("DB_cnGb", 0);
    }

    public void AddcnGb(int iNum)
    {
        Singleton<DataManager>.Instance.SaveDBKey("DB_cnGb", GetcnGb() + iNum);
    }

    public void UsecnGb(int iNum)
    {
        Singleton<DataManager>.Instance.SaveDBKey("DB_cnGb", GetcnGb() - iNum);
    }
    #endregion

    #region 体力
    //开一局要的体力（中国版一颗心是 6 点体力）
    public int iCutLove
    {
        get { return InitGame.isChina ? 6 : 1; }
    }

    public int getPower()
    {
        return Singleton<DataManager>.Instance.GetDBKey("DB_LoveCount", 0);
    }

    /// <summary>
    /// 加（负数为扣）体力。bOverMax 为 true 时可以超过上限。体力没满时，每点体力让满体力的时间（DB_FullLoveTime）提前（扣时推后）ResTime 秒。
    /// </summary>
    public void addPower(int iPower, bool bOverMax)
    {
        DataManager data = Singleton<DataManager>.Instance;
        int power = getPower() + iPower;
        // The cap iLoveMaxAll applies only when bOverMax is false; AddLove1 and AddLove5 pass true
        // and can go above it.
        if (!bOverMax && power > data.iLoveMaxAll)
        {
            power = data.iLoveMaxAll;
        }
        data.SaveDBKey("DB_LoveCount", power);
        // At or above the cap there is nothing to refill, so the full time is reset to 0.
        if (power >= data.iLoveMaxAll)
        {
            data.SaveDBKey("DB_FullLoveTime", 0);
        }
        else
        {
            //原来是满的：从现在开始算
            int iFullTime = data.GetDBKey("DB_FullLoveTime", 0);
            // A full time already past, including the 0 kept while full, is moved to now so the
            // shift starts from the present.
            if (iFullTime < Util.GetNowTime())
            {
                iFullTime = Util.GetNowTime();
            }
            // Example with ResTime 1800 and now 1000: losing one point from full gives 1000 + 1800
            // = 2800, and then gaining one point moves it back 1800 earlier.
            data.SaveDBKey("DB_FullLoveTime", iFullTime - iPower * Singleton<LevelManager>.Instance.ResTime);
        }
    }

    public void buyPower(int iGold, int iPower)
    {
        // Gold is taken in full even when the cap trims the energy added, since addPower gets
        // bOverMax false.
        delGold(iGold);
        addPower(iPower, false);
    }

    public void AddLove1(int iCount)
    {
        addPower(iCount, true);
    }

    public void AddLove5(int iCount)
    {
        // Each count is five points: AddLove5(2) adds 10, allowed past the cap.
        addPower(iCount * 5, true);
    }

    //无限体力剩余秒数
    public int getLoveInfinite()
    {
        int iEndTime = Singleton<DataManager>.Instance.GetDBKey("DB_LoveInfiniteTime", 0);
        // An unset key reads as 0 and a past end gives a negative difference; both return 0.
        int iRes = iEndTime - Util.GetNowTime();
        if (iRes < 0)
        {
            return 0;
        }
        return iRes;
    }

    //加无限体力（小时）
    public void AddLoveInfinite(float fHour)
    {
        int iNow = Util.GetNowTime();
        int iEndTime = Singleton<DataManager>.Instance.GetDBKey("DB_LoveInfiniteTime", 0);
        // Time stacks onto a running period, or starts from now if it has ended. For example, 1.5
        // hours adds 5400 seconds.
        if (iEndTime < iNow)
        {
            iEndTime = iNow;
        }
        Singleton<DataManager>.Instance.SaveDBKey("DB_LoveInfiniteTime", iEndTime + (int)(fHour * 3600));
    }
    #endregion

    #region 道具
    private string SkillKey(Put_SkillType type)
    {
        // The enum value's name is the key, so renaming a Put_SkillType value would stop its saved
        // count from being read.
        return "DB_" + type;
    }

    private int getSkill(Put_SkillType type)
    {
        return Singleton<DataManager>.Instance.GetDBKey(SkillKey(type), 0);
    }

    public int getSkill_spoon(bool bShow = true) { return getSkill(Put_SkillType.skill_spoon); }
    public int getSkill_dropper(bool bShow = true) { return getSkill(Put_SkillType.skill_dropper); }
    public int getSkill_brush(bool bShow = true) { return getSkill(Put_SkillType.skill_brush); }
    public int getSkill_xipai(bool bShow = true) { return getSkill(Put_SkillType.skill_xipai); }
    public int getSkill_cream(bool bShow = true) { return getSkill(Put_SkillType.skill_cream); }
    public int getSkill_play1(bool bShow = true) { return getSkill(Put_SkillType.play1); }
    public int getSkill_play2(bool bShow = true) { return getSkill(Put_SkillType.play2); }
    public int getSkill_play3(bool bShow = true) { return getSkill(Put_SkillType.play3); }

    //送道具：iGold 为花的金币（奖励为 0）
    public void SendRewardSkill(int iGold, int iCount, Put_SkillType type)
    {
        // Rewards pass 0, so no gold is taken; a negative iGold is skipped the same way.
        if (iGold > 0)
        {
            delGold(iGold);
        }
        Singleton<DataManager>.Instance.SaveDBKey(SkillKey(type), getSkill(type) + iCount);
    }

    //买道具：中国版开局道具（play1~3）用中国版货币
    public void buySkill(int iGold, int iCount, Put_SkillType type)
    {
        // type >= play1 matches play1 and every enum value declared after it.
        if (InitGame.isChina && type >= Put_SkillType.play1)
        {
            UsecnGb(iGold);
        }
        else
        {
            delGold(iGold);
        }
        Singleton<DataManager>.Instance.SaveDBKey(SkillKey(type), getSkill(type) + iCount);
    }

    //用掉一个道具
    public void DelSkillConut(Put_SkillType type)
    {
        int iCount = getSkill(type);
        // At 0 nothing is written, so this never drives a count below zero.
        if (iCount > 0)
        {
            Singleton<DataManager>.Instance.SaveDBKey(SkillKey(type), iCount - 1);
        }
    }

    //回到地图时清掉上一局选的开局道具
    public void ClearBackSkill()
    {
        Singleton<DataManager>.Instance.bSelectPlaySkill1 = false;
        Singleton<DataManager>.Instance.bSelectPlaySkill2 = false;
        Singleton<DataManager>.Instance.bSelectPlaySkill3 = false;
    }
    #endregion
}
