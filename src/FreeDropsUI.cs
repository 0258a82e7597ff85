/*
 * Shows a free booster offer whose icon and count come from DataManager.FreeDropsID and
 * FreeDropsCount, with localized title and button text. The enter button only plays a sound and
 * closes the panel after a 0.2 second delay, and this class grants nothing itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FreeDropsUI : BaseUI
{
    public static FreeDropsUI action;
    public GameObject EnterBtn;

    public Image OpenSkillImg;
    public Text TextCount;

    public Text FreeDropsUITitle;
    public Text FreeDropsUIBtn;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.FreeDropsUI;
    }
    public void CloseRateUsUI(bool bDouble = false)
    {
        CloseUI(false);
    }
    public void _CloseRateUsUI()
    {
        CloseUI(false);
    }

    void Update()
    {

    }
    public override void OnStart()
    {
        action = this;
        // Both labels pass LanguageColor[3] for both color arguments and their own field name as
        // the key string.
        Singleton<DataManager>.Instance.SetLanguageFont(FreeDropsUITitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0.0f, "FreeDropsUITitle", "Public");
        Singleton<DataManager>.Instance.SetLanguageFont(FreeDropsUIBtn, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0.0f, "FreeDropsUIBtn", "Public");
        OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + Singleton<DataManager>.Instance.FreeDropsID, 284, 200);
        BaseUIAnimation.action.CreateButton(EnterBtn.gameObject, true);
        // Uses an uppercase X, unlike the lowercase x in FreeDropsChinaUI.
        TextCount.text = "X" + Singleton<DataManager>.Instance.FreeDropsCount.ToString();
    }
    protected override void OnAwake()
    {
        base.OnAwake();

       
    }
    protected override void OnRelease()
    {
        base.OnRelease();
    }
    public void GoURL()
    {
        SoundController.Sound.playNow("button");
        // The 0.2 second wait lets the button sound start before CloseUI runs.
        StartCoroutine(IECloseFreeDrops());

    }
    System.Collections.IEnumerator IECloseFreeDrops()
    {
        yield return new WaitForSeconds(0.2f);

        CloseUI(false);
    }
}
