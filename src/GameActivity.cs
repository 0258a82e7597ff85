/*
 * Builds a list of candidate promotion ids from the activity table plus a saved list, records the
 * row whose typeid is 70, and on the first Awake decides which promotion is running. Selection
 * ranks ids by the table's order column and skips any id whose saved cooldown stamp is still
 * ahead. It then saves the chosen id, its end stamp and its next cooldown under DB keys.
 * InitActivateDb must run before LoginOpenActivity, so that a promotion still within its end stamp
 * is kept rather than replaced. getOpenActivityID and getOpenActivityDay read the same keys when
 * reminders are scheduled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameActivity : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. A later instance sees it set and returns at once, so it never runs
    /// IEStart.
    /// </summary>
    public static GameActivity activity = null;
    /// <summary>
    /// Starts true. IEStart turns it false when the saved key "GameActivity" plus infinite_power_id
    /// holds a nonzero value.
    /// </summary>
    [HideInInspector]
    public bool isopeninfinite_power = true;
    /// <summary>
    /// Taken from the power column of the typeid "70" row. It keeps its previous value if that
    /// column fails to parse.
    /// </summary>
    [HideInInspector]
    public int isopeninfinite_power_num;
    /// <summary>
    /// Key of the typeid "70" row. It stays 0 when no such row parses, and the flag key read in
    /// IEStart is then "GameActivity0".
    /// </summary>
    [HideInInspector]
    public int infinite_power_id = 0;

    /// <summary>
    /// Id of the promotion now running, or 0 for none. It is restored from db_iNowActivity and
    /// replaced by LoginOpenActivity.
    /// </summary>
    [HideInInspector]
    public int iNowActivity = 0;
    /// <summary>
    /// Table keys are added first and the ids from db_ActivateNumber are appended after them, so an
    /// id can appear twice. A duplicate only repeats the same checks in the selection loops.
    /// </summary>
    private List<int> LActivateNumber = new List<int>();

    void IEStart()
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> kvp in Singleton<DataManager>.Instance.dDataActivity)
        {
            // A row whose typeid is missing or whose key is not an integer throws before the Add
            // and is skipped by the empty catch. A row with a bad power value has already been
            // added and has already set infinite_power_id.
            try
            {
                string typeid = kvp.Value["typeid"].ToString();
                // Every row of the table is a promotion on offer; the selection below keeps only
                // those with an order above 0.
                LActivateNumber.Add(int.Parse(kvp.Key));
                if (typeid == "70")
                {
                    infinite_power_id = int.Parse(kvp.Key);
                    isopeninfinite_power_num = int.Parse(kvp.Value["power"].ToString());
                }
            }
            catch (Exception)
            {
            }
        }

        int z = Singleton<DataManager>.Instance.GetDBKey("GameActivity" + infinite_power_id, 0);

        if (z != 0)
        {
            isopeninfinite_power = false;
        }
        //开启活动
        InitActivateDb();
        LoginOpenActivity();
    }

    void Update()
    {
    }

    private void Awake()
    {
        //先判断这个对象是否产生了；
        if (activity)
        {
            return;
        }
        activity = this;
        DontDestroyOnLoad(this);
        IEStart();
    }

    /// <summary>
    /// Linear scan. It also returns true for ids that came only from the saved list.
    /// </summary>
    public bool isActivity(int iactivityid)
    {

        for (int i = 0; i < LActivateNumber.Count; i++)
        {
            if (LActivateNumber[i] == iactivityid)
            {
                return true;
            }
        }

        return false;
    }

    public void InitActivateDb()
    {
        // A saved 0 leaves the field unchanged, so a restore never overwrites a nonzero value with
        // 0.
        int iTemp = Singleton<DataManager>.Instance.GetDBKey("db_iNowActivity", 0);

        if (iTemp != 0)
        {
            iNowActivity = iTemp;
        }

        string sTemo = Singleton<DataManager>.Instance.GetDBKey("db_ActivateNumber", string.Empty);
        if (sTemo == string.Empty)
            return;

        if (sTemo.Length >= 1)
        {
            // Pieces are parsed in order, and empty pieces from the trailing separator are
            // skipped, e.g. "3|7|" adds 3 and 7. A non-numeric piece throws out of this method,
            // and IEStart has no catch around this call.
            for (int i = 0; i < sTemo.Split('|').Length; i++)
            {
                string s = sTemo.Split('|')[i];
                if (s == string.Empty)
                {
                    continue;
                }
                if (s.Length >= 1)
                {
                    LActivateNumber.Add(int.Parse(s));
                }
            }
        }
    }

    public void SaveActivateNumber()
    {
        // Ids are joined with a trailing separator, e.g. [3, 7] gives "3|7|". An empty list writes
        // nothing, so any earlier saved string is kept.
        string sTemp = string.Empty;
        for (int i = 0; i < LActivateNumber.Count; i++)
        {
            sTemp += LActivateNumber[i] + "|";
        }

        if (sTemp != string.Empty)
        {
            Singleton<DataManager>.Instance.SaveDBKey("db_ActivateNumber", sTemp);
        }
    }
    
    //获取当前最高优先级的未终止 未开启过的活动
    public int getOpenActivityID()
    {
        // The best order starts at 0, so only rows with an order above 0 can win. A later id needs
        // a strictly higher order, so ties keep the earlier id. Returns 0 when nothing qualifies,
        // and an id missing from the table throws KeyNotFoundException.
        int iRetActivityID = 0;
        int iOrder = 0;
        for (int i = 0; i < LActivateNumber.Count; i++)
        {
            int iTemp = int.Parse(Singleton<DataManager>.Instance.dDataActivity[string.Empty + LActivateNumber[i]]["order"]);
            int iTempTime = int.Parse(Singleton<DataManager>.Instance.dDataActivity[string.Empty + LActivateNumber[i]]["duration_time"]);
            //有截至时间
            if (iTempTime < 42)
            {
                // Rows whose duration_time is below 42 are never offered here. LoginOpenActivity
                // applies no such filter.
                continue;
            }
            if (iTemp > iOrder)
            {
                // The cooldown is read only for an id that would beat the current best. A stamp
                // still ahead skips that id, and the best found so far stands.
                int activatecd = Singleton<DataManager>.Instance.GetDBKey("db_Activate_cd_" + LActivateNumber[i], 0);
                if (activatecd != 0)
                {
                    int cdnewDataValue = activatecd;
                    if (DataManager.GetAudioNowTime() < cdnewDataValue)
                    {
                        continue;
                    }
                }

                iOrder = iTemp;
                iRetActivityID = LActivateNumber[i];
            }
        }

        return iRetActivityID;
    }

    public int getOpenActivityDay()
    {
        // Returns 0 when nothing is running, no end stamp is saved, or the stamp has passed.
        // Otherwise it counts 23:00 boundaries before the end: 0, 1, 2, or 100 for more. E.g. at
        // 10:00, an end at 12:00 tomorrow passes today's 23:00 but not tomorrow's, so the result
        // is 1.
        if (iNowActivity != 0)
        {
            int tmpTime = Singleton<DataManager>.Instance.GetDBKey("db_Activate_Now", 0);

            if (tmpTime != 0)
            {
                int newDataValue = tmpTime;
                if (newDataValue > DataManager.GetAudioNowTime())
                {
                    DateTime now = System.DateTime.Now;
                    // Boundaries are the next 23:00 (tomorrow's once today's has passed), then 23:00
                    // on the two days after it; before 23:00, an end at 01:00 two days on gives 2.
                    DateTime init = new DateTime(now.Year, now.Month, now.Day, 23, 0, 0);
                    if (init < now)
                        init = init.AddDays(1);
                    // The boundary becomes a stamp through ConvertDateTimeInt so it can be
                    // compared with the saved end stamp.
                    int iRes = ConvertDateTimeInt(init);
                    if (newDataValue > iRes)
                    {
                        iRes+=(60*60*24);
                        if(newDataValue > iRes)
                        {
                            iRes+=(60*60*24);
                            if(newDataValue > iRes)
                            {
                                return 100;
                            }else{
                                return 2;
                            }
                        }else{
                            return 1;
                        }
                    }else{
                        return 0;
                    }

                }
            }
        }

        return 0;
    }
    //将系统时间转换为时间戳
    private int ConvertDateTimeInt(System.DateTime time)
    {
        // TimeZone.ToLocalTime treats an unspecified 1970-01-01 as UTC. Subtracting its local form
        // from a local time therefore gives seconds since the Unix epoch, truncated to int.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    private DateTime GetTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by ten million, turning them into
        // 100-nanosecond ticks. E.g. "60" becomes 600000000 ticks, one minute after the local
        // epoch.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    /// <summary>
    /// 开启当前最高优先级活动
    /// </summary>
    public void LoginOpenActivity()
    {
        // A running promotion whose end stamp is still ahead is kept, and nothing is saved.
        // Otherwise a new choice is made, which may pick the same id again.
        if (iNowActivity != 0)
        {
            int tmpTime = Singleton<DataManager>.Instance.GetDBKey("db_Activate_Now", 0);

            if (tmpTime != 0)
            {
                int newDataValue = tmpTime;
                if (newDataValue > DataManager.GetAudioNowTime())
                {

                    return;
                }
            }
        }

        int iTempActivityID = 0;
        int iOrder = 0;
        // Same ranking as getOpenActivityID, but without the duration_time filter.
        for (int i = 0; i < LActivateNumber.Count; i++)
        {
            int iTemp = int.Parse(Singleton<DataManager>.Instance.dDataActivity[string.Empty + LActivateNumber[i]]["order"]);

            if (iTemp > iOrder)
            {
                int activatecd = Singleton<DataManager>.Instance.GetDBKey("db_Activate_cd_" + LActivateNumber[i], 0);
                if (activatecd != 0)
                {
                    int cdnewDataValue = activatecd;
                    if (DataManager.GetAudioNowTime() < cdnewDataValue)
                    {
                        continue; //在cd期间
                    }
                }

                iOrder = iTemp;
                iTempActivityID = LActivateNumber[i];
            }
        }

        if (iTempActivityID == 0)
        {
            // When nothing qualifies, only the field is reset and no key is written.
            iNowActivity = 0;
        }

        //判断获取的活动是不是现在活动 活动时
        if (iTempActivityID != 0)
        {
            iNowActivity = iTempActivityID;
            Singleton<DataManager>.Instance.SaveDBKey("db_iNowActivity", iNowActivity);
            int iTime = int.Parse(Singleton<DataManager>.Instance.dDataActivity[string.Empty + iNowActivity]["duration_time"]);
            int iTempTime = DataManager.GetAudioNowTime();

            // The end stamp is now plus duration_time hours, e.g. 24 hours gives now + 86400.
            iTempTime += iTime * 60 * 60;
            // For -1 the end is saved as now, so the next LoginOpenActivity finds it already past
            // and chooses again.
            if (iTime == -1)//如果无限制时间 则以开启活动事件为基础
                Singleton<DataManager>.Instance.SaveDBKey("db_Activate_Now", DataManager.GetAudioNowTime());
            else
                Singleton<DataManager>.Instance.SaveDBKey("db_Activate_Now", iTempTime);
            //活动结束计算CD

            int iTemp = int.Parse(Singleton<DataManager>.Instance.dDataActivity[string.Empty + iNowActivity]["activity_cd_time"]);
            // The cooldown ends activity_cd_time hours after the stamp computed above, e.g.
            // duration 24 and cd 48 at time T give T + 259200. For duration -1 that base is now -
            // 3600. Until the cooldown passes, both selection loops skip this id.
            int iCD = iTempTime + (iTemp * 60 * 60);

            Singleton<DataManager>.Instance.SaveDBKey("db_Activate_cd_" + iNowActivity, iCD);
        }
    }
}
