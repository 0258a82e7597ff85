/*
 * Opens and closes screens by EnumUIType and keeps a list of the open ones. OpenUI loads the
 * prefab named after the type, parents it under the object named Canvas, finds or adds the type's
 * BaseUI component and calls Load. CloseUI takes the earliest matching screen, calls Release and
 * destroys it. The array form of OpenUI opens only the first non-None type and stores the rest
 * under it in dNextUI, so closing that screen opens the next one in turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 界面管理：打开界面时从 Resources 加载它的预设（UIPrefab/界面名），放到当前 Canvas 下，挂上它的 BaseUI 类，
/// 调 OnStart 并播放进场动效；关闭时（BaseUIAnimation.End）销毁它。同类界面未关闭时不重复打开。
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// 界面预设在 Resources 下的目录
    /// </summary>
    public const string UIPrefabPath = "UIPrefab/";

    /// <summary>
    /// 已打开的界面（按打开顺序）
    /// </summary>
    private List<BaseUI> lOpenUI = new List<BaseUI>();

    /// <summary>
    /// 依次打开：某个界面关闭后接着打开的界面
    /// </summary>
    private Dictionary<EnumUIType, EnumUIType[]> dNextUI = new Dictionary<EnumUIType, EnumUIType[]>();

    /// <summary>
    /// 打开界面，None 不做任何事
    /// </summary>
    public void OpenUI(EnumUIType uiType, params object[] uiParams)
    {
        if (uiType == EnumUIType.None)
        {
            return;
        }
        // 场景切换后已销毁的界面从表里去掉
        lOpenUI.RemoveAll(ui => ui == null);
        for (int i = 0; i < lOpenUI.Count; i++)
        {
            // A screen of the same type that is still closing does not block a new one, so both
            // can exist briefly.
            if (lOpenUI[i].GetUIType() == uiType && !lOpenUI[i].bClosing)
            {
                return;
            }
        }

        GameObject prefab = Resources.Load<GameObject>(UIPrefabPath + uiType.ToString());
        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        GameObject canvas = GameObject.Find("Canvas");
        // Without an object named Canvas in the scene, the screen stays at the scene root.
        if (canvas != null)
        {
            obj.transform.SetParent(canvas.transform, false);
        }
        obj.name = uiType.ToString();
        obj.SetActive(true);

        Type type = GetUIClass(uiType);
        BaseUI baseUI = obj.GetComponent(type) as BaseUI;
        // When the prefab lacks the class, the component is added from the type that GetUIClass
        // returns.
        if (baseUI == null)
        {
            baseUI = obj.AddComponent(type) as BaseUI;
        }
        lOpenUI.Add(baseUI);
        Debug.Log("UI opened: " + uiType);
        baseUI.Load();
    }

    /// <summary>
    /// 依次打开：先打开第一个，它关闭后再打开下一个（None 跳过）
    /// </summary>
    public void OpenUI(EnumUIType[] uiTypes)
    {
        for (int i = 0; i < uiTypes.Length; i++)
        {
            if (uiTypes[i] == EnumUIType.None)
            {
                continue;
            }
            // With [A, None, B], A opens and dNextUI[A] becomes [None, B]. When A closes, None is
            // skipped and B opens with nothing queued after it.
            if (i + 1 < uiTypes.Length)
            {
                EnumUIType[] next = new EnumUIType[uiTypes.Length - i - 1];
                Array.Copy(uiTypes, i + 1, next, 0, next.Length);
                // A later queue for the same type overwrites an earlier one.
                dNextUI[uiTypes[i]] = next;
            }
            // If that type is already open, the inner OpenUI returns early, but the queue has
            // already been stored.
            OpenUI(uiTypes[i]);
            return;
        }
    }

    /// <summary>
    /// 关闭界面（最早打开的那个），销毁它，再打开排在它后面的界面
    /// </summary>
    public void CloseUI(EnumUIType uiType)
    {
        lOpenUI.RemoveAll(ui => ui == null);
        BaseUI baseUI = null;
        // The first match in list order is the earliest-opened screen of that type, closing or
        // not.
        for (int i = 0; i < lOpenUI.Count; i++)
        {
            if (lOpenUI[i].GetUIType() == uiType)
            {
                baseUI = lOpenUI[i];
                break;
            }
        }
        if (baseUI == null)
        {
            return;
        }
        // The screen leaves the list before Release and Destroy, so an OpenUI for the same type
        // right after is not blocked by it.
        lOpenUI.Remove(baseUI);
        baseUI.Release();
        UnityEngine.Object.Destroy(baseUI.gameObject);
        Debug.Log("UI closed: " + uiType);

        if (dNextUI.ContainsKey(uiType))
        {
            // The queue is removed before the chain continues, so closing the same type later does
            // not replay it.
            EnumUIType[] next = dNextUI[uiType];
            dNextUI.Remove(uiType);
            OpenUI(next);
        }
    }

    /// <summary>
    /// 界面类型对应的类
    /// </summary>
    private Type GetUIClass(EnumUIType uiType)
    {
        switch (uiType)
        {
            case EnumUIType.PlayUI: return typeof(PlayUI);
            case EnumUIType.BuyLivesUI: return typeof(BuyLivesUI);
            case EnumUIType.BuyLivesChinaUI: return typeof(BuyLivesChinaUI);
            case EnumUIType.BuyGoldUI: return typeof(BuyGoldUI);
            case EnumUIType.BuyChinaUI: return typeof(BuyChinaUI);
            case EnumUIType.BuyGoldSaleUI: return typeof(BuyGoldSaleUI);
            case EnumUIType.BuyGoldActivityUI: return typeof(BuyGoldActivityUI);
            case EnumUIType.BuySaleUI: return typeof(BuySaleUI);
            case EnumUIType.BuySkillUI: return typeof(BuySkillUI);
            case EnumUIType.BuyDaojuLbUI1: return typeof(BuyDaojuLbUI1);
            case EnumUIType.BuyDaojuLbUI2: return typeof(BuyDaojuLbUI2);
            case EnumUIType.SuperSaleUI: return typeof(SuperSaleUI);
            case EnumUIType.LoveSaleUI: return typeof(LoveSaleUI);
            case EnumUIType.SaleChinaUI: return typeof(SaleChinaUI);
            case EnumUIType.ReadBuy: return typeof(ReadBuy);
            case EnumUIType.LivesUI: return typeof(LivesUI);
            case EnumUIType.BeiBaoUI: return typeof(BeiBaoUI);
            case EnumUIType.GoogleVideoUI: return typeof(GoogleVideoUI);
            case EnumUIType.VipReward1UI: return typeof(VipReward1UI);
            case EnumUIType.VipReward2UI: return typeof(VipReward2UI);
            case EnumUIType.VipRewardChinaUI: return typeof(VipRewardChinaUI);
            case EnumUIType.SignUI: return typeof(SignUI);
            case EnumUIType.SignChinaUI: return typeof(SignChinaUI);
            case EnumUIType.FreeDropsUI: return typeof(FreeDropsUI);
            case EnumUIType.FreeDropsChinaUI: return typeof(FreeDropsChinaUI);
            case EnumUIType.FriendsUI: return typeof(FirendsUI);
            case EnumUIType.InviteUI: return typeof(InviteUI);
            case EnumUIType.FaceBookJoinUI: return typeof(FaceBookJoinUI);
            case EnumUIType.SettingUI: return typeof(SettingUI);
            case EnumUIType.ExitUI: return typeof(ExitUI);
            case EnumUIType.ChallengeUI: return typeof(ChallengeUI);
            case EnumUIType.LotteryUI: return typeof(LotteryUI);
            case EnumUIType.CdKeyUI: return typeof(CdKeyUI);
            case EnumUIType.CdKey2UI: return typeof(CdKey2UI);
            case EnumUIType.MessageUI: return typeof(MessageUI);
            case EnumUIType.GamePanelUI: return typeof(GamePanelUI);
            case EnumUIType.ReadyGoUI: return typeof(ReadyGoUI);
            case EnumUIType.TipWinUI: return typeof(TipWinUI);
            case EnumUIType.ReadyWinUI: return typeof(ReadyWinUI);
            case EnumUIType.WinUI: return typeof(WinUI);
            case EnumUIType.LoseUI: return typeof(LoseUI);
            case EnumUIType.LoseBuyStepUI: return typeof(LoseBuyStepUI);
            case EnumUIType.PauseUI: return typeof(PauseUI);
            case EnumUIType.UnlookUI: return typeof(UnlookUI);
        }
        // Types not listed above give null.
        return null;
    }
}
