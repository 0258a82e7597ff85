/*
 * Invite screen that reports its UI type and publishes itself as action on start.
 */
using UnityEngine;

/// <summary>
/// 邀请好友界面；地图上的邀请按钮直接走 FaceBookApi（LevelSceneUI.OpenInvitesUI），
/// 游戏里没有地方打开它，只有返回键在它打开时关闭它。
/// </summary>
public class InviteUI : BaseUI
{
    public static InviteUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.InviteUI;
    }

    public override void OnStart()
    {
        action = this;
    }
}
