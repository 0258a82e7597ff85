/*
 * Schedules and cancels local notifications through a Java plugin class called with
 * AndroidJavaClass; each scheduled notification takes the next number from GamePush.iPushIDCount.
 */
using System;
using UnityEngine;

/// <summary>
/// Android 本地推送（通过 Java 插件）
/// </summary>
public class CandyLocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact = 0,
        Exact = 1,
        ExactAndAllowWhileIdle = 2
    }

    private static string fullClassName = "com.game.notification.LocalNotificationManager";
    private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

    /// <summary>
    /// delay 秒后推送，返回推送编号（GamePush.iPushIDCount 记下最大的编号，清理时按它取消）
    /// </summary>
    public static int SendNotification(int delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        // The id is the counter's value before the increment, so ids rise by one per call.
        int id = GamePush.iPushIDCount;
        GamePush.iPushIDCount++;
        AndroidJavaClass pluginClass = new AndroidJavaClass(fullClassName);
        // The delay goes from seconds to milliseconds (60 becomes 60000), and the colour is packed
        // as r*65536+g*256+b, so (255,128,0) becomes 16744448.
        pluginClass.CallStatic("SetNotification", id, delay * 1000L, title, message, message,
            sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small",
            bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, (int)executeMode, mainActivityClassName);
        return id;
    }

    public static void CancelNotification(int id)
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass(fullClassName);
        pluginClass.CallStatic("CancelNotification", id);
    }
}
