/*
 * Runs a once-a-day spin that grants one random sign-in reward. ClickSpin checks a per-day key,
 * marks it and draws a random row of dDataSign. It then draws one item from that row's
 * '|'-separated lists, grants it through LevelMapUI.SendReward and shows it with ShowProp.
 * Afterwards it hides the map's red-dot marker if one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 转盘抽奖界面，从地图的转盘按钮打开（LevelSceneUI.OpenLotteryUI），关闭按钮或返回键关闭。
/// 每天转一次（DB_iNowZhuan + 日期）：从签到的奖励里随机给一样，和签到一样发放并显示。
/// </summary>
public class LotteryUI : ClosePanelUI
{
    public static LotteryUI action;
    public GameObject Spin_Btn;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LotteryUI;
    }

    public override void OnStart()
    {
        action = this;
    }

    /// <summary>
    /// 转盘按钮：今天已经转过就什么也不给
    /// </summary>
    public void ClickSpin()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Spin_Btn.gameObject);
        // The key includes the current day, so each new day reads a fresh key that defaults to 0.
        string sKey = "DB_iNowZhuan" + Util.GetNowTime_Day();
        if (Singleton<DataManager>.Instance.GetDBKey(sKey, 0) != 0)
        {
            return;
        }
        // The key is marked before the reward is granted, so a second press the same day returns
        // at the check above.
        Singleton<DataManager>.Instance.SaveDBKey(sKey, 1);
        // 随机一天的签到奖励，多样奖励的那天再随机其中一样
        Dictionary<string, string> sign = Singleton<DataManager>.Instance.dDataSign[UnityEngine.Random.Range(1, Singleton<DataManager>.Instance.dDataSign.Count + 1).ToString()];
        // The row key came from Random.Range(1, Count + 1), whose int upper bound is exclusive:
        // with 7 rows the keys "1" to "7" can be drawn, so rows must be keyed from "1" up to
        // Count.
        string[] icon = sign["icon"].Split('|');
        int k = UnityEngine.Random.Range(0, icon.Length);
        List<int> id = new List<int> { int.Parse(icon[k]) };
        // The same index k reads icon and inumber1, so both columns need matching parts: icon
        // "1|3" with inumber1 "2|5" and k = 1 gives item 3, count 5.
        List<int> number = new List<int> { int.Parse(sign["inumber1"].Split('|')[k]) };
        LevelMapUI.action.SendReward(id[0], number[0]);
        BaseUIAnimation.action.ShowProp(id, number, gameObject);
        if (LevelSceneUI.action.LotterUIHongdian)
        {
            LevelSceneUI.action.LotterUIHongdian.SetActive(false);
        }
    }
}
