/*
 * Close-only panel that reports the CdKeyUI type and stores itself in the static action field on
 * start.
 */
using UnityEngine;

/// <summary>
/// 兑换码界面（国际版），从地图展开菜单的 Cd-Key 按钮打开，关闭按钮或返回键关闭。
/// </summary>
public class CdKeyUI : ClosePanelUI
{
    public static CdKeyUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CdKeyUI;
    }

    public override void OnStart()
    {
        action = this;
    }
}
