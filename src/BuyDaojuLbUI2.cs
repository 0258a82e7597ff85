/*
 * Item pack 2 panel: OnStart sets the static action and calls StartLibaoTime before the base
 * setup, and GetRow fetches the pack's row through PayManager.GetActivityRow with the fixed
 * PayKey.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具礼包 2：显示礼包内容，付款走 PayManager
/// </summary>
public class BuyDaojuLbUI2 : SalePackUI
{
    public static BuyDaojuLbUI2 action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyDaojuLbUI2;
    }

    public override void OnStart()
    {
        action = this;
        StartLibaoTime();
        base.OnStart();
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyGoogleLB2";

    protected override Dictionary<string, string> GetRow()
    {
        return PayManager.GetActivityRow(PayKey);
    }
}
