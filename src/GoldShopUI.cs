/*
 * Base for gold shop screens. OnStart builds one row per gold pack in DataManager's dDataBuyGold
 * table, ordered by numeric id. The close button plays its press animation before the screen
 * closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 金币商店界面的基类：列出 dDataBuyGold 的金币包（BuyGoldeUI_Lgold.InitGoldUI），每行的购买走 PayManager。
/// 子类的 action 在 OnStart 里赋值后再调 base.OnStart。
/// </summary>
public abstract class GoldShopUI : BaseUI
{
    public GameObject CloseBtn;
    // 金币包一行的模板（带 BuyGoldeUI_Lgold）和放行的父物体
    public GameObject LGoldObj;
    public GameObject LGoldParent;

    public override void OnStart()
    {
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
            // Every key must be an integer string; int.Parse throws FormatException on anything
            // else.
            index.Add(int.Parse(key));
        }
        // Sorting the ints gives numeric order: ids 2 and 10 come out as 2, 10, not the string
        // order 10, 2.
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
        // Waits btnAnimationTime so the press animation can play before CloseUI; when bClick is
        // false the tap is ignored.
        StartCoroutine(Call_CloseGoldUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseGoldUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
