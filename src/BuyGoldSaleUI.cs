/*
 * Gold sale panel; it only registers itself as action before the ActivitySalePackUI base setup
 * runs.
 */
using UnityEngine;

/// <summary>
/// 金币促销（活动 3 到 5）：显示当前活动的礼包，付款走 PayManager
/// </summary>
public class BuyGoldSaleUI : ActivitySalePackUI
{
    public static BuyGoldSaleUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyGoldSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }
}
