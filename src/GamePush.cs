/*
 * Schedules local reminders when the app goes to the background and cancels them when it returns.
 * OnApplicationPause calls PushManager, which queues a lives-full reminder and fixed reminders one
 * to five days out. In the China build it also queues two same-day free-lives reminders. Timed
 * messages go through the NotificationMessage overloads, which all end in the DateTime overload,
 * while China-only texts go through LocalNotificationPushAndroid with a delay in seconds.
 * rouseTip, activityTip and VersionsUpdate build reminders from the push table, reading rows by
 * keys "1" to Count, and activityTip depends on the saved promotion state of
 * GameActivity.activity.
 */
using UnityEngine;
using System;

public class GamePush : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Awake on any later instance destroys that component.
    /// </summary>
    public static GamePush GPUSH = null;
    public static int iPowerFen = 3;
    /// <summary>
    /// Static fields initialize in text order, so this is 180 at load and does not follow later
    /// changes to iPowerFen.
    /// </summary>
    public static int iPowerMiao = iPowerFen * 60;
    /// <summary>
    /// True once a lives-full reminder has been queued. PushPowerTip returns early while it is set.
    /// </summary>
    public bool bPowerPush = false;

    /// <summary>
    /// Upper bound of the ids ClearAndoridPush cancels; it is reset to 1 each time that method
    /// runs.
    /// </summary>
    public static int iPushIDCount = 1;

    void Start()
    {
        if (!GPUSH)
            GamePush.GPUSH = this;
    }

    void Update()
    {
    }

    /// <summary>
    /// Only the first instance clears pending reminders and registers itself; a later one is
    /// destroyed, and its Start leaves GPUSH to the first.
    /// </summary>
    private void Awake()
    {
        if (GPUSH)
        {
            Destroy(this);
            return;
        }
        //清理所有推送
        CleanNotification();

        //正在初始化
        GamePush.GPUSH = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// ios 本地推送
    /// </summary>
    /// <param name="message">Message.</param>  推送内容 必须 限制最多10个字或20个字母
    /// <param name="hour">Hour.</param> 推送小时 必须 0-23
    /// <param name="isRepeatDay">If set to <c>true</c> is repeat day.</param> 是否重复 必须 true 每一天重复 false 单次推送
    /// <param name="p_id">P_id.</param>每个推送包的编号
    ///主要因为 ios(不同类型会覆盖)  和 android(相同类型重复)  本地推送的差别
    public void NotificationMessage(string message, int hour, bool isRepeatDay, int p_id = 0)
    {
        // Uses today's date at the given hour. An hour outside 0–23 makes the DateTime constructor
        // throw ArgumentOutOfRangeException.
        int year = System.DateTime.Now.Year;
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        DateTime newDate = new DateTime(year, month, day, hour, 0, 0);
        NotificationMessage(message, newDate, isRepeatDay, p_id);
    }


    /// <summary>
    /// ios 本地推送
    /// </summary>
    /// <param name="message"></param> 推送内容 必须 限制最多10个字或20个字母
    /// <param name="year"></param> 设置时间  精确 年
    /// <param name="month"></param> 设置时间  精确 月
    /// <param name="day"></param> 设置时间  精确 天
    /// <param name="hour"></param> 设置时间  精确 小时
    /// <param name="minute"></param> 设置时间  精确 分
    /// <param name="second"></param> 设置时间  精确 秒
    /// <param name="isRepeatDay"></param> 是否重复 必须 true 每一天重复 false 单次推送
    /// <param name="p_id"></param>每个推送包的编号
    ///主要因为 ios(不同类型会覆盖)  和 android(相同类型重复)  本地推送的差别
    public void NotificationMessage(string message, int year, int month, int day, int hour, int minute, int second, bool isRepeatDay, int p_id = 0)
    {
        // Invalid parts, such as day 31 in a 30-day month, throw from the DateTime constructor.
        DateTime newDate = new DateTime(year, month, day, hour, minute, second);
        NotificationMessage(message, newDate, isRepeatDay, p_id);
    }

    public void NotificationMessage(string message, DateTime newDate, bool isRepeatDay, int p_id = 0)
    {
    }

    //推送管理器
    public void PushManager()
    {
        //本地推送 5秒  15秒  30秒
        if (Debug.isDebugBuild)
        {
            // Debug builds only: three test reminders at 5, 15 and 30 seconds.
            // LocalNotificationPushAndroid sends them only in the China build.
            LocalNotificationPushAndroid("Push 测试 1！", 5);
            LocalNotificationPushAndroid("Push 测试 2！", 15);
            LocalNotificationPushAndroid("Push 测试 3！", 30);
        }

        //体力推送
        PushPowerTip();
        //非强提示 每天推送
        PushToDay();
        //返回推送
        ChinaReward();
    }

    ///如果玩家 24小时 内没有 玩过 活动中数值。推送对应的活动推送。
    public void rouseTip()
    {
        // Rows are read by keys "1" to Count, so the table must use consecutive keys starting at
        // 1. A gap throws KeyNotFoundException.
        for (int i = 0; i < Singleton<DataManager>.Instance.dDataGamePush.Count; i++)
        {
            string typeID = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["typeid"];
            if (typeID == "4")
            {
                int pushCondition = int.Parse(Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["pushcondition"]);//开始推送时间
                int pTime = int.Parse(Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["ptime"]);//固定推送时间

                // Covers day offsets 0 to 59. A reminder goes on every multiple of pushcondition
                // from pushcondition onward, e.g. 7 gives days 7, 14, …, 56, eight in all, each at
                // ptime:30:30 with the row number as id. A pushcondition of 0 throws
                // DivideByZeroException at the modulo.
                for (int j = 0; j < 60; j++)
                {
                    DateTime nowTime = System.DateTime.Now;
                    if (j > 0)
                    {
                        nowTime = nowTime.AddDays(j);
                    }
                    if (j < pushCondition)
                    {
                        continue;
                    }

                    if (j % pushCondition == 0)
                    {
                        int year = nowTime.Year;
                        int month = nowTime.Month;
                        int day = nowTime.Day;
                        int hour = pTime;
                        int minute = 30;
                        int second = 30;
                        string message = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["eng"];
                        NotificationMessage(message, year, month, day, hour, minute, second, false, i + 1);
                    }

                }
            }
        }
    }

    ///推送活动信息
    public void activityTip()
    {
        for (int i = 0; i < Singleton<DataManager>.Instance.dDataGamePush.Count; i++)
        {
            string typeID = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["typeid"];
            if (typeID == "1")
            {

                // Rows are told apart by position: key "2" gives the countdown before the running
                // promotion ends, and key "1" the notice for the next one.
                if (i == 1)
                {

                    if (GameActivity.activity.iNowActivity != 0)
                    {
                        // The end stamp of the running promotion, saved by
                        // GameActivity.LoginOpenActivity.
                        int tmpTime = Singleton<DataManager>.Instance.GetDBKey("db_Activate_Now", 0);

                        int iTime = int.Parse(Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["pushcondition"]);//开始倒计时长

                        int iTempTime = iTime * 60 * 60;

                        // Moves back from the end by pushcondition hours; the reminder is sent
                        // only if that moment is still ahead and its hour, unpadded as ptime
                        // is written, matches ptime.
                        tmpTime -= iTempTime;
                        if (tmpTime > DataManager.GetAudioNowTime())
                        {
                            // GetTime turns the stamp back into a local DateTime for the hour
                            // check and the schedule.
                            DateTime dt = GetTime("" + tmpTime);

                            string sMTxt = dt.Hour + string.Empty;//"2"
                            string iactivitytime = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["ptime"];//2   固定推送时间

                            if (sMTxt == iactivitytime)
                            {

                                string message = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["eng"];
                                // The name comes from the typeremark column of the running
                                // promotion. Both placeholders are plain text replacements.
                                string activityname = Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + string.Empty]["typeremark"];

                                message = message.Replace("ActivitieTime", iactivitytime);
                                message = message.Replace("ActivitieName", activityname);

                                NotificationMessage(message, dt, false, i + 1);
                            }

                        }
                    }

                }
                else if (i == 0)
                {
                    // openID is the best candidate, while actday is measured from the running
                    // promotion's end stamp. The notice is dated actday days from today: 0 today,
                    // 1 tomorrow, 2 the day after. A result of 100 skips it.
                    int openID = GameActivity.activity.getOpenActivityID();
                    if (openID == 0)
                    {
                        continue;
                    }
                    int actday = GameActivity.activity.getOpenActivityDay();
                    if (actday == 100)
                    {
                        continue;
                    }
                    string message = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["eng"];

                    string activityname = Singleton<DataManager>.Instance.dDataActivity[openID + string.Empty]["typeremark"];
                    message = message.Replace("ActivitieName", activityname);

                    string iactivitytime = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["ptime"];//2   固定推送时间

                    DateTime nowTime = System.DateTime.Now;

                    int year = nowTime.Year;
                    int month = nowTime.Month;
                    int day = nowTime.Day;
                    // ptime must parse as an hour from 0 to 23, or int.Parse or the DateTime
                    // constructor throws.
                    int hour = int.Parse(iactivitytime);
                    int minute = 30;
                    int second = 30;
                    // The days are added to the date itself, so the end of a month carries over.
                    nowTime = nowTime.AddDays(actday);
                    NotificationMessage(message, nowTime.Year, nowTime.Month, nowTime.Day, hour, minute, second, false, i + 1);
                }

            }
        }
    }

    private DateTime GetTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Same conversion as GameActivity.GetTime: the seconds string gains seven zeros to become
        // ticks, which are added to the local form of the Unix epoch.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    ///版本发布前后活动信息
    public void VersionsUpdate(int type = 1)
    {
        // Only typeid "2" rows are used. The return statements below leave the whole method, so
        // with type 1 or 2 no matching row after the first is reached.
        for (int i = 0; i < Singleton<DataManager>.Instance.dDataGamePush.Count; i++)
        {
            string typeID = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["typeid"];
            if (typeID == "2")
            {
                int pushCondition = int.Parse(Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["pushcondition"]);//版本发布时间
                int pTime = int.Parse(Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["ptime"]);//固定推送时间

                for (int j = 0; j < 60; j++)
                {
                    DateTime nowTime = System.DateTime.Now;
                    // Offsets advance by 1 through continue but by 2 after a full pass, because of
                    // the extra j++ at the end. Traced, type 1 handles days 0 and 2, type 2 only
                    // day 3, type 3 days 5, 7, …, 59, and any other type days 0, 2, …, 58.
                    if (type == 1 && j > 2)
                    {
                        return;
                    }
                    else if (type == 2)
                    {
                        if (j <= 2)
                        {
                            continue;
                        }
                        else if (j > 4)
                        {
                            return;
                        }
                    }
                    else if (type == 3)
                    {
                        if (j <= 4)
                        {
                            continue;
                        }
                    }

                    if (j > 0)
                    {
                        nowTime = nowTime.AddDays(j);
                    }

                    // A day is used only if its stamp from DataManager.DateTimeToStamp exceeds
                    // pushcondition. The stamp keeps the current time of day on that date, while
                    // the reminder itself is set for ptime:30:30.
                    int iTempttt = Singleton<DataManager>.Instance.DateTimeToStamp(nowTime);
                    if (iTempttt > pushCondition)
                    {
                        int year = nowTime.Year;
                        int month = nowTime.Month;
                        int day = nowTime.Day;
                        int hour = pTime;
                        int minute = 30;
                        int second = 30;
                        string message = Singleton<DataManager>.Instance.dDataGamePush[(i + 1) + string.Empty]["eng"];
                        NotificationMessage(message, year, month, day, hour, minute, second, false, i + 1);
                    }
                    j++;
                }
            }
        }
    }


    /// <summary>
    /// 体力未满时 推送体力恢复满的提示
    /// </summary>
    public void PushPowerTip()
    {
        // Scheduled once per stay in the background; the flag is cleared when resume cancels it.
        if (bPowerPush)
            return;

        // An active infinite-lives count is treated as full. A full count queues nothing and
        // leaves bPowerPush false, so a later pause checks again.
        int temkp1 = Singleton<DataManager>.Instance.GetDBKey("DB_LoveCount", 0);//体力值

        int infinite_power = Singleton<UserManager>.Instance.getLoveInfinite();

        if (infinite_power > 0)
        {
            temkp1 = Singleton<DataManager>.Instance.iLoveMaxAll;
        }

        if (temkp1 >= Singleton<DataManager>.Instance.iLoveMaxAll)
        {
            return;
        }
        bPowerPush = true;

        int iTemp = Singleton<DataManager>.Instance.GetDBKey("DB_FullLoveTime", 0);//满心的时间

        // Seconds until the saved full-lives stamp, e.g. a stamp 1200 ahead of Util.GetNowTime()
        // gives a reminder in 20 minutes.
        int interval = iTemp - Util.GetNowTime();
        //国区单独做处理
        if (InitGame.isChina)
        {
            // The China build needs more than 10 seconds, and LocalNotificationPushAndroid drops
            // anything under 5. Other builds pass the date directly, whatever the sign of
            // interval.
            if (interval > 10)
            {
                LocalNotificationPushAndroid("你的体力恢复满了！快继续收集甜美糖果吧！", interval);
            }
        }
        else
        {
            NotificationMessage("Your lives are fully restored ! Continue your journey !", System.DateTime.Now.AddSeconds(interval), false);
        }
    }

    /// <summary>
    /// 每天提示
    /// </summary>
    public void PushToDay()
    {
        // 86400 seconds is one day, so the reminders fall at 1, 2, 3 and 5 days, all with id 0.
        int itime = 86400;

        NotificationMessage("Prepare another delicious candy present ! Come and play now !", DateTime.Now.AddSeconds(itime), false, 0);
        NotificationMessage("Mr Panda is too busy to play ! Help him now !", DateTime.Now.AddSeconds(itime * 2), false, 0);
        NotificationMessage("Receive free lives from your friends ! Check it out !", DateTime.Now.AddSeconds(itime * 3), false, 0);
        NotificationMessage("More challenging levels are added ! Free to play !", DateTime.Now.AddSeconds(itime * 5), false, 0);

        // The China build adds two Android reminders, at 1 day and at 3 days.
        if (InitGame.isChina)
        {
            int iChinaTime = 86400;
            LocalNotificationPushAndroid("别忘了领取每日免费的礼物哦！", iChinaTime);
            iChinaTime = 86400 * 3;
            LocalNotificationPushAndroid("熊猫先生需要你的帮助！探索更多有趣的关卡！", iChinaTime);
        }
    }


    //免费领取体力提示
    public void ChinaReward()
    {
        if (InitGame.isChina)
        {
            DateTime nowtime = System.DateTime.Now;
            // Today's 12:01:00 is rebuilt from a yyyy-MM-dd string by Convert.ToDateTime under the
            // current culture. Plain subtraction turns it into seconds since 1970-01-01, and it is
            // shifted back by 28800 seconds before comparison with Util.GetNowTime().
            string time = nowtime.ToString("yyyy-MM-dd").ToString() + " 12:01:00";
            DateTime OneDayTime1 = Convert.ToDateTime(time);
            TimeSpan ts = OneDayTime1 - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            int itemp = int.Parse((Convert.ToInt64(ts.TotalSeconds) - 28800).ToString());

            // Positive only while that moment is still ahead, e.g. 3600 gives a reminder an hour
            // out. It is queued only if the key suffixed by Util.getInterNetTime() still reads 0.
            int onedaytime = itemp - Util.GetNowTime();

            if (onedaytime > 0)
            {
                int iTempTime = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIAM" + Util.getInterNetTime(), 0);
                if (iTempTime == 0)
                {
                    LocalNotificationPushAndroid("别错过了美味的体力大餐！", onedaytime);
                }
            }

            nowtime = System.DateTime.Now;
            // Same steps for 20:01:00 with its own key. Each of the two reminders is checked and
            // queued independently.
            time = nowtime.ToString("yyyy-MM-dd").ToString() + " 20:01:00";
            OneDayTime1 = Convert.ToDateTime(time);
            ts = OneDayTime1 - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            itemp = int.Parse((Convert.ToInt64(ts.TotalSeconds) - 28800).ToString());

            onedaytime = itemp - Util.GetNowTime();

            if (onedaytime > 0)
            {
                int iTempTime = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIPM" + Util.getInterNetTime(), 0);
                if (iTempTime == 0)
                {
                    LocalNotificationPushAndroid("别错过了美味的体力大餐！", onedaytime);
                }
            }
        }

    }



    //游戏暂停开启推送
    void OnApplicationPause(bool paused)
    {
        // Pausing queues every reminder. Resuming clears bPowerPush so the next pause can queue
        // the lives reminder again, then cancels pending Android reminders.
        if (paused)
        {
            PushManager();
        }
        else
        {
            bPowerPush = false;
            CleanNotification();
        }
    }

    //清理所有推送
    public void CleanNotification()
    {
        // Only Android cancels anything here, and ClearAndoridPush does so only in the China
        // build.
        if (Application.platform == RuntimePlatform.Android)
        {
            ClearAndoridPush();
        }
    }

    //清理数据库
    public void TestClearDB()
    {
        Singleton<DataManager>.Instance.TestDeletePush();
    }

    private void LocalNotificationPushAndroid(string message, int itime)
    {
        // Delays under 5 seconds are dropped. Outside the China build the message is only logged.
        if (itime < 5)
            return;

        Debug.Log("jy LocalNotificationPushAndroid = message=" + message);
        Debug.Log("jy LocalNotificationPushAndroid = itime=" + itime);

        if (InitGame.isChina)
        {
            // itime is the delay in seconds as the callers compute it. The title, colour and flags
            // are the same for every reminder.
            CandyLocalNotification.SendNotification(itime, "疯狂糖果", message, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", CandyLocalNotification.NotificationExecuteMode.Inexact);
        }
    }

    /// <summary>
    /// android清理push
    /// </summary>
    private void ClearAndoridPush()
    {
        if (InitGame.isChina)
        {
            // The count is copied before the reset, e.g. 4 cancels ids 1 to 4 and the counter
            // returns to 1.
            int iTemoCount = iPushIDCount;
            iPushIDCount = 1;
            for (int i = 1; i <= iTemoCount; i++)
            {
                CandyLocalNotification.CancelNotification(i);
            }
        }
    }
}
