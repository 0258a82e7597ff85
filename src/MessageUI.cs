/*
 * Shows the mail screen; it only registers itself in the static action field, and closing comes
 * from the ClosePanelUI base.
 */
using UnityEngine;

/// <summary>
/// 消息界面（Mail），从地图展开菜单的消息按钮打开，关闭按钮或返回键关闭。
/// </summary>
public class MessageUI : ClosePanelUI
{
    public static MessageUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.MessageUI;
    }

    public override void OnStart()
    {
        action = this;
    }
}
