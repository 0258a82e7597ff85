/*
 * Small lives screen. On start it shows the current power from UserManager. The close button plays
 * its press animation, then closes the screen after btnAnimationTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 生命界面：好友求助生命没能送出时在地图上弹出，显示当前生命
/// </summary>
public class LivesUI : BaseUI
{
    public static LivesUI action;
    public GameObject CloseBtn;
    public Text LivesText;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LivesUI;
    }

    public override void OnStart()
    {
        action = this;
        // Read once at start, so the text does not change while the screen stays open.
        LivesText.text = Singleton<UserManager>.Instance.getPower() + "";
    }

    public void CloseLivesUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseLivesUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseLivesUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
}
