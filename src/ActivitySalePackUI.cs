/*
 * Shows a gold pack for the running activity: its row comes from dDataActivity, keyed by the
 * activity number, and its pushcondition text gets a line break.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 当前活动的金币礼包界面的基类：礼包是当前活动（GameActivity.iNowActivity）在 dDataActivity 里的一行，另显示折扣文字
/// </summary>
public abstract class ActivitySalePackUI : SalePackUI
{
    public Text pushcondition;

    // 当前活动（GameActivity.iNowActivity）在 dDataActivity 里的一行
    protected override Dictionary<string, string> GetRow()
    {
        // The activity number becomes the key by string concatenation, so activity 3 looks up row
        // "3".
        return Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""];
    }

    /// <summary>
    /// Each "off" gets a newline before it, so "50% off" shows on two lines.
    /// </summary>
    protected override void InitText(Dictionary<string, string> row)
    {
        // 折扣文字在 off 前换行
        pushcondition.text = row["pushcondition"].Replace("off", "\noff");
    }
}
