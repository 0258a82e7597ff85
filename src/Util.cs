/*
 * Time and resource helpers: seconds since 1970, today's and yesterday's dates as yyyyMMdd, a
 * millisecond counter since startup, and sprite loading from Resources.
 */
using System;
using UnityEngine;

/// <summary>
/// 时间和资源的工具方法
/// </summary>
public class Util
{
    //当前时间戳（秒）
    public static int GetNowTime()
    {
        // Converting the epoch to local time makes the difference against local DateTime.Now come
        // out as seconds since 1970 UTC.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (int)(DateTime.Now - startTime).TotalSeconds;
    }

    //今天 yyyyMMdd
    public static string GetNowTime_Day()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    //昨天 yyyyMMdd
    public static string GetLast_Day()
    {
        return DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
    }

    //网络时间（没有网络时间服务，用本机时间）yyyyMMdd
    public static string getInterNetTime()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    //毫秒计时（启动后一直增加）
    public static int GetNowTime_FF()
    {
        return (int)(Time.realtimeSinceStartup * 1000f);
    }

    public static int GetNowTime_fff()
    {
        return (int)(Time.realtimeSinceStartup * 1000f);
    }

    //读取 Resources 下的图片
    public static Sprite GetResourcesSprite(string path, int width, int height)
    {
        // Gives null when no sprite is found at the path, as Resources.Load does.
        return Resources.Load<Sprite>(path);
    }
}
