using UnityEngine;
using System.Collections;

/// <summary>
/// 消息界面（Mail），从地图展开菜单的消息按钮打开，关闭按钮或返回键关闭。
/// </summary>
public class MessageUI : BaseUI
{
    public GameObject Close_Btn;
    public static MessageUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.MessageUI;
    }

    public override void OnStart()
    {
        action = this;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void ClickClose()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
