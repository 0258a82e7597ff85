using UnityEngine;

/// <summary>
/// 金币商店：列出 dDataBuyGold 的金币包（BuyGoldeUI_Lgold.InitGoldUI），每行的购买走 PayManager
/// </summary>
public class BuyGoldUI : GoldShopUI
{
    public static BuyGoldUI action;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyGoldUI;
    }

    public override void OnStart()
    {
        action = this;
        base.OnStart();
    }

    /// <summary>
    /// 买完金币关闭（游戏中买金币后由 LevelSceneUI.CreateGoldIcon 调用）
    /// </summary>
    public void Pay_ColseUI()
    {
        CloseUI(false);
    }
}
