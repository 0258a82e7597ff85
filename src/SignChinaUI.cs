/*
 * Runs a seven-day sign-in panel that builds its day cells at runtime and grants each day's
 * rewards from the dDataSignchina table. OnStart records that the panel was shown today. InitData
 * then loads today's claim flag and the streak count, resetting the count when neither today nor
 * the previous day was claimed, and InitDay builds seven cells from the SignObl template with
 * their states. ClickSign accepts only day count+1 and only if today is unclaimed; it saves
 * today's flag and the new count, which returns to 0 after day 7. RewardID then grants every
 * '|'-separated reward through SendReward, each grant plays a sound and schedules a close, and
 * ShowProp displays the rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
//签到（章节地图)节点
public class SignChinaUI: BaseUI
{
    /// <summary>
    /// Assigned in OnStart; RewardID passes action.gameObject to ShowProp.
    /// </summary>
    public static SignChinaUI action;

    public GameObject Close_Btn;
    public GameObject ContinueBtn;

    // 签到物体（总）
    public GameObject SignOblF;
    // 签到物体（值）
    public GameObject SignObl;

    // 特效
    public GameObject Par7day;
    public GameObject fx_7daylight;
    // 签到物体
    private GameObject[] _SignObl;
    // 签到次数
    private int iNowQiandao;
    /// <summary>
    /// Days claimed in the current streak, read once in InitData. ClickSign saves count+1 to
    /// storage but leaves this field unchanged.
    /// </summary>
    private int iNowQiandaoCount;

    /// <summary>
    /// Today's day string, appended to the per-day storage keys. It must be set before InitData and
    /// ClickSign read those keys.
    /// </summary>
    private string nowTime = string.Empty;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SignChinaUI;
    }
    /// <summary>
    /// 界面打开显示调用
    /// </summary>
    public override void OnStart()
    {
        action = this;
        nowTime = Util.GetNowTime_Day();
        // Records that the panel was shown today under DB_Sgin_<day>; this is separate from the
        // claim flag DB_GGQianDaoBooL<day>.
        Singleton<DataManager>.Instance.SaveDBKey("DB_Sgin_" + nowTime, 1);
        // InitData must run before InitDay, because InitDay reads the flag and the count it loads.
        InitData();
        InitDay();

        #region 解决在godMode下，签到界面地图会跑步到最上层问题
        Canvas canvasSign = gameObject.transform.transform.GetComponent<Canvas>();
        canvasSign.renderMode = RenderMode.ScreenSpaceCamera;
        // Needs LevelMapUI.action and its MapUISceneCamera to exist when this panel opens.
        canvasSign.worldCamera = LevelMapUI.action.MapUISceneCamera.GetComponent<Camera>();
        #endregion
    }
    public IEnumerator autoSig()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 1; i <= 7; i++)
        {
            ClickSign(i);
        }
    }
    /// <summary>
    /// 实例化签到物体（根据签到次数）
    /// </summary>
    private void InitDay()
    {
        // Size 8 so that slot i holds day i; slot 0 stays empty.
        _SignObl = new GameObject[7+1];

        for (int i = 1; i <= 7; i++)
        {
            _SignObl[i] = Instantiate(SignObl);
            _SignObl[i].transform.SetParent(SignOblF.transform, false);
            _SignObl[i].SetActive(true);

            #region 在 7 ）天初始化 7）特效
            // Only day 7's cell gets the two effect objects, centered on it, with the Par7day copy
            // scaled by 10.
            if (i == 7)
            {
                GameObject par7dayEffect = Instantiate(Par7day);
                par7dayEffect.transform.SetParent(_SignObl[i].transform, false);
                par7dayEffect.transform.localPosition = Vector3.zero;
                par7dayEffect.transform.localScale = new Vector3(10f, 10f, 10f);

                GameObject fx_7daylightEffect = Instantiate(fx_7daylight);
                fx_7daylightEffect.transform.SetParent(_SignObl[i].transform, false);
                fx_7daylightEffect.transform.localPosition = Vector3.zero;
            }
            #endregion

            ChinaSign chinaSign = _SignObl[i].GetComponent<ChinaSign>();

            chinaSign.SetDay(i);

            if (iNowQiandaoCount + 1 == 7 && iNowQiandao != 0 && i == 7)
            {
                chinaSign.SetState(false, false);
            }
            // Days up to the count show as claimed and later days as unclaimed. Example: count 3
            // with today claimed gives days 1–3 claimed and mingtian(false) on day 4. A count of 7
            // has no next cell, because count+1 is 8.
            if (i <= iNowQiandaoCount)
            {
                chinaSign.SetState(true, false);
            }
            else
            {
                chinaSign.SetState(false, false);
            }
            if (iNowQiandao != 0)
            {
                if (i == (iNowQiandaoCount + 1))
                {
                    chinaSign.mingtian(false);
                }
            }
        }
    }

    private void InitData()
    {
        iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime, 0);
        // Streak rule: when neither today nor Util.GetLast_Day has its claim flag, the stored
        // count is reset to 0, so a missed day restarts the streak at day 1.
        if (iNowQiandao == 0)
        {
            int MsiNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + Util.GetLast_Day(), 0);
            if (MsiNowQiandao == 0)
            {
                Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", 0);
            }
        }
        iNowQiandaoCount = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoCount", 0);
        // A count of 0 with today claimed means day 7 was claimed today, since claiming day 7
        // resets the count; setting it to 7 shows all seven days as done. Example: stored count 0
        // and today's flag 1 give iNowQiandaoCount 7.
        if (iNowQiandaoCount == 0 && iNowQiandao == 1)
        {
            iNowQiandaoCount = 7;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {

    }

    IEnumerator Call_UpdateUI(float time)
    {
        yield return new WaitForSeconds(time);
        // Only one ClickSign call does anything. The first i equal to count+1 claims and saves
        // today's flag, and every later call returns on that flag. Example: count 2 means i=3
        // claims and i=4..7 return.
        for (int i = 1; i <= 7; i++)
        {
            ClickSign(i);
        }
        // RewardID grants after 0.5 s on this panel, so the close waits for it.
        yield return new WaitForSeconds(3f);
        CloseUI(false);
    }
    IEnumerator Call_CloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        CloseUI(false);
    }
    public void ClickUpdate()
    {
        if (!DataManager.bClick)
            return;
        // The click animation plays first, and the work runs after DataManager.btnAnimationTime in
        // the coroutine. ClickUpdate and ClickClose are both ignored while DataManager.bClick is
        // false.
        BaseUIAnimation.action.ClickButton(ContinueBtn.gameObject);
        StartCoroutine(Call_UpdateUI(DataManager.btnAnimationTime));
    }

    public void ClickClose()
    {
        if (!DataManager.bClick)
            return;
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }
    public void AutoSign()
    {
        for (int i = 1; i <= 7; i++)
        {
            ClickSign(i);
        }
    }
    public void ClickSign(int iDay)
    {
        // Reads today's flag from storage rather than from the field, so a claim made earlier
        // while this panel is open blocks a second one.
        int _iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime, 0);
        if (_iNowQiandao == 1) return;

        // Only the next day of the streak can be claimed, so iDay must equal count+1.
        if (iNowQiandaoCount + 1 == iDay)
        {
            Debug.Log("Ok");
            Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoBooL" + nowTime, 1);
        }
        else return;

        ChinaSign chinaSign = _SignObl[iDay].GetComponent<ChinaSign>();
        chinaSign.SetState(true, true);

        // The following cell gets mingtian(true), except after day 7, which has no following cell.
        if (iDay + 1 <= 7)
        {
            chinaSign = _SignObl[iDay + 1].GetComponent<ChinaSign>();
            chinaSign.mingtian(true);
        }
        // Example: count 6 and iDay 7 save 7 and then 0, so the next streak starts at day 1.
        // Today's flag still reads as claimed, and InitData turns that 0 back into 7 for display.
        Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", iNowQiandaoCount + 1);
        if (iDay == 7)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", 0);
        }
        StartCoroutine(RewardID(iDay));
    }

    /// <summary>
    /// After 0.5 s, reads the day's row from dDataSignchina and splits icon and inumber1 on '|'
    /// into parallel lists. inumber1 needs at least as many parts as icon, and each part must parse
    /// as an int. Example: icon "1|6" with inumber1 "2|100" grants SendReward(1,2) and
    /// SendReward(6,100), then ShowProp shows both.
    /// </summary>
    IEnumerator RewardID(int iDay)
    {
        yield return new WaitForSeconds(0.5f);
        List<int> Ltype = new List<int>();
        List<int> LNum = new List<int>();
        string icon = Singleton<DataManager>.Instance.dDataSignchina[iDay.ToString()]["icon"];
        string inumber1 = Singleton<DataManager>.Instance.dDataSignchina[iDay.ToString()]["inumber1"];
        for (int i = 0; i < icon.Split('|').Length; i++)
        {
            Ltype.Add(int.Parse(icon.Split('|')[i]));
            LNum.Add(int.Parse(inumber1.Split('|')[i]));
            SendReward(int.Parse(icon.Split('|')[i]), int.Parse(inumber1.Split('|')[i]));
        }
        BaseUIAnimation.action.ShowProp(Ltype, LNum, action.gameObject);
    }


    public void SendReward(int iOverResultiRewardID, int iOverResultiRewardCount)
    {
        // Maps a reward id to a grant: ids 1–5 and 9–11 go to SendRewardSkill with a skill type, 6
        // to AddcnGb, 7 to addPower, 8 to AddLoveInfinite, 12 to AddLove1 and 13 to AddLove5. Any
        // other id grants nothing but still reaches the sound, the hide and the close below.
        if (iOverResultiRewardID == 1)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_spoon);
        }
        if (iOverResultiRewardID == 2)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_xipai);
        }
        if (iOverResultiRewardID == 3)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_brush);
        }
        if (iOverResultiRewardID == 4)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_dropper);
        }
        if (iOverResultiRewardID == 5)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.skill_cream);
        }
        if (iOverResultiRewardID == 9)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play1);
        }
        if (iOverResultiRewardID == 10)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play2);
        }
        if (iOverResultiRewardID == 11)
        {
            Singleton<UserManager>.Instance.SendRewardSkill(0, iOverResultiRewardCount, Put_SkillType.play3);
        }
        if (iOverResultiRewardID == 6)
        {
            Singleton<UserManager>.Instance.AddcnGb(iOverResultiRewardCount);
        }
        if (iOverResultiRewardID == 7)
        {
            Singleton<UserManager>.Instance.addPower(iOverResultiRewardCount, true);
            // Energy is the only grant that also refreshes the level scene, when there is one.
            if (LevelSceneUI.action)
            {
                LevelSceneUI.action.RefreshUI();
            }
        }
        if (iOverResultiRewardID == 8)
        {
            // The count is halved. Example: a count of 4 passes 2.0f.
            Singleton<UserManager>.Instance.AddLoveInfinite(0.5f * iOverResultiRewardCount);
        }
        if (iOverResultiRewardID == 13)
        {
            Singleton<UserManager>.Instance.AddLove5(iOverResultiRewardCount);
        }
        if (iOverResultiRewardID == 12)
        {
            Singleton<UserManager>.Instance.AddLove1(iOverResultiRewardCount);
        }

        // Runs once per reward, so a day with three rewards plays the sound, hides LevelSceneUI's
        // SignChina object and starts IECloseUI three times.
        SoundController.Sound.playNow("reward");

        //1 - 签到框
        if (LevelSceneUI.action)
        {
            LevelSceneUI.action.SignChina.SetActive(false);
        }
        StartCoroutine(IECloseUI());
    }

    IEnumerator IECloseUI()
    {
        // Closes 6 s after each grant, separately from the 3 s close in Call_UpdateUI.
        yield return new WaitForSeconds(6);
        CloseUI(false);
    }
}
