/*
 * Shows a booster purchase prompt built from DataManager's BuySkill fields, which are read when
 * the panel opens: icon, count, price, localized name and remark, and the currency icon. Buy
 * charges gold or cnGb according to bBuySkillType. It then grants the item through
 * PayManager.buyForID, refreshes LevelSceneUI and closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具购买界面UI
/// </summary>
public class ReadBuy : BaseUI
{


    public Text SkillName, SkillRemark, SkillCount, SkillMoney;
    public Image SkillIcon, BuyIcon;
    public Sprite GbIcon;

    public GameObject BuyBtn, CloseBtn;
    bool bType = false;
    public int iSkillIndex;
    /// <summary>
    /// A one-use guard. OnStart sets it and the first Buy call clears it, so later taps are ignored
    /// even when the first one stopped for lack of funds.
    /// </summary>
    bool benter = true;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.ReadBuy;
    }


    public override void OnStart()
    {

        benter = true;
        iSkillIndex = Singleton<DataManager>.Instance.BuySkillIndex;
        SkillIcon.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + iSkillIndex, 284, 200);
        SkillCount.text = "x" + Singleton<DataManager>.Instance.BuySkillCount;
        SkillMoney.text = Singleton<DataManager>.Instance.BuySkillMoney + "";
        // Large prices shift the price text and its icon 30 units left; e.g. 12000 shifts, 9999
        // does not.
        if (Singleton<DataManager>.Instance.BuySkillMoney >= 10000)
        {
            SkillMoney.transform.localPosition -= new Vector3(30, 0, 0);
            BuyIcon.transform.localPosition -= new Vector3(30, 0, 0);
        }

        string strName = Singleton<DataManager>.Instance.dDataLanguage["BeibaiName" + iSkillIndex][DataManager.Language];
        string strRemark = Singleton<DataManager>.Instance.dDataLanguage["BeibaiRemark" + iSkillIndex][DataManager.Language];
        SkillName.text = strName;
        SkillRemark.text = strRemark;
        // This flag also makes Buy charge cnGb instead of gold.
        if (Singleton<DataManager>.Instance.bBuySkillType)
        {
            BuyIcon.sprite = GbIcon;
        }
    }




    //购买
    public void Buy()
    {
        if (benter == false)
        {
            return;
        }
        benter = false;
        if (!Singleton<DataManager>.Instance.bBuySkillType)
        {
            // Too little money returns with the panel still open and nothing charged.
            if (Singleton<UserManager>.Instance.getGold() < Singleton<DataManager>.Instance.BuySkillMoney)
            {
                return;
            }
            Singleton<UserManager>.Instance.delGold(Singleton<DataManager>.Instance.BuySkillMoney);
        }
        else
        {
            if (Singleton<UserManager>.Instance.GetcnGb() < Singleton<DataManager>.Instance.BuySkillMoney)
            {
                return;
            }
            Singleton<UserManager>.Instance.UsecnGb(Singleton<DataManager>.Instance.BuySkillMoney);
        }
        // Runs only after the full price has been taken from the chosen currency.
        PayManager.pay.buyForID(Singleton<DataManager>.Instance.BuySkillIndex, Singleton<DataManager>.Instance.BuySkillCount);
        LevelSceneUI.action.RefreshUI();
        CloseUI();
    }




    public void Update()
    {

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
