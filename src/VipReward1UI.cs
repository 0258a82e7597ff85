/*
 * Popup with only a close button: a press, when clicks are allowed, plays the button animation and
 * closes the popup after DataManager.btnAnimationTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// VIP 界面（返回键可关闭）
/// </summary>
public class VipReward1UI : BaseUI
{
    public static VipReward1UI action;
    public GameObject CloseBtn;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.VipReward1UI;
    }

    public override void OnStart()
    {
        action = this;
    }

    public void CloseVipUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseVipUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseVipUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
