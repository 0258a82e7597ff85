/*
 * Shows the love sale pack, a SalePackUI whose contents come from the activity row matching
 * PayKey. On release, if the pack was shown during the start-game flow (DataManager.isLook), it
 * clears that flag and continues into the level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 生命礼包：显示礼包内容，付款走 PayManager；从 PlayUI 开始游戏时弹出的（DataManager.isLook），关闭后进入关卡
/// </summary>
public class LoveSaleUI : SalePackUI
{
    public static LoveSaleUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LoveSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyDay_LoveSale";

    protected override Dictionary<string, string> GetRow()
    {
        // GetActivityRow returns null when no activity row has this PayKey.
        return PayManager.GetActivityRow(PayKey);
    }

    protected override void OnRelease()
    {
        base.OnRelease();
        // 开始游戏时看过礼包，关掉（买了或没买）后进关卡
        if (DataManager.isLook)
        {
            // The flag is cleared before ClosePlayUI, so one look leads into the level only once.
            DataManager.isLook = false;
            BaseUIAnimation.action.ClosePlayUI(gameObject);
        }
    }
}
