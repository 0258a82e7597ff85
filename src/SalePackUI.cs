/*
 * Builds a sale pack panel from the activity row a subclass returns: on start the prices and item
 * slots are filled, and the pay and close handlers play the button press first and act after
 * btnAnimationTime. GetRow is read again at payment time for PayKey, so it has to give the same
 * row then as at start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 礼包界面的基类：显示 dDataActivity 里一行礼包的原价、现价和物品，付款走 PayManager。
/// 子类给出界面类型和礼包那一行（GetRow），各自的 action 在 OnStart 里赋值后再调 base.OnStart。
/// </summary>
public abstract class SalePackUI : BaseUI
{
    public GameObject CloseBtn;
    public GameObject PayBtn;
    // 礼包物品的父物体和物品模板（带 SalePay_Icon）
    public GameObject LPaySale;
    public GameObject SaleIcon;
    public Text original;
    public Text salemoney;

    public override void OnStart()
    {
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    /// <summary>
    /// 当天第一次弹出道具礼包：地图上的礼包按钮从这时起倒计时两小时（LevelSceneUI.CheckLBTime）
    /// </summary>
    protected void StartLibaoTime()
    {
        // The key carries today's day, so a stored value of 0 means no start time yet today, and
        // only the first call each day records one.
        string sKey = "DB_sGoogleLibaoTime" + Util.GetNowTime_Day();
        if (Singleton<DataManager>.Instance.GetDBKey(sKey, 0) == 0)
        {
            Singleton<DataManager>.Instance.SaveDBKey(sKey, Util.GetNowTime());
        }
    }

    /// <summary>
    /// 礼包在 dDataActivity 里的一行
    /// </summary>
    protected abstract Dictionary<string, string> GetRow();

    public void initUI()
    {
        Dictionary<string, string> row = GetRow();
        // The row needs original and salemoney keys; a missing one makes the dictionary lookup
        // throw before any item slots are made.
        original.text = "$" + row["original"];
        salemoney.text = "$" + row["salemoney"];
        InitText(row);
        SalePay_Icon.CreateSaleIcons(row, SaleIcon, LPaySale);
    }

    /// <summary>
    /// 价格之外的文字，子类需要时重写
    /// </summary>
    protected virtual void InitText(Dictionary<string, string> row)
    {
    }

    public void Pay()
    {
        // Clicks are dropped while bClick is false.
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(PayBtn.gameObject);
        StartCoroutine(Call_Pay(DataManager.btnAnimationTime));
    }

    IEnumerator Call_Pay(float time)
    {
        yield return new WaitForSeconds(time);
        // 支付成功后 PayManager 发放并关闭本界面，未支付界面留着
        PayManager.pay.Pay(GetRow()["PayKey"]);
    }

    public void CloseSaleUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseSaleUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseSaleUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseSale();
    }

    /// <summary>
    /// 玩家点关闭按钮后关闭本界面，子类需要记下是玩家关闭时重写
    /// </summary>
    protected virtual void CloseSale()
    {
        CloseUI(false);
    }
}
