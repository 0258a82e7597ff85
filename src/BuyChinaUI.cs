using UnityEngine;

/// <summary>
/// 国内充值商店：列出 dDataBuyGold 的金币包（国内价格和说明），每行的购买走 PayManager 的国内支付
/// </summary>
public class BuyChinaUI : GoldShopUI
{
    public static BuyChinaUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyChinaUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }
}
