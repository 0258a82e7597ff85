using UnityEngine;

/// <summary>
/// 转盘抽奖界面，从地图的转盘按钮打开（LevelSceneUI.OpenLotteryUI），关闭按钮或返回键关闭。
/// </summary>
public class LotteryUI : ClosePanelUI
{
    public static LotteryUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LotteryUI;
    }

    public override void OnStart()
    {
        action = this;
    }
}
