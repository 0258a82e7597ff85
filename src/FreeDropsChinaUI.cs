/*
 * Offers one free booster during two daily local-time windows, 12:00–12:30 and 20:00–20:30, each
 * exclusive at both ends. OnStart picks the reward for the current window into RewardID and shows
 * its icon, or closes at once outside the windows. GoURL checks the clock again and grants
 * RewardID once per window for each value of Util.getInterNetTime(). It then refreshes the level
 * screen's button and closes, so it depends on OnStart having set RewardID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class FreeDropsChinaUI : BaseUI
{
    public static FreeDropsChinaUI action;
    public GameObject EnterBtn;

    public Image OpenSkillImg;
    public Text TextCount;

    public Text FreeDropsUITitle;
    public Text FreeDropsUIBtn;
    /// <summary>
    /// OnStart overwrites this in either window; the default 1 only stays when the panel closes
    /// straight away.
    /// </summary>
    int RewardID = 1;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.FreeDropsChinaUI;
    }
    public void CloseRateUsUI(bool bDouble = false)
    {
        CloseUI(false);
    }
    public void _CloseRateUsUI()
    {
        CloseUI(false);
    }

    void Update()
    {

    }
    public override void OnStart()
    {
        action = this;
        BaseUIAnimation.action.CreateButton(EnterBtn.gameObject, true);
        string startTime1 = "12:00";
        string endTime1 = "12:30";
        string startTime2 = "20:00";
        string endTime2 = "20:30";
        TimeSpan dt1 = DateTime.Parse(startTime1).TimeOfDay;
        TimeSpan dt2 = DateTime.Parse(endTime1).TimeOfDay;
        TimeSpan dt3 = DateTime.Parse(startTime2).TimeOfDay;
        TimeSpan dt4 = DateTime.Parse(endTime2).TimeOfDay;

        DateTime dd = DateTime.Now;
        TimeSpan dt = dd.TimeOfDay;
        // The comparisons are strict, so at exactly 12:00:00 or 12:30:00 neither branch matches
        // and the panel closes.
        if (dt > dt1 && dt < dt2)
        {
            RewardID = 13;
            TextCount.text = "x2";
            OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + RewardID, 284, 200);
        }
        else if (dt > dt3 && dt < dt4)
        {

            // Random.Range with ints excludes the upper bound, so ss is 1..99: 41..99 (59 values)
            // gives 11, 21..40 gives 10 and 1..20 gives 9.
            int ss = UnityEngine.Random.Range(1, 100);
            if (ss > 40)
                RewardID = 11;
            else if (ss > 20)
                RewardID = 10;
            else
                RewardID = 9;
            OpenSkillImg.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + RewardID, 284, 200);

        }
        else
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
    public void GoURL()
    {
        SoundController.Sound.playNow("button");

        string startTime1 = "12:00";
        string endTime1 = "12:30";
        string startTime2 = "20:00";
        string endTime2 = "20:30";
        TimeSpan dt1 = DateTime.Parse(startTime1).TimeOfDay;
        TimeSpan dt2 = DateTime.Parse(endTime1).TimeOfDay;
        TimeSpan dt3 = DateTime.Parse(startTime2).TimeOfDay;
        TimeSpan dt4 = DateTime.Parse(endTime2).TimeOfDay;

        DateTime dd = DateTime.Now;
        TimeSpan dt = dd.TimeOfDay;
        // Appended to both claim keys, so the once-only flag starts over whenever this string
        // changes.
        string sss = Util.getInterNetTime();



        // Checked again at click time: if the window ended while the panel was open, nothing is
        // granted but the panel still closes.
        if (dt > dt1 && dt < dt2)
        {
            // An unset key reads as 0. For example, at 12:15 the first click stores 1 and grants
            // two of RewardID 13, while a later click with the same string reads 1 and grants
            // nothing.
            int iii = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIAM" + sss, 0);
            if (iii == 0)
            {
                Singleton<DataManager>.Instance.SaveDBKey("FreeDropsChinaUIAM" + sss, 1);
                PayManager.pay.buyForIDSendRewardNoShow(RewardID, 2);
                List<int> sss3 = new List<int>();
                List<int> sss4 = new List<int>();
                sss3.Add(RewardID);
                sss4.Add(2);
                BaseUIAnimation.action.ShowProp(sss3, sss4, null);
            }
        }
        if (dt > dt3 && dt < dt4)
        {
            int iii = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIPM" + sss, 0);
            if (iii == 0)
            {
                Singleton<DataManager>.Instance.SaveDBKey("FreeDropsChinaUIPM" + sss, 1);
                // The evening window grants a count of 1, against 2 at midday.
                PayManager.pay.buyForIDSendRewardNoShow(RewardID, 1);
                List<int> sss3 = new List<int>();
                List<int> sss4 = new List<int>();
                sss3.Add(RewardID);
                sss4.Add(1);
                BaseUIAnimation.action.ShowProp(sss3, sss4, null);
            }
        }
        if (LevelSceneUI.action != null)
            LevelSceneUI.action.ResBtnChina();
        CloseUI(false);
    }

}
