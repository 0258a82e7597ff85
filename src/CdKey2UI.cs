/*
 * Close-only panel that reports the CdKey2UI type and stores itself in the static action field on
 * start.
 */
using UnityEngine;

/// <summary>
/// 兑换码界面（中国版），从地图展开菜单的兑换码按钮打开，关闭按钮关闭。
/// </summary>
public class CdKey2UI : ClosePanelUI
{
    public static CdKey2UI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CdKey2UI;
    }

    public override void OnStart()
    {
        action = this;
    }
}
