/*
 * A popup with a close button and a button that opens a fixed web page in the external browser.
 * Both buttons ignore clicks while DataManager.bClick is false and act only after the button
 * animation time. Start registers the static instance and sets up the pay button's animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaceBookJoinUI : BaseUI
{
    public GameObject CloseBtn;
    public GameObject PayBtn;
    public static FaceBookJoinUI action;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.FaceBookJoinUI;
    }

    // Use this for initialization
    void Start()
    {
        action = this;
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    public void initUI()
    {

    }

    void Awake()
    {
    }

    public void InitLanguageFont()
    {
    }

    public void CloseSaleUI()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);

        StartCoroutine(Call_CloseSaleUI(DataManager.btnAnimationTime));
    }
    public void Pay()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(PayBtn.gameObject);
        StartCoroutine(Call_Pay(DataManager.btnAnimationTime));
    }

    private IEnumerator Call_Pay(float time)
    {
        yield return new WaitForSeconds(time);
        // Only opens the page; the popup stays open until it is closed separately.
        Application.OpenURL("https://www.facebook.com/examplegamepage/");
    }


    private IEnumerator Call_CloseSaleUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
