/*
 * Runs a seven-day sign-in panel whose cells btn1 to btn7 already exist under SignObl and are
 * filled from the dDataSign table. It uses the same storage keys and streak rules as the
 * runtime-built variant: the count resets when neither today nor the previous day was claimed.
 * ClickSign accepts only day count+1 while today is unclaimed, shows that cell's tick with a punch
 * animation and saves the flag and count. RewardID then grants rewards at once through
 * LevelMapUI.action.SendReward. The Animator trigger "add" marks the next day to claim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class SignUI : BaseUI
{
    public static SignUI action;

    public GameObject Close_Btn;
    public GameObject ContinueBtn;

    /// <summary>
    /// Parent of the prebuilt cells, each found by name. Cells 1–6 use num and Image, cell 7 uses
    /// num1, Image1, num2 and Image2, and every cell has an ok tick child.
    /// </summary>
    public GameObject SignObl;

    private int iNowQiandao;
    private int iNowQiandaoCount;

    private string nowTime = string.Empty;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SignUI;
    }

    public override void OnStart()
    {
        action = this;
        nowTime = Util.GetNowTime_Day();
        // Marks the panel as shown today. InitData then InitDay must run in this order, since
        // InitDay uses the flag and count.
        Singleton<DataManager>.Instance.SaveDBKey("DB_Sgin_" + nowTime, 1);
        InitData();
        InitDay();
    }

    public IEnumerator autoSig()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 1; i <= 7; i++)
        {
            ClickSign(i);
        }
    }
    private void InitDay()
    {
        // Today is claimed and the stored count is 0, so day 7 was claimed today; it is ticked here
        // because its cell is skipped by the loop's tick branch.
        if (Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoCount", 0) == 0 && iNowQiandao != 0)
        {
            SignObl.transform.FindChild("btn7").FindChild("ok").gameObject.SetActive(true);
        }
        for (int i = 1; i <= 7; i++)
        {
            GameObject _SignObl = SignObl.transform.FindChild("btn" + i).gameObject;
            // Day 7's row holds '|'-joined lists, and its cell displays only the first two parts.
            // Icons load from Img/ShowIcon/boosters_icon_<id>, with 284 and 200 passed to
            // GetResourcesSprite.
            if (i == 7)
            {
                string inumber1 = Singleton<DataManager>.Instance.dDataSign[i.ToString()]["inumber1"];
                string icon = Singleton<DataManager>.Instance.dDataSign[i.ToString()]["icon"];
                _SignObl.transform.FindChild("num1").gameObject.GetComponent<Text>().text = "x"+inumber1.Split('|')[0];
                _SignObl.transform.FindChild("Image1").gameObject.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + icon.Split('|')[0],284,200);
                _SignObl.transform.FindChild("num2").gameObject.GetComponent<Text>().text = "x" + inumber1.Split('|')[1];
                _SignObl.transform.FindChild("Image2").gameObject.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + icon.Split('|')[1],284,200);
            }
            else
            {
                // Ticks only days 1–6 up to the count; day 7's tick is handled by the check at the
                // top of this method.
                if (i <= iNowQiandaoCount)
                {
                    SignObl.transform.FindChild("btn" + i).FindChild("ok").gameObject.SetActive(true);
                }
                _SignObl.transform.FindChild("num").gameObject.GetComponent<Text>().text = "x" + Singleton<DataManager>.Instance.dDataSign[i.ToString()]["inumber1"];
                _SignObl.transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + Singleton<DataManager>.Instance.dDataSign[i.ToString()]["icon"], 284, 200);
            }
        }
        Debug.Log("iNowQiandaoCount=" + iNowQiandaoCount);
        // Triggers "add" on the next cell to claim. Example: count 2 triggers btn3, and a count of
        // 6 or more triggers btn7.
        if (iNowQiandaoCount >= 6)
        {
            Animator animator = SignObl.transform.FindChild("btn7").gameObject.GetComponent<Animator>();
            animator.SetTrigger("add");
        }
        else
        {
            Animator animator = SignObl.transform.FindChild("btn" + (iNowQiandaoCount + 1)).gameObject.GetComponent<Animator>();
            animator.SetTrigger("add");
        }
    }
    private void InitData()
    {
        iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime, 0);
        if (iNowQiandao == 0)
        {
            int MsiNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + Util.GetLast_Day(), 0);
            if (MsiNowQiandao == 0)
            {
                Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", 0);
            }
        }
        iNowQiandaoCount = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoCount", 0);
        // After a day 7 claim the stored count reads 0. Setting 6 ticks days 1–6 and keeps the
        // highlight on btn7, while the check at the top of InitDay ticks btn7 itself.
        if (iNowQiandaoCount == 0 && iNowQiandao == 1)
        {
            iNowQiandaoCount = 6;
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
        // Same single-claim pass as in the other sign panel: only i equal to count+1 claims, and
        // later calls stop on today's flag.
        for (int i = 1; i <= 7; i++)
        {
            ClickSign(i);
        }
        yield return new WaitForSeconds(3f);
        // Set only on this continue path, not by ClickClose.
        Singleton<DataManager>.Instance.bOpenSign = true;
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


    public void ClickSign(int iDay)
    {
        int _iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime, 0);
        if (_iNowQiandao == 1) return;

        // Only day count+1 can be claimed, and today's flag is saved before the visuals and the
        // reward.
        if (iNowQiandaoCount + 1 == iDay)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoBooL" + nowTime, 1);
        }
        else return;
        GameObject _SignObl = SignObl.transform.FindChild("btn" + iDay).FindChild("ok").gameObject;
        GameObject _textObl = SignObl.transform.FindChild("btn" + iDay).FindChild("ok/Image (1)").gameObject;
        // Resets the scale to 1 before DOPunchScale runs: 0.2 on x and y, 1 s, vibrato 5,
        // elasticity 0.7. The punch therefore starts from normal size.
        _textObl.transform.localScale = new Vector3(1, 1, 1);
        _SignObl.SetActive(true);
        _textObl.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 1f), 1, 5, 0.7f);
        // Day 7 saves 7 and then 0, so the next streak starts at day 1.
        Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", iNowQiandaoCount + 1);
        if (iDay == 7)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_GGQianDaoCount", 0);
        }
        // Rewards are granted immediately, without the 0.5 s delay the other sign panel uses.
        RewardID(iDay);
    }

    void RewardID(int iDay)
    {
        List<int> id = new List<int>();
        List<int> number = new List<int>();
        // Day 7 reads the first three '|' parts of icon and inumber1, so its row needs at least
        // three of each. Other days hold a single int in each field. Every pair goes to
        // LevelMapUI.action.SendReward, which must exist.
        if (iDay == 7)
        {
            string inumber1 = Singleton<DataManager>.Instance.dDataSign[iDay.ToString()]["inumber1"];
            string icon = Singleton<DataManager>.Instance.dDataSign[iDay.ToString()]["icon"];
            id.Add(int.Parse(icon.Split('|')[0]));
            number.Add(int.Parse(inumber1.Split('|')[0]));
            id.Add(int.Parse(icon.Split('|')[1]));
            number.Add(int.Parse(inumber1.Split('|')[1]));
            id.Add(int.Parse(icon.Split('|')[2]));
            number.Add(int.Parse(inumber1.Split('|')[2]));
            LevelMapUI.action.SendReward(int.Parse(icon.Split('|')[0]), int.Parse(inumber1.Split('|')[0]));
            LevelMapUI.action.SendReward(int.Parse(icon.Split('|')[1]), int.Parse(inumber1.Split('|')[1]));
            LevelMapUI.action.SendReward(int.Parse(icon.Split('|')[2]), int.Parse(inumber1.Split('|')[2]));
        }
        else
        {
            int _id = int.Parse(Singleton<DataManager>.Instance.dDataSign[iDay.ToString()]["icon"]);
            int _number = int.Parse(Singleton<DataManager>.Instance.dDataSign[iDay.ToString()]["inumber1"]);
            id.Add(_id);
            number.Add(_number);
            LevelMapUI.action.SendReward(_id, _number);
        }
        BaseUIAnimation.action.ShowProp(id, number, action.gameObject);
    }

}
