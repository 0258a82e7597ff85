/*
 * Item pack 1 panel: OnStart sets the static action and calls StartLibaoTime before the base
 * setup, and GetRow fetches the pack's row through PayManager.GetActivityRow with the fixed
 * PayKey.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具礼包 1：显示礼包内容，付款走 PayManager（买过后地图上改为礼包 2）
/// </summary>
public class BuyDaojuLbUI1 : SalePackUI
{
    public static BuyDaojuLbUI1 action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyDaojuLbUI1;
    }

    public override void OnStart()
    {
        action = this;
        StartLibaoTime();
        base.OnStart();
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyGoogleLB1";

    protected override Dictionary<string, string> GetRow()
    {
        return PayManager.GetActivityRow(PayKey);
    }
}
