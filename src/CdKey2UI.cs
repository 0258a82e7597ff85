using UnityEngine;
using System.Collections;

/// <summary>
/// 兑换码界面（中国版），从地图展开菜单的兑换码按钮打开，关闭按钮关闭。
/// </summary>
public class CdKey2UI : BaseUI
{
    public GameObject Close_Btn;
    public static CdKey2UI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CdKey2UI;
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
