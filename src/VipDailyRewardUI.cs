/*
 * Base for daily VIP reward popups. The reward button grants every RewardID item through
 * PayManager, shows them, refreshes the map if one is open and closes after 2.5 seconds. A flag
 * saved under GetRewardKey() plus today's yyyyMMdd date allows this once a day; a later press that
 * day only closes. The close button closes after the button animation time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// VIP 每日奖励界面的基类：领取当天的奖励，一天一次（子类给出记录领取的键 GetRewardKey + 日期）。
/// 子类的 action 在 OnStart 里赋值后再调 base.OnStart。
/// </summary>
public abstract class VipDailyRewardUI : BaseUI
{
    public GameObject CloseBtn;
    public GameObject RewardBtn;

    // 每天的奖励：奖励编号（1 勺子 3 刷子 4 滴管）和数量
    private int[] RewardID = { 1, 3, 4 };
    private int[] RewardNum = { 1, 1, 1 };

    public override void OnStart()
    {
        BaseUIAnimation.action.CreateButton(RewardBtn.gameObject, true);
    }

    /// <summary>
    /// 记录今天已领取的 DB 键的前缀，后面接日期
    /// </summary>
    protected abstract string GetRewardKey();

    /// <summary>
    /// 领取今天的奖励，一天一次（GetRewardKey() + 日期）
    /// </summary>
    public void ClickReward()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(RewardBtn.gameObject);
        string nowTime = Util.GetNowTime_Day();
        // Any nonzero flag means today's reward was already taken.
        if (Singleton<DataManager>.Instance.GetDBKey(GetRewardKey() + nowTime, 0) != 0)
        {
            CloseUI(false);
            return;
        }
        // The flag is saved before the items are given, so a second tap during the 2.5 second wait
        // finds it set and just closes.
        Singleton<DataManager>.Instance.SaveDBKey(GetRewardKey() + nowTime, 1);
        List<int> Ltype = new List<int>();
        List<int> LNum = new List<int>();
        // RewardID and RewardNum are read at the same index, so both arrays must keep the same
        // length and order.
        for (int i = 0; i < RewardID.Length; i++)
        {
            PayManager.pay.buyForIDSendRewardNoShow(RewardID[i], RewardNum[i]);
            Ltype.Add(RewardID[i]);
            LNum.Add(RewardNum[i]);
        }
        SoundController.Sound.playNow("reward");
        BaseUIAnimation.action.ShowProp(Ltype, LNum, gameObject);
        // Skipped when LevelSceneUI.action is null or a destroyed Unity object.
        if (LevelSceneUI.action)
        {
            LevelSceneUI.action.RefreshUI();
        }
        StartCoroutine(IECloseUI());
    }

    IEnumerator IECloseUI()
    {
        // 奖励显示完再关
        yield return new WaitForSeconds(2.5f);
        CloseUI(false);
    }

    public void CloseVipUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseVipUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseVipUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }
}
