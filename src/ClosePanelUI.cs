/*
 * Base for panels whose only control is a close button. ClickClose does nothing while
 * DataManager.bClick is false; otherwise it plays the button animation and calls CloseUI(false)
 * after btnAnimationTime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 只有关闭按钮的界面（兑换码、转盘、消息）：关闭按钮或返回键关闭。
/// </summary>
public abstract class ClosePanelUI : BaseUI
{
    public GameObject Close_Btn;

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
