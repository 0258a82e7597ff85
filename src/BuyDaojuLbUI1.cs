using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 道具礼包 1：显示礼包内容，付款走 PayManager（买过后地图上改为礼包 2）
/// </summary>
public class BuyDaojuLbUI1 : BaseUI
{
    public static BuyDaojuLbUI1 action;
    public GameObject CloseBtn;
    public GameObject PayBtn;
    // 礼包物品的父物体和物品模板（带 SalePay_Icon）
    public GameObject LPaySale;
    public GameObject SaleIcon;
    public Text original;
    public Text salemoney;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyDaojuLbUI1;
    }

    public override void OnStart()
    {
        action = this;
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyGoogleLB1";

    Dictionary<string, string> GetRow()
    {
        return PayManager.GetActivityRow(PayKey);
    }

    public void initUI()
    {
        Dictionary<string, string> row = GetRow();
        original.text = "$" + row["original"];
        salemoney.text = "$" + row["salemoney"];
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
