/*
 * Refills lives for gold: the price is 30 until a purchase is recorded under today's
 * DB_FirstBuyPower key, then 60. Pressing buy waits for the button animation. It then closes at
 * once if lives are full or infinite, queues the gold shop and this panel again when gold is
 * short, or otherwise spends the gold to fill lives up to iLoveMaxAll.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 国内补充生命：用金币补满生命（每天第一次 30 金币，之后 60），金币不够先开金币商店再回到这里
/// </summary>
public class BuyLivesChinaUI : BaseUI
{
    public static BuyLivesChinaUI action;
    public GameObject Close_Btn;
    public GameObject Add_Power_Btn;
    // 价格和当前生命
    public Text MoneyText;
    public Text LivesText;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyLivesChinaUI;
    }

    public override void OnStart()
    {
        action = this;
        // The price shown is read once, when the panel opens.
        MoneyText.text = GetPrice() + "";
        LivesText.text = Singleton<UserManager>.Instance.getPower() + "";
        BaseUIAnimation.action.CreateButton(Add_Power_Btn.gameObject, true);
    }

    int GetPrice()
    {
        // The key carries today's day value, so each new day starts back at the first-purchase
        // price of 30.
        int iFirstBuyPower = Singleton<DataManager>.Instance.GetDBKey("DB_FirstBuyPower" + Util.GetNowTime_Day(), 0);
        if (iFirstBuyPower == 0)
        {
            return 30;
        }
        return 60;
    }

    public void buyPower()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Add_Power_Btn.gameObject);
        StartCoroutine(Call_buyPower(DataManager.btnAnimationTime));
    }

    IEnumerator Call_buyPower(float time)
    {
        yield return new WaitForSeconds(time);
        // 满了或无限生命时直接关
        if (Singleton<UserManager>.Instance.getPower() >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0)
        {
            CloseUI(false);
            yield break;
        }
        // Lives bought fill the gap to the maximum; for example, a maximum of 5 with 2 left buys
        // 3.
        int iPower = Singleton<DataManager>.Instance.iLoveMaxAll - Singleton<UserManager>.Instance.getPower();
        int iGold = GetPrice();
        if (Singleton<UserManager>.Instance.getGold() < iGold)
        {
            // Opens the gold shop and then this panel, in that order, and closes the current one.
            EnumUIType[] uiTypes = new EnumUIType[2];
            uiTypes[0] = EnumUIType.BuyGoldUI;
            uiTypes[1] = EnumUIType.BuyLivesChinaUI;
            Singleton<UIManager>.Instance.OpenUI(uiTypes);
            CloseUI(false);
        }
        else
        {
            // The day flag is saved before the purchase, so the next buy today costs 60.
            Singleton<DataManager>.Instance.SaveDBKey("DB_FirstBuyPower" + Util.GetNowTime_Day(), 1);
            Singleton<UserManager>.Instance.buyPower(iGold, iPower);
            SoundController.Sound.playNow("ui_shop_buy");
            LivesText.text = Singleton<UserManager>.Instance.getPower() + "";
            // The top bar is refreshed only when a level scene bar exists.
            if (LevelSceneUI.action)
            {
                LevelSceneUI.action.RefreshUI();
            }
            CloseUI(false);
        }
    }

    public void CloseAnimation()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseAnimation(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseAnimation(float time)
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
