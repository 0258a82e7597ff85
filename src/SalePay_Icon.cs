/*
 * Shows one pack item, and builds the item slots for a pack row by cloning a template under a
 * parent, one slot per positive count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 礼包里的一样东西：背景、图标、名字和数量（BuySaleUI 按 iGold、spoon、dropper、brush 的顺序传编号）
/// </summary>
public class SalePay_Icon : MonoBehaviour
{
    public Image Bg;
    public Image Icon;
    public Text NameText;
    public Text NumberText;
    // 背景和图标，按编号 0 金币 1 勺子 2 滴管 3 刷子 4 无限生命
    public Sprite[] BgSprite;
    public Sprite[] IconSprite;

    public void SetBg(int index)
    {
        // CreateSaleIcons passes 0 to 4, so both sprite arrays need at least five entries.
        Bg.sprite = BgSprite[index];
    }

    public void SetIcon(int index)
    {
        Icon.sprite = IconSprite[index];
    }

    public void SetName(string sName)
    {
        NameText.text = sName;
    }

    public void SetNumber(string sNumber)
    {
        NumberText.text = "x" + sNumber;
    }

    /// <summary>
    /// 按礼包的一行（iGold、spoon、dropper、brush，和 BuySaleUI 同样的顺序，再加 power 无限生命，每点半小时）在 parent 下生成物品，数量为 0 的不显示
    /// </summary>
    public static void CreateSaleIcons(Dictionary<string, string> row, GameObject template, GameObject parent)
    {
        string[] saleac = { "iGold", "spoon", "dropper", "brush", "power" };
        string[] nameNum = { "Coins_Name", "Spoon_Name", "Dropper_Name", "Brush_Name", "BeibaiName8" };
        for (int i = 0; i < saleac.Length; i++)
        {
            // All five keys must be present and numeric, or the lookup or int.Parse throws.
            int ActNum = int.Parse(row[saleac[i]]);
            if (ActNum > 0)
            {
                GameObject ActObj = Instantiate(template);
                // Passing false keeps the template's local layout instead of its world position.
                ActObj.transform.SetParent(parent.transform, false);
                // Activates the clone in case the template itself is inactive.
                ActObj.SetActive(true);
                SalePay_Icon asp = ActObj.GetComponent<SalePay_Icon>();
                asp.SetBg(i);
                asp.SetIcon(i);
                asp.SetName(Singleton<DataManager>.Instance.dDataLanguage[nameNum[i]][DataManager.Language]);
                // Power counts half hours: 3 shows x1.5h, while 200 coins show x200.
                asp.SetNumber(saleac[i] == "power" ? ActNum * 0.5f + "h" : ActNum + "");
            }
        }
    }
}
