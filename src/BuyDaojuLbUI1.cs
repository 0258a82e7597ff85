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
        // 当天第一次弹出道具礼包：地图上的礼包按钮从这时起倒计时两小时（LevelSceneUI.CheckLBTime）
        if (Singleton<DataManager>.Instance.GetDBKey("DB_sGoogleLibaoTime" + Util.GetNowTime_Day(), 0) == 0)
            Singleton<DataManager>.Instance.SaveDBKey("DB_sGoogleLibaoTime" + Util.GetNowTime_Day(), Util.GetNowTime());
        base.OnStart();
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyGoogleLB1";

    protected override Dictionary<string, string> GetRow()
    {
        return PayManager.GetActivityRow(PayKey);
    }
}
