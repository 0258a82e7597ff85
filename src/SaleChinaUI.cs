/*
 * Shows a gift or sale popup whose content depends on DataManager.iSaleKey. OnStart picks the
 * button text, the button position, the background sprite "sales_gem_" plus the key, and whether
 * key 11 can be pressed yet. Pay ignores packs of keys 1, 3, 5, 9 and 11 that are already
 * recorded. It grants keys 5 and 11 locally and closes after a delay, and closes at once for key
 * 2. Every other key goes to PayManager.PayChina as "CandyDay_BUYLB" plus the key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 礼包促销UI
/// </summary>
public class SaleChinaUI : BaseUI
{

    public GameObject Close_Btn, Pay_Btn;
    public Text BtnText;
    public Sprite spBtn_null;
    public Image SaleBG;
    public static SaleChinaUI action;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.SaleChinaUI;
    }

    public override void OnStart()
    {
        action = this;

        // PlayUI.bDayPlayGame sets OpenSaleChina. Here it is turned into OpenSaleChinaAndPlay and
        // then cleared.
        if (Singleton<DataManager>.Instance.OpenSaleChina)
        {
            Singleton<DataManager>.Instance.OpenSaleChinaAndPlay = true;
            Singleton<DataManager>.Instance.OpenSaleChina = false;
        }
        BtnText.text = "立即购买";
        if(Singleton<DataManager>.Instance.iSaleKey == 2)
        {
            BtnText.text = "立即充值";
        }
        // Keys 6, 8, 9 and 10 move the buy button down 30 units.
        if (Singleton<DataManager>.Instance.iSaleKey == 6 || Singleton<DataManager>.Instance.iSaleKey == 8 || Singleton<DataManager>.Instance.iSaleKey == 9
             || Singleton<DataManager>.Instance.iSaleKey == 10)
        {
            Pay_Btn.transform.localPosition -= new Vector3(0,30,0);
        }
        if (Singleton<DataManager>.Instance.iSaleKey == 5)
        {
            Close_Btn.gameObject.SetActive(false);
            BtnText.text = "免费领取";
        }
        if (Singleton<DataManager>.Instance.iSaleKey == 10)
        {
            BtnText.text = "30元购买";
        }
        if (Singleton<DataManager>.Instance.iSaleKey == 11)
        {
            BtnText.text = "免费领取";
            int iNow = Util.GetNowTime();
            int iFirstLogin = Singleton<DataManager>.Instance.GetDBKey("DB_FirstLoginGetNowTime", 0);
            // Seconds left until 24 hours after the saved first login. Example: first login at
            // 1000 and now 50000 gives 86400 - 49000 = 37400, so the button is disabled and gets
            // the blank sprite.
            int iLeft = 86400 - (iNow - iFirstLogin);
            if (iLeft >= 0)
            {
                Pay_Btn.GetComponent<Button>().enabled = false;
                Pay_Btn.GetComponent<Image>().sprite = spBtn_null;
            }
        }
        SaleBG.sprite = Util.GetResourcesSprite("Img/salesgift/sales_gem_" + Singleton<DataManager>.Instance.iSaleKey,676,986);
        // Reset on each open; only SaleClose sets it true.
        Singleton<DataManager>.Instance.bCloseSale = false;
    }


    //关闭购买
    public void SaleClose()
    {
        Singleton<DataManager>.Instance.bCloseSale = true;
        CloseUI();
    }
    //开始购买礼包
    public void Pay()
    {
        // Keys 1, 3, 5 and 9 can be bought once; a saved "PayKeyLogCandyDay_BUYLB" mark for the
        // key blocks them. Reward5 writes that mark for key 5.
        if (Singleton<DataManager>.Instance.iSaleKey == 1 || Singleton<DataManager>.Instance.iSaleKey == 3 || Singleton<DataManager>.Instance.iSaleKey == 5 || Singleton<DataManager>.Instance.iSaleKey == 9)
        {
            if (Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB" + Singleton<DataManager>.Instance.iSaleKey, 0) > 0)
            {
                return;
            }
        }
        // Key 11 uses its own "CandyDay_BUYLB11" mark, which Reward24 saves.
        if (Singleton<DataManager>.Instance.iSaleKey == 11)
        {
            if (Singleton<DataManager>.Instance.GetDBKey("CandyDay_BUYLB11", 0) > 0)
            {
                return;
            }
            Reward24();
            ScloseUI();
            return;
        }

        if (Singleton<DataManager>.Instance.iSaleKey == 2)
        {
            // Key 2 starts no payment; it sets icloseOpenID to 1 and closes.
            Singleton<DataManager>.Instance.icloseOpenID = 1;
            CloseUI();
            return;
        }
        if (Singleton<DataManager>.Instance.iSaleKey == 5)
        {
            Reward5();
            ScloseUI();
        }
        else
        {
            PayManager.pay.PayChina("CandyDay_BUYLB" + Singleton<DataManager>.Instance.iSaleKey);
        }
    }
    /// <summary>
    /// Saves the claimed mark first, then grants 20 gold, spoon skills, and 2 through AddLove5. It
    /// shows a popup of items 13, 1 and 15 with counts 2, 2 and 20, then refreshes the level scene
    /// and its ResBtnChina button.
    /// </summary>
    private void Reward24()
    {
        Singleton<DataManager>.Instance.SaveDBKey("CandyDay_BUYLB11", 1);
        System.Collections.Generic.List<int> fuhuolist = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> huofucount = new System.Collections.Generic.List<int>();
        fuhuolist.Add(13);
        huofucount.Add(2);
        fuhuolist.Add(1);
        huofucount.Add(2);
        fuhuolist.Add(15);
        huofucount.Add(20);
        Singleton<UserManager>.Instance.addGold(20);
        Singleton<UserManager>.Instance.SendRewardSkill(0, 2, Put_SkillType.skill_spoon);
        Singleton<UserManager>.Instance.AddLove5(2);
        if (fuhuolist.Count > 0)
        {

            BaseUIAnimation.action.ShowProp(fuhuolist, huofucount, gameObject);
        }
        LevelSceneUI.action.RefreshUI();
        LevelSceneUI.action.ResBtnChina();
        ScloseUI();

    }
    /// <summary>
    /// Closes after 3 seconds so the reward popup can be seen first.
    /// </summary>
    public void ScloseUI()
    {
        StartCoroutine(IEClose());
    }
    IEnumerator IEClose()
    {
        yield return new WaitForSeconds(3.0f);
        CloseUI();
    }
    /// <summary>
    /// Same pattern as Reward24, but gives 10 gold and 1 infinite life, with items 8, 1 and 15 at
    /// counts 2, 2 and 10. It leaves the delayed close to Pay.
    /// </summary>
    private void Reward5()
    {
        Singleton<DataManager>.Instance.SaveDBKey("PayKeyLogCandyDay_BUYLB5", 1);
        System.Collections.Generic.List<int> fuhuolist = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> huofucount = new System.Collections.Generic.List<int>();
        fuhuolist.Add(8);
        huofucount.Add(2);
        fuhuolist.Add(1);
        huofucount.Add(2);
        fuhuolist.Add(15);
        huofucount.Add(10);
        Singleton<UserManager>.Instance.addGold(10);
        Singleton<UserManager>.Instance.SendRewardSkill(0, 2, Put_SkillType.skill_spoon);
        Singleton<UserManager>.Instance.AddLoveInfinite(1);
        if (fuhuolist.Count > 0)
        {

            BaseUIAnimation.action.ShowProp(fuhuolist, huofucount, gameObject);
        }
        LevelSceneUI.action.RefreshUI();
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
