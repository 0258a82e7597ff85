/*
 * Daily VIP popup using the DB_RewardChinaVIP_ key. OnStart sets action, then base.OnStart
 * animates the reward button, and VipDailyRewardUI handles the claim.
 */
using UnityEngine;

/// <summary>
/// 国内 VIP 每日奖励：签到后（或买了 VIP 礼包后）弹出，领取当天的奖励
/// </summary>
public class VipRewardChinaUI : VipDailyRewardUI
{
    public static VipRewardChinaUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.VipRewardChinaUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }

    // 一天一次（DB_RewardChinaVIP_<日期>）
    protected override string GetRewardKey()
    {
        return "DB_RewardChinaVIP_";
    }
}
