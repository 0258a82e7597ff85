using UnityEngine;
using System.Collections;

/// <summary>
/// 转盘抽奖界面，从地图的转盘按钮打开（LevelSceneUI.OpenLotteryUI），关闭按钮或返回键关闭。
/// </summary>
public class LotteryUI : BaseUI
{
    public GameObject Close_Btn;
    public static LotteryUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LotteryUI;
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
