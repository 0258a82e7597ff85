/*
 * Runs the pre-level panel for the level in LevelManager.iLevelIndex. OnStart resets the per-visit
 * skill and video flags, shows the stars already earned, fills the localized goal and level texts,
 * sets the ad reward button by platform, and sets up three skill buttons. The Play and Close
 * buttons are ignored while DataManager.bClick is false. Otherwise each plays a click animation,
 * then runs a coroutine after DataManager.btnAnimationTime. The play coroutine compares power with
 * iCutLove and the infinite-lives value. It then sends the player to a video offer, a sale, a
 * lives shop or the level itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
/// <summary>
/// 关卡选择界面UI
/// </summary>
public class PlayUI : BaseUI
{

    /// <summary>
    /// Set in OnStart to the most recently started panel. ResultVideo passes action.gameObject to
    /// ShowProp, so it needs a started instance.
    /// </summary>
    public static PlayUI action;
    /// <summary>
    /// Needs at least three images, because OnStart indexes star[1] and star[2] directly whenever
    /// the saved count is 1 or 2.
    /// </summary>
    public Image[] star;
    public Text TextRemark, Common_Start, Level_Interface_LevelS;
    public GameObject AdRewardBtn, Close_Btn, Play_Btn, SkillFather, FacebookRank,AdRewardBtn2;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.PlayUI;
    }

    /// <summary>
    /// Clears bBuyPlaySkill, then maps skill ids 9, 10 and 11 to the children SkillPlayBtn1 to
    /// SkillPlayBtn3 (name suffix is i - 8). All three children must exist under SkillFather, or
    /// the .gameObject access throws.
    /// </summary>
    void InitSkill()
    {
        Singleton<DataManager>.Instance.bBuyPlaySkill = false;
        for (int i = 9; i <= 11; i++)
        {
            GameObject skill = SkillFather.transform.FindChild("SkillPlayBtn" + (i - 8)).gameObject;
            SkillPlayBtn skillbtn = skill.GetComponent<SkillPlayBtn>();
            skillbtn.InitSkill(i);
        }
    }

    public override void OnStart()
    {
        try
        {
            action = this;
            // Reset on every open so that skill selections from an earlier visit cannot change the
            // sale key that bDayPlayGame picks.
            Singleton<DataManager>.Instance.b_openGoolgeVideo = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill1 = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill2 = false;
            Singleton<DataManager>.Instance.bSelectPlaySkill3 = false;

            // Lifts the index to at least 1 before it is used in the star key and in the level
            // table lookups below.
            if (Singleton<LevelManager>.Instance.iLevelIndex <= 0)
            {
                Singleton<LevelManager>.Instance.iLevelIndex = 1;
            }

            Singleton<DataManager>.Instance.bHaoPin = false;
            InitLanguageFont();
            // Stars saved for this level, default 0. Example: level 5 saved with 1 star returns 1
            // from "DB_LevelStar_5", so star[1] and star[2] are hidden and only star[0] stays lit.
            // A value of 3 or more hides nothing.
            int iStar = Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_" + Singleton<LevelManager>.Instance.iLevelIndex, 0);
            if (iStar == 0)
            {
                for (int i = 0; i < star.Length; i++)
                {
                    star[i].enabled = false;
                }
            }
            else if (iStar == 1)
            {
                star[1].enabled = false;
                star[2].enabled = false;
            }
            else if (iStar == 2)
            {
                star[2].enabled = false;
            }
            BaseUIAnimation.action.CreateButton(Play_Btn.gameObject, true);

        }
        catch (Exception err)
        {
            Debug.Log(" OnStart Play  err " + err);
        }

        // Sits outside the try block, so the ad button and skills are still set up when the text
        // or star setup throws. On iOS the button is offered; on other platforms it starts hidden.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            adAwardShow(true);
        }
        else
        {
            adAwardShow(false);
        }
        InitSkill();



    }

    /// <summary>
    /// Levels below 20 always hide the ad reward button; from level 20 on isshow shows or hides it.
    /// </summary>
    public void adAwardShow(bool isshow)
    {
        // Example: on iOS, level 25 shows the button, while level 12 hides it whatever isshow
        // says.
        if (Singleton<LevelManager>.Instance.iLevelIndex < 20)
        {
            AdRewardBtn.SetActive(false);
            return;
        }
        AdRewardBtn.SetActive(isshow);
    }

    /// <summary>
    /// On Android with b_isGoolge set, this asks the current activity to run showVideo with "1" and
    /// grants nothing here. On iOS it grants the reward at once through ResultVideo. On other
    /// platforms it does nothing.
    /// </summary>
    public void RewardBtnClick()
    {
        if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showVideo", "1");
        }


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ResultVideo();
        }
    }

    /// <summary>
    /// Sets badrewardadd3 and shows a prop popup built from two parallel lists: item 30 with count
    /// 1. It then hides the button so the reward cannot be claimed again from this panel.
    /// </summary>
    public void ResultVideo()
    {



        Singleton<DataManager>.Instance.badrewardadd3 = true;
        List<int> lt3 = new List<int>();
        List<int> lt4 = new List<int>();
        lt3.Add(30);
        lt4.Add(1);
        SoundController.Sound.playNow("reward");
        BaseUIAnimation.action.ShowProp(lt3, lt4, action.gameObject);
        adAwardShow(false);
    }

    /// <summary>
    /// Reads the level's row from dDataLevelSelect, using the level index as a string key. Its
    /// "type" picks the Level_Type_ text. Types 0 to 4, 7 and 8 put the row's iNumber in place of
    /// %s; for example, iNumber 40 turns "%s" into "40". int.Parse throws on a non-numeric cell,
    /// and OnStart's catch logs that.
    /// </summary>
    public void InitLanguageFont()
    {

        Singleton<DataManager>.Instance.SetLanguageFont(Common_Start, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[2], 0f, "Common_Start");
        Singleton<DataManager>.Instance.SetLanguageFont(Level_Interface_LevelS, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[2], 0.2f, "Level_Interface_Level");
        int iType = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect["" + Singleton<LevelManager>.Instance.iLevelIndex]["type"].ToString());
        Singleton<DataManager>.Instance.SetLanguageFont(TextRemark, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "Level_Type_" + iType);
        string str = Singleton<DataManager>.Instance.dDataLanguage["Level_Type_" + iType][DataManager.Language];
        if (iType <= 4 || iType == 7)
        {
            int number = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect["" + Singleton<LevelManager>.Instance.iLevelIndex]["iNumber"].ToString());
            str = str.Replace("%s", "" + number);
        }
        if (iType == 8)
        {
            int number = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect["" + Singleton<LevelManager>.Instance.iLevelIndex]["iNumber"].ToString());
            str = str.Replace("%s", "" + number);
        }
        // The BR marker becomes a line break for every type, not only those with a number.
        str = str.Replace("BR", "\n");
        TextRemark.text = str;
        string strLevel = Singleton<DataManager>.Instance.dDataLanguage["Level_Interface_Level"][DataManager.Language];
        // The level header's %s becomes the level index, e.g. "%s" gives "12" on level 12.
        strLevel = strLevel.Replace("%s", "" + Singleton<LevelManager>.Instance.iLevelIndex);
        Level_Interface_LevelS.text = strLevel;

    }








    protected override void OnAwake()
    {
        base.OnAwake();
    }


    void Update()
    {



    }






    protected override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// 退出UI界面
    /// </summary>
    public void Play_CloseUI()
    {
        if (DataManager.bClick == false)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        // The delay lets the button animation play before the panel closes.
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }


    /// <summary>
    /// Waits time seconds, then closes this panel.
    /// </summary>
    IEnumerator Call_CloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI();
    }

    /// <summary>
    /// Runs after the Play click animation. The unnumbered check that follows tests for too little
    /// power (power below iCutLove) together with no infinite lives (getLoveInfinite() at most 0).
    /// </summary>
    IEnumerator Call_PlayGame(float time)
    {
        yield return new WaitForSeconds(time);
        //判断体力
        if (Singleton<UserManager>.Instance.getPower() < Singleton<UserManager>.Instance.iCutLove && Singleton<UserManager>.Instance.getLoveInfinite() <= 0)
        {
            // Video offer: only when b_isGoolge is set, more than 26 levels are passed, no pay log
            // is saved, a video is available, and the counter keyed by today's internet time is at
            // most 2.
            if (Singleton<DataManager>.Instance.b_isGoolge && Singleton<UserManager>.Instance.iNowPassLevelID>26 && ( Singleton<DataManager>.Instance.GetDBKey("db_PayLog",0)==0) && PayManager.pay.bhasVideo && Singleton<DataManager>.Instance.GetDBKey("GGVideoCallBack"+Util.getInterNetTime(),0)<=2)
            {
                CloseUI();
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.GoogleVideoUI);
            }
            else
            {
                    // Sale limited per day: the "DB_OPenSaleKey4" counter for today is raised
                    // before opening, so it opens on counts 0 and 1. The third attempt that day
                    // goes to BuyLivesUI. iSaleKey 4 tells SaleChinaUI which pack to show.
                    if (InitGame.isChina && Singleton<DataManager>.Instance.GetDBKey("DB_OPenSaleKey4" + Util.GetNowTime_Day(), 0) < 2)
                    {
                        string stime = Util.GetNowTime_Day();
                        int iCount = Singleton<DataManager>.Instance.GetDBKey("DB_OPenSaleKey4" + stime, 0);
                        Singleton<DataManager>.Instance.SaveDBKey("DB_OPenSaleKey4" + stime, iCount + 1);
                        CloseUI();
                        Singleton<DataManager>.Instance.iSaleKey = 4;
                        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
                    }
                    else
                    {
                        Debug.Log("Call_PlayGame ======  3");
                        Singleton<UIManager>.Instance.OpenUI(new EnumUIType[] { EnumUIType.BuyLivesUI, default(EnumUIType) });
                        CloseUI();
                    }
            }

        }
        else
        {
            // When bDayPlayGame returns true it has only set OpenSaleChina and iSaleKey. This
            // coroutine then closes the panel and stops without starting the level.
            if (bDayPlayGame())
            {
                CloseUI();
                yield break;
            }
            if (DataManager.isLocalDataLeve)
            {
                // Clears the network-load flag before LoadLevelData, so the new load is not seen
                // as already finished.
                LevelManager.isNetLoadOver = false;
                Singleton<LevelManager>.Instance.LoadLevelData();
            }
            CloseUI();
            // The level starts only with power strictly above iCutLove, infinite lives of at least
            // 0, and at most 26 levels passed. Example: power equal to iCutLove passes the first
            // check but fails this one, so it opens LoveSaleUI and sets isLook.
            if (Singleton<UserManager>.Instance.getPower() > Singleton<UserManager>.Instance.iCutLove && Singleton<UserManager>.Instance.getLoveInfinite() >= 0 && Singleton<UserManager>.Instance.iNowPassLevelID <= 26)
            {
                BaseUIAnimation.action.ClosePlayUI(gameObject);
            }
            else
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI);
                DataManager.isLook = true;
            }

        }
    }

    /// <summary>
    /// Returns true at most once per day, and only when InitGame.isChina is set and at least 20
    /// levels are passed. Once past those two checks it clears OpenSaleChina, so a false result
    /// from there on leaves the flag false.
    /// </summary>
    public bool bDayPlayGame()
    {
        if (InitGame.isChina == false)
        {
            return false;
        }

        if (Singleton<UserManager>.Instance.iNowPassLevelID < 20)
        {
            return false;
        }
        Singleton<DataManager>.Instance.OpenSaleChina = false;
        string stime = Util.GetNowTime_Day();
        int iKey = Singleton<DataManager>.Instance.GetDBKey("bDayPlayGame" + stime, 0);
        if (iKey == 0)
        {
            // Sale key 8 when any of the three skills is selected for this play, otherwise 6.
            if (Singleton<DataManager>.Instance.bSelectPlaySkill1 || Singleton<DataManager>.Instance.bSelectPlaySkill2 || Singleton<DataManager>.Instance.bSelectPlaySkill3)
            {
                Singleton<DataManager>.Instance.iSaleKey = 8;
            }
            else
            {
                Singleton<DataManager>.Instance.iSaleKey = 6;
            }
            // Saved before returning, so a later attempt on the same day finds 1 and returns
            // false.
            Singleton<DataManager>.Instance.SaveDBKey("bDayPlayGame" + stime, 1);
            Singleton<DataManager>.Instance.OpenSaleChina = true;
            return true;

        }
        return false;
    }



    public void PlayGame()
    {
        if (DataManager.bClick == false)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Play_Btn.gameObject);
        // Same click gate and delay as Play_CloseUI, but runs the power and sale routing in
        // Call_PlayGame.
        StartCoroutine(Call_PlayGame(DataManager.btnAnimationTime));
    }
}
