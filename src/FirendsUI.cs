/*
 * Panel with a close button and a button that starts a Facebook login. Both handlers ignore clicks
 * unless DataManager.bClick is set, then play the button's click animation. They then wait
 * DataManager.btnAnimationTime in a coroutine before acting, so the animation plays out first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirendsUI : BaseUI
{
    public GameObject CloseBtn;
    public GameObject PayBtn;
    /// <summary>
    /// Set in Start to the most recently started instance, so other code can reach this panel.
    /// </summary>
    public static FirendsUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.FriendsUI;
    }

    void Start()
    {
        action = this;
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }
    public void CloseFirendsUI()
    {
        if (!DataManager.bClick)
            return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_FirendsUI(DataManager.btnAnimationTime));
    }
    public void Pay()
    {
        if (!DataManager.bClick)
            return;
        BaseUIAnimation.action.ClickButton(PayBtn.gameObject);
        StartCoroutine(Call_Pay(DataManager.btnAnimationTime));
    }
    IEnumerator Call_Pay(float time)
    {
        yield return new WaitForSeconds(time);
        FaceBookApi.Action.FackBookLogin();
    }
    IEnumerator Call_FirendsUI(float time)
    {
        yield return new WaitForSeconds(time);
        // Set before CloseUI, so the flag is already true when the panel closes.
        Singleton<DataManager>.Instance.bCloseFB = true;
        CloseUI(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
