using UnityEngine;

/// <summary>
/// VIP 每日奖励：VIP 期间每天在地图上弹出一次，领取当天的奖励（看视频得到的临时 VIP 奖励 OpenVipTemp 也打开它）
/// </summary>
public class VipReward2UI : VipDailyRewardUI
{
    public static VipReward2UI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.VipReward2UI;
    }

    public override void OnStart()
    {
        action = this;
        // 临时 VIP 奖励已打开，关闭时不再重复打开
        Singleton<DataManager>.Instance.OpenVipTemp = false;
        base.OnStart();
    }

    // 一天一次（DB_RewardVIP_<日期>）
    protected override string GetRewardKey()
    {
        return "DB_RewardVIP_";
    }
}
