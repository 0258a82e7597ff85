using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 超级礼包：显示礼包内容，付款走 PayManager。买成功时 bOkClose 直接关闭；玩家关闭时 bClose，关完接着弹后续界面
/// </summary>
public class SuperSaleUI : BaseUI
{
    public static SuperSaleUI action;
    public GameObject CloseBtn;
    public GameObject PayBtn;
    // 礼包物品的父物体和物品模板（带 SalePay_Icon）
    public GameObject LPaySale;
    public GameObject SaleIcon;
    public Text original;
    public Text salemoney;
    // 买成功后关闭：不播退出动效，也不弹后续界面
    [HideInInspector]
    public bool bOkClose = false;
    // 玩家自己关闭：关完 BaseUIAnimation.End 接着走
    [HideInInspector]
    public bool bClose = false;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.SuperSaleUI;
    }

    public override void OnStart()
    {
        action = this;
        bOkClose = false;
        bClose = false;
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);
    }

    // 支付键，礼包内容是 dDataActivity 里这个 PayKey 的一行
    public const string PayKey = "CandyDay_499_02";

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
        bClose = true;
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
