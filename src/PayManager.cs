/*
 * Handles purchases and grants their contents. Pay sends China builds to PayChina; both call
 * BillingService.Purchase with a callback that gets the key and whether it was paid. Unpaid
 * results are only logged. A China success sets bBuyok and, for keys with the CandyDay_BUYLB
 * prefix, passes the rest of the key to onPaySuccessChinaRewardID, which also extends VIP for pack
 * 10. onPaySuccess records the key, then grants from the first table with a matching row, gold
 * before activity. Open purchase screens are found through their static action fields, to show
 * rewards and to close them after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Billing;
using Ads;

/// <summary>
/// 支付管理：购买交给商店的支付服务（Billing），支付成功后按表发放并记录 PayKeyLog。
/// dDataBuyGold 的行发 iNum 金币（和 unlimitedlives 无限生命），dDataActivity 的行发 iGold 金币、
/// spoon/dropper/brush 道具和 power 无限生命（同奖励编号 8 的个数）；国内礼包是 CandyDay_BUYLB + 编号（10 号开通 VIP）。
/// 场景里要有一个挂着它的物体（跨场景保留）。
/// </summary>
public class PayManager : MonoBehaviour
{
    public static PayManager pay;

    // 国内礼包的支付前缀
    private const string ChinaSaleKey = "CandyDay_BUYLB";

    /// <summary>
    /// 是否有视频广告可看
    /// </summary>
    public bool bhasVideo
    {
        // The ad service is asked again on every read, so the value is never cached.
        get { return AdService.IsVideoReady(); }
    }

    private void Awake()
    {
        //先判断这个对象是否产生了；
        if (pay)
        {
            // A second PayManager returns here, leaving pay on the first one.
            return;
        }
        pay = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 海外支付：PayKey 是表里的支付键
    /// </summary>
    public void Pay(string PayKey)
    {
        if (InitGame.isChina)
        {
            PayChina(PayKey);
            return;
        }
        Debug.Log("Pay " + PayKey);
        // The billing callback gets the key back, so one handler serves every product.
        BillingService.Purchase(PayKey, OnPayResult);
    }

    /// <summary>
    /// 国内支付
    /// </summary>
    public void PayChina(string PayKey)
    {
        Debug.Log("PayChina " + PayKey);
        BillingService.Purchase(PayKey, OnPayChinaResult);
    }

    void OnPayResult(string PayKey, bool bPaid)
    {
        // 没有付款什么也不发，界面留着
        if (!bPaid)
        {
            Debug.Log("Pay fail " + PayKey);
            return;
        }
        onPaySuccess(PayKey);
    }

    void OnPayChinaResult(string PayKey, bool bPaid)
    {
        if (!bPaid)
        {
            Debug.Log("PayChina fail " + PayKey);
            return;
        }
        Singleton<DataManager>.Instance.bBuyok = true;
        // For example "CandyDay_BUYLB10" passes "10"; other keys go through onPaySuccess
        // unchanged.
        if (PayKey.StartsWith(ChinaSaleKey))
        {
            onPaySuccessChinaRewardID(PayKey.Substring(ChinaSaleKey.Length));
        }
        else
        {
            onPaySuccess(PayKey);
        }
    }

    /// <summary>
    /// 国内礼包到账（也用于补发 BUFAPay）：id 是礼包编号
    /// </summary>
    public void onPaySuccessChinaRewardID(string id)
    {
        // BUFAPay is set to 0 before the grant, whether this call is a fresh purchase or a resend.
        Singleton<DataManager>.Instance.SaveDBKey("BUFAPay", 0);
        onPaySuccess(ChinaSaleKey + id);
        // 10 号礼包：开通国内 VIP 30 天
        if (id == "10")
        {
            // VIP runs on from the later of the stored end time and now: with 10 days left the new
            // end is 40 days away, and with an expired time it is 30 days from now. GetNowTime and
            // CnVipOverTime must use the same unit as the 30 * 24 * 60 * 60 seconds added.
            int iOver = Singleton<DataManager>.Instance.GetDBKey("CnVipOverTime", 0);
            int iNow = Util.GetNowTime();
            if (iOver < iNow)
            {
                iOver = iNow;
            }
            Singleton<DataManager>.Instance.SaveDBKey("CnVipOverTime", iOver + 30 * 24 * 60 * 60);
            Singleton<DataManager>.Instance.bvipcn = true;
            Singleton<LevelManager>.Instance.ResTime = 150;
            Singleton<DataManager>.Instance.iLoveMaxAll = 35;
        }
    }

    /// <summary>
    /// 支付成功：记录，按表发放
    /// </summary>
    void onPaySuccess(string PayKey)
    {
        Debug.Log("Pay success " + PayKey);
        // One key per product plus db_PayLog, which marks that any purchase has succeeded.
        Singleton<DataManager>.Instance.SaveDBKey("PayKeyLog" + PayKey, 1);
        Singleton<DataManager>.Instance.SaveDBKey("db_PayLog", 1);

        // 金币包
        Dictionary<string, string> gold = GetRow(Singleton<DataManager>.Instance.dDataBuyGold, PayKey);
        if (gold != null)
        {
            int iNum = int.Parse(gold["iNum"]);
            Singleton<UserManager>.Instance.addGold(iNum);
            // A gold row without an unlimitedlives column throws here, after the gold has already
            // been added.
            int unlimitedlives = int.Parse(gold["unlimitedlives"]);
            if (unlimitedlives > 0)
            {
                Singleton<UserManager>.Instance.AddLoveInfinite(unlimitedlives);
            }
            SoundController.Sound.playNow("ui_shop_buy");
            if (LevelSceneUI.action)
            {
                LevelSceneUI.action.RefreshUI();
                StartCoroutine(LevelSceneUI.action.CreateGoldIcon(iNum));
            }
            return;
        }

        // 礼包
        Dictionary<string, string> sale = GetActivityRow(PayKey);
        if (sale != null)
        {
            List<int> Ltype = new List<int>();
            List<int> LNum = new List<int>();
            int iGold = int.Parse(sale["iGold"]);
            if (iGold > 0)
            {
                Singleton<UserManager>.Instance.addGold(iGold);
                // 15 is the display number for gold, the same number buyForIDSendRewardNoShow
                // grants as gold.
                Ltype.Add(15);
                LNum.Add(iGold);
            }
            // Each call reads one column, the display number and the skill: a dropper count of 2
            // grants two skill_dropper and shows item 4.
            AddSaleSkill(sale, "spoon", 1, Put_SkillType.skill_spoon, Ltype, LNum);
            AddSaleSkill(sale, "dropper", 4, Put_SkillType.skill_dropper, Ltype, LNum);
            AddSaleSkill(sale, "brush", 3, Put_SkillType.skill_brush, Ltype, LNum);
            int power = int.Parse(sale["power"]);
            if (power > 0)
            {
                // Power goes through reward number 8, which grants half an unlimited-life unit
                // each: power 4 adds 2.
                buyForIDSendRewardNoShow(8, power);
                Ltype.Add(8);
                LNum.Add(power);
            }
            SoundController.Sound.playNow("reward");
            GameObject obj = GetShowObj();
            // Nothing is shown when no item was granted or no screen was found to host the
            // display.
            if (obj != null && Ltype.Count > 0)
            {
                BaseUIAnimation.action.ShowProp(Ltype, LNum, obj);
            }
            if (LevelSceneUI.action)
            {
                LevelSceneUI.action.RefreshUI();
            }
            // 奖励显示完再关掉礼包界面
            StartCoroutine(IECloseSaleUI());
            return;
        }
        Debug.Log("Pay no reward for " + PayKey);
    }

    void AddSaleSkill(Dictionary<string, string> sale, string column, int iShowID, Put_SkillType type, List<int> Ltype, List<int> LNum)
    {
        int iCount = int.Parse(sale[column]);
        if (iCount > 0)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, type);
            Ltype.Add(iShowID);
            LNum.Add(iCount);
        }
    }

    IEnumerator IECloseSaleUI()
    {
        // The 2.5-second wait leaves time for the reward display before the screens close.
        yield return new WaitForSeconds(2.5f);
        // bClosing skips a SuperSaleUI already closing; bOkClose is set before CloseUI so its
        // close knows the purchase succeeded.
        if (SuperSaleUI.action && !SuperSaleUI.action.bClosing)
        {
            // 买成功直接关，不再弹下一个
            SuperSaleUI.action.bOkClose = true;
            SuperSaleUI.action.CloseUI(false);
        }
        if (LoveSaleUI.action)
            LoveSaleUI.action.CloseUI(false);
        if (BuyDaojuLbUI1.action)
            BuyDaojuLbUI1.action.CloseUI(false);
        if (BuyDaojuLbUI2.action)
            BuyDaojuLbUI2.action.CloseUI(false);
        if (BuySaleUI.action)
            BuySaleUI.action.CloseUI(false);
        if (BuyGoldSaleUI.action)
            BuyGoldSaleUI.action.CloseUI(false);
        if (BuyGoldActivityUI.action)
            BuyGoldActivityUI.action.CloseUI(false);
        if (SaleChinaUI.action)
            SaleChinaUI.action.CloseUI(false);
    }

    /// <summary>
    /// 奖励显示挂在当前打开的购买界面上，没有就挂在地图上
    /// </summary>
    GameObject GetShowObj()
    {
        // The first open screen in this order hosts the display; the map is the last choice, and
        // null means nothing is shown.
        if (BuyDaojuLbUI1.action) return BuyDaojuLbUI1.action.gameObject;
        if (BuyDaojuLbUI2.action) return BuyDaojuLbUI2.action.gameObject;
        if (BuyGoldSaleUI.action) return BuyGoldSaleUI.action.gameObject;
        if (BuyGoldActivityUI.action) return BuyGoldActivityUI.action.gameObject;
        if (BuySaleUI.action) return BuySaleUI.action.gameObject;
        if (SuperSaleUI.action) return SuperSaleUI.action.gameObject;
        if (LoveSaleUI.action) return LoveSaleUI.action.gameObject;
        if (SaleChinaUI.action) return SaleChinaUI.action.gameObject;
        if (BuyChinaUI.action) return BuyChinaUI.action.gameObject;
        if (BuyGoldUI.action) return BuyGoldUI.action.gameObject;
        if (LevelMapUI.action) return LevelMapUI.action.gameObject;
        return null;
    }

    /// <summary>
    /// dDataActivity 里 PayKey 对应的一行（礼包界面用它显示），没有返回 null
    /// </summary>
    public static Dictionary<string, string> GetActivityRow(string PayKey)
    {
        return GetRow(Singleton<DataManager>.Instance.dDataActivity, PayKey);
    }

    static Dictionary<string, string> GetRow(Dictionary<string, Dictionary<string, string>> table, string PayKey)
    {
        // This is a linear scan that returns the first row whose PayKey equals the key; rows
        // without a PayKey column are skipped.
        foreach (KeyValuePair<string, Dictionary<string, string>> kvp in table)
        {
            string sKey;
            if (kvp.Value.TryGetValue("PayKey", out sKey) && sKey == PayKey)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 已经付过钱（金币、国内币）买的道具，按奖励编号发放并在地图上显示
    /// </summary>
    public void buyForID(int iID, int iCount)
    {
        // The item is always granted and the sound always plays; the display appears only while
        // the map is open.
        buyForIDSendRewardNoShow(iID, iCount);
        if (LevelMapUI.action)
        {
            List<int> Ltype = new List<int>();
            List<int> LNum = new List<int>();
            Ltype.Add(iID);
            LNum.Add(iCount);
            BaseUIAnimation.action.ShowProp(Ltype, LNum, LevelMapUI.action.gameObject);
        }
        SoundController.Sound.playNow("reward");
    }

    /// <summary>
    /// 按奖励编号发放，不显示：1-5、9-11 道具，6 国内币（海外金币），7 体力，8 无限生命（每个半份），
    /// 12/13 生命，15 金币
    /// </summary>
    public void buyForIDSendRewardNoShow(int iID, int iCount)
    {
        // Each number is checked on its own, so a number not listed, such as 0 or 14, grants
        // nothing.
        if (iID == 1)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.skill_spoon);
        if (iID == 2)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.skill_xipai);
        if (iID == 3)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.skill_brush);
        if (iID == 4)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.skill_dropper);
        if (iID == 5)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.skill_cream);
        if (iID == 9)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.play1);
        if (iID == 10)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.play2);
        if (iID == 11)
            Singleton<UserManager>.Instance.SendRewardSkill(0, iCount, Put_SkillType.play3);
        if (iID == 6)
        {
            // In the China build number 6 adds the China currency; elsewhere it adds gold like
            // number 15.
            if (InitGame.isChina)
                Singleton<UserManager>.Instance.AddcnGb(iCount);
            else
                Singleton<UserManager>.Instance.addGold(iCount);
        }
        if (iID == 15)
            Singleton<UserManager>.Instance.addGold(iCount);
        if (iID == 7)
            Singleton<UserManager>.Instance.addPower(iCount, true);
        // Each unit is half: a count of 3 adds 1.5.
        if (iID == 8)
            Singleton<UserManager>.Instance.AddLoveInfinite(0.5f * iCount);
        if (iID == 12)
            Singleton<UserManager>.Instance.AddLove1(iCount);
        if (iID == 13)
            Singleton<UserManager>.Instance.AddLove5(iCount);
    }

    /// <summary>
    /// 海外 VIP 过期：关掉 VIP，下次不再检查
    /// </summary>
    public void GuoQiVip()
    {
        // dbVipOpenTime is reset to 0 together with the flag.
        Singleton<DataManager>.Instance.bvip = false;
        Singleton<DataManager>.Instance.SaveDBKey("dbVipOpenTime", 0);
    }
}
