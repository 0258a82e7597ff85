using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 国内充值商店：列出 dDataBuyGold 的金币包（国内价格和说明），每行的购买走 PayManager 的国内支付
/// </summary>
public class BuyChinaUI : BaseUI
{
    public static BuyChinaUI action;
    public GameObject CloseBtn;
    // 金币包一行的模板（带 BuyGoldeUI_Lgold）和放行的父物体
    public GameObject LGoldObj;
    public GameObject LGoldParent;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyChinaUI;
    }

    public override void OnStart()
    {
        action = this;
        InitGold();
    }

    /// <summary>
    /// dDataBuyGold 每一行一个金币包，按编号排列；每行的购买走 PayManager
    /// </summary>
    void InitGold()
    {
        List<int> index = new List<int>();
        foreach (string key in Singleton<DataManager>.Instance.dDataBuyGold.Keys)
        {
            index.Add(int.Parse(key));
        }
        index.Sort();
        for (int i = 0; i < index.Count; i++)
        {
            GameObject obj = Instantiate(LGoldObj);
            obj.transform.SetParent(LGoldParent.transform, false);
            obj.name = "LGold" + index[i];
            obj.GetComponent<BuyGoldeUI_Lgold>().InitGoldUI(index[i]);
        }
    }

    public void CloseGoldUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseGoldUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseGoldUI(float time)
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
