/*
 * Specializes SalePackUI for one pack. OnStart stores itself in action and resets both close flags
 * before the base start runs. The pack row comes from PayManager by PayKey, and a close by the
 * player sets bClose before the base close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 超级礼包：显示礼包内容，付款走 PayManager。买成功时 bOkClose 直接关闭；玩家关闭时 bClose，关完接着弹后续界面
/// </summary>
public class SuperSaleUI : SalePackUI
{
    public static SuperSaleUI action;
    // 买成功后关闭：不播退出动效，也不弹后续界面
    [HideInInspector]
    public bool bOkClose = false;
    // 玩家自己关闭：关完 BaseUIAnimation.End 接着走
    [HideInInspector]
    public bool bClose = false;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SuperSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        bOkClose = false;
        bClose = false;
        base.OnStart();
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyDay_499_02";

    protected override Dictionary<string, string> GetRow()
    {
        return PayManager.GetActivityRow(PayKey);
    }

    protected override void CloseSale()
    {
        bClose = true;
        base.CloseSale();
    }
}
