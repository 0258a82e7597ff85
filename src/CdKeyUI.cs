using UnityEngine;
using System.Collections;

/// <summary>
/// 兑换码界面（国际版），从地图展开菜单的 Cd-Key 按钮打开，关闭按钮或返回键关闭。
/// </summary>
public class CdKeyUI : BaseUI
{
    public GameObject Close_Btn;
    public static CdKeyUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CdKeyUI;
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
