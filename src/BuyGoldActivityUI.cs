/*
 * Activity gold pack panel; it only registers itself as action before the ActivitySalePackUI base
 * setup runs.
 */
using UnityEngine;

/// <summary>
/// 金币活动（活动 6 时点金币按钮打开）：显示当前活动的礼包，付款走 PayManager
/// </summary>
public class BuyGoldActivityUI : ActivitySalePackUI
{
    public static BuyGoldActivityUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyGoldActivityUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }
}
