using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 金币促销（活动 3 到 5）：显示当前活动的礼包，付款走 PayManager
/// </summary>
public class BuyGoldSaleUI : BaseUI
{
    public static BuyGoldSaleUI action;
    public GameObject CloseBtn;
    public GameObject PayBtn;
    // 礼包物品的父物体和物品模板（带 SalePay_Icon）
    public GameObject LPaySale;
    public GameObject SaleIcon;
    public Text original;
    public Text salemoney;
    public Text pushcondition;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyGoldSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    // 当前活动（GameActivity.iNowActivity）在 dDataActivity 里的一行
    Dictionary<string, string> GetRow()
    {
        return Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""];
    }

    public void initUI()
    {
        Dictionary<string, string> row = GetRow();
        original.text = "$" + row["original"];
        salemoney.text = "$" + row["salemoney"];
        // 折扣文字在 off 前换行
        pushcondition.text = row["pushcondition"].Replace("off", "\noff");
        SalePay_Icon.CreateSaleIcons(row, SaleIcon, LPaySale);
    }

    public void Pay()
    {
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
