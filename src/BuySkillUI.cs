/*
 * Popup that sells three of one booster or story item for gold. The item comes from
 * DataManager.OpenBuySkillSwitchIconType, which must be set before the popup opens; OnStart picks
 * the remark text, icon and price from it, with separate China prices. buySkill waits for the
 * button animation, then checks the balance. If funds are short it opens BuyGoldUI with BuySkillUI
 * queued after it. Otherwise it charges through UserManager.buySkill, plays the reward animation,
 * refreshes the in-game skill icon and closes after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuySkillUI : BaseUI
{

    public static BuySkillUI action;
    public GameObject Close_Btn;
    public GameObject Pay_Btn;

    public Text SKILLBUYTITLE;
    public Text SKILLBUYREMARK;
    public Text GoldText;
    public GameObject GoldObj;
    public Text GoldText1;
    public Image Icon;
    public GameObject Skillicon;
    public Sprite iconsp;

    /// <summary>
    /// The price is set in OnStart and read by Call_buySkill. It stays at 50 for a type that no
    /// branch matches.
    /// </summary>
    private int iGold = 50;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuySkillUI;
    }

    public void InitLanguageFont()
    {
        Singleton<DataManager>.Instance.SetLanguageFont(SKILLBUYTITLE,
         Singleton<DataManager>.Instance.LanguageColor[3],
         Singleton<DataManager>.Instance.LanguageColor[3],
         0.0f, "SKILLBUYTITLE", "Public");
    }

    /// <summary>
    /// Used only outside China: after 0.5 s the gold balance is shown, and only in the game scene.
    /// </summary>
    public IEnumerator ShowGoldObj()
    {
        yield return new WaitForSeconds(0.5f);
        if(Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene) {
            GoldObj.SetActive(true);
            GoldText1.text = Singleton<UserManager>.Instance.getGold().ToString();
        }
    }
    public void SwitchSkillIcon(Put_SkillType sktype)
    {
        // Types without a branch fall back to index 0, the same as the spoon. The story items use
        // 8 to 10, so their remark keys are SKILLBUYREMARK9 to SKILLBUYREMARK11.
        int index = 0;
        if (sktype == Put_SkillType.skill_spoon)
            index = 0;
        else if (sktype == Put_SkillType.skill_dropper)
            index = 1;
        else if (sktype == Put_SkillType.skill_brush)
            index = 2;
        else if (sktype == Put_SkillType.skill_xipai)
            index = 3;
        ///漱口球也加进来了
        else if (sktype == Put_SkillType.skill_cream)
            index = 4;
        //---3张剧情图
        else if (sktype == Put_SkillType.play1)
            index = 8;
        else if (sktype == Put_SkillType.play2)
            index = 9;
        else if (sktype == Put_SkillType.play3)
            index = 10;

        Singleton<DataManager>.Instance. SetLanguageFont(SKILLBUYREMARK,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3],
            0.0f, "SKILLBUYREMARK" + (index + 1), "Public");
        // The icon number is index + 1, with 2 and 4 swapped. For example, dropper (index 1) shows
        // boosters_icon_4, xipai (index 3) shows boosters_icon_2, and cream shows boosters_icon_5.
        int showIconIndex = index + 1;
        if (showIconIndex == 2)
        {
            showIconIndex = 4;
        }
        else if (showIconIndex == 4)
        {
            showIconIndex = 2;
        }
        Skillicon.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + showIconIndex, 284, 200);
    }


    public override void OnStart()
    {
        action = this;
        Put_SkillType sktype = Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType;
        // In China, every item except the three story items gets the iconsp sprite.
        if (InitGame.isChina)
        {
            if (sktype == Put_SkillType.play1 || sktype == Put_SkillType.play2 || sktype == Put_SkillType.play3)
            {

            }
            else
            {
                Icon.sprite = iconsp;
            }
        }
        InitLanguageFont();
        SwitchSkillIcon(Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType);



        // Each type has its own price, with a China override. For example, dropper costs 180, or
        // 120 in China. Story items in China cost 50000 or 90000, which Call_buySkill checks
        // against the separate GetcnGb balance.
        if (sktype == Put_SkillType.skill_spoon)
        {
            iGold = 50;
            if (InitGame.isChina)
            {
                iGold = 30;
            }
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            iGold = 180;
            if (InitGame.isChina)
            {
                iGold = 120;
            }
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            iGold = 90;
            if (InitGame.isChina)
            {
                iGold = 80;
            }
        }
        else if (sktype == Put_SkillType.skill_xipai)
        {
            iGold = 20;
            if (InitGame.isChina)
            {
                iGold = 20;
            }
        }
        //加一条 漱口球的价格
        else if (sktype == Put_SkillType.skill_cream)
        {
            iGold = 150;
            if (InitGame.isChina)
            {
                iGold = 90;
            }
        }
        else if (sktype == Put_SkillType.play1)
        {
            iGold = 50;
            if (InitGame.isChina)
            {
                iGold = 50000;
            }
        }
        else if (sktype == Put_SkillType.play2)
        {
            iGold = 50;
            if (InitGame.isChina)
            {
                iGold = 50000;
            }
        }
        else if (sktype == Put_SkillType.play3)
        {
            iGold = 120;
            if (InitGame.isChina)
            {
                iGold = 90000;
            }
        }

        GoldText.text = "" + iGold;
        BaseUIAnimation.action.CreateButton(Pay_Btn.gameObject, true);

        if(InitGame.isChina)
        {
        }else
        {
            StartCoroutine(ShowGoldObj());
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }
    protected override void OnRelease()
    {
        base.OnRelease();
    }

    IEnumerator Call_buySkill(float time)
    {
        yield return new WaitForSeconds(time);
        Put_SkillType sktype = Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType;

        // These display codes feed ShowProp and the analytics event, and use a different order
        // from the icon index in SwitchSkillIcon. For example, dropper is 4 here but 1 there.
        int iSkillShowType = 1;
        if (sktype == Put_SkillType.skill_spoon)
        {
            iSkillShowType = 1;
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            iSkillShowType = 4;
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            iSkillShowType = 3;
        }
        else if (sktype == Put_SkillType.skill_xipai)
        {
            iSkillShowType = 2;
        }
        else if (sktype == Put_SkillType.skill_cream)
        {
            iSkillShowType = 5;
        }
        else if (sktype == Put_SkillType.play1)
        {
            iSkillShowType = 9;
        }
        else if (sktype == Put_SkillType.play2)
        {
            iSkillShowType = 10;
        }
        else if (sktype == Put_SkillType.play3)
        {
            iSkillShowType = 11;
        }
        // China story items (codes 9 and up) are checked against GetcnGb, and all other purchases
        // against getGold. Either shortfall opens the gold shop with this popup queued and stops
        // before charging.
        if (InitGame.isChina && iSkillShowType >= 9)
        {
            if (Singleton<UserManager>.Instance.GetcnGb() < iGold)
            {
                Singleton<DataManager>.Instance.iSelectBuyChinaType = 0;
                EnumUIType[] uiTypes = new EnumUIType[2];
                uiTypes[0] = EnumUIType.BuyGoldUI;
                uiTypes[1] = EnumUIType.BuySkillUI;
                Singleton<UIManager>.Instance.OpenUI(uiTypes);
                CloseUI(false);
                yield break;
            }
        }
        else if (Singleton<UserManager>.Instance.getGold() < iGold)
        {
            EnumUIType[] uiTypes = new EnumUIType[2];
            uiTypes[0] = EnumUIType.BuyGoldUI;
            uiTypes[1] = EnumUIType.BuySkillUI;
            Singleton<UIManager>.Instance.OpenUI(uiTypes);
            CloseUI(false);
            yield break;
        }
        // The count of 3 passed here matches the 3 shown by the reward animation below.
        Singleton<UserManager>.Instance.buySkill(iGold, 3, sktype);
        // Refreshes the balance that ShowGoldObj displays in the game scene outside China.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene && !InitGame.isChina)
        {
            GoldText1.text = Singleton<UserManager>.Instance.getGold().ToString();
        }

        System.Collections.Generic.List<int> Ltype = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> LNum = new System.Collections.Generic.List<int>();
        Ltype.Add(iSkillShowType);
        LNum.Add(3);
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            BaseUIAnimation.action.ShowProp(Ltype, LNum, action.gameObject);
        }
        else
        {
            BaseUIAnimation.action.ShowProp(Ltype, LNum, action.gameObject);
        }
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            GamePanelUI.action.ResetSkillIcon(sktype);
        }
        // For example, a dropper bought on level 12 logs "Buyprops:Type_4:Level_12".
        Singleton<DataManager>.Instance.GAEvent("Buyprops:Type_" + iSkillShowType + ":Level_" + DataManager.iSelectNowLv);
        StartCoroutine(_CloseAnimation());
    }

    public IEnumerator _CloseAnimation()
    {
        // The popup closes 2.5 s after a purchase, while the reward animation is shown.
        yield return new WaitForSeconds(2.5f);
        CloseUI(false);
    }

    public void buySkill()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Pay_Btn.gameObject);
        StartCoroutine(Call_buySkill(DataManager.btnAnimationTime));
    }

    public void BuySkillCloseUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_BuySkillCloseUI(DataManager.btnAnimationTime));
    }
    IEnumerator Call_BuySkillCloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
