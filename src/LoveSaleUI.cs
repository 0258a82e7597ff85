using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 生命礼包：显示礼包内容，付款走 PayManager；从 PlayUI 开始游戏时弹出的（DataManager.isLook），关闭后进入关卡
/// </summary>
public class LoveSaleUI : BaseUI
{
    public static LoveSaleUI action;
    public GameObject CloseBtn;
    public GameObject PayBtn;
    // 礼包物品的父物体和物品模板（带 SalePay_Icon）
    public GameObject LPaySale;
    public GameObject SaleIcon;
    public Text original;
    public Text salemoney;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.LoveSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyDay_LoveSale";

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
        // 开始游戏时看过礼包，关掉（买了或没买）后进关卡
        if (DataManager.isLook)
        {
            DataManager.isLook = false;
            BaseUIAnimation.action.ClosePlayUI(gameObject);
        }
    }
}
