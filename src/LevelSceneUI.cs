/*
 * Drives the level-map overlay: a top bar with gold, lives and a second currency, a collapsible
 * settings menu, and a set of offer, event and reward buttons whose visibility comes from
 * persisted keys read through Singleton<DataManager>. Start is the entry point: it hides the
 * optional buttons, picks a layout from InitGame.isChina and the scene type, then starts the
 * coroutines that keep buttons, countdowns and the lives display current. Most click handlers
 * check DataManager.bClick, play the button animation, and after DataManager.btnAnimationTime open
 * a panel through Singleton<UIManager>, often after setting DataManager.iSaleKey to pick its
 * content. The static action reference gives other code the live instance, and the static
 * bLevelOpenBtn and Opening flags hold the settings menu's state. Update handles the Android back
 * key and taps on top-bar colliders.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices; //调用iOS86
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using LitJson;

public class LevelSceneUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start to the instance being started. ShowViewUI and _CreateGoldIcon go through
    /// it rather than this, so they act on the latest started instance.
    /// </summary>
    public static LevelSceneUI action;

    public GameObject LevelSceneUIShowGBObj;
    public Component MapUISceneCamera;
    //主界面正上面的按钮ParentTop
    public GameObject SettingBtn;

    public GameObject SaleBtn;

    private Button btn;

    public Text GoldGameParent;
    public Text GoldChinaGBText;
    public GameObject PowerMoneyNumber;
    public GameObject ParentRight;
    public GameObject ParentRightLevelSceneUIShowGBObj;
    public GameObject ParentLeft;

    public GameObject GoldIcon;
    /// <summary>
    /// Replaced in Start with the settings button's world y position. The value set here is only a
    /// starting value.
    /// </summary>
    private float SettingBtnHight = 28;
    /// <summary>
    /// When false, Update ignores taps on the Right, Center and Left top-bar colliders. Other code
    /// switches it through SetLevelSceneUIOpenUI.
    /// </summary>
    private bool bOpenUI = true;

    public GameObject MaskBg;

    //展开的按钮
    public GameObject ExtendObj;
    public GameObject Setting_Btn_01;
    public GameObject Setting_Btn_02;
    public GameObject Setting_Btn_03;
    public GameObject Setting_Btn_04;
    public GameObject Setting_Btn_05;

    public TMPro.TextMeshProUGUI SaleText;
    public GameObject SaleImage;
    public Sprite LSaleImage;
    /// <summary>
    /// Day string used to build the "DB_GGQianDaoBooL" key read in Start. Start assigns it only
    /// after that read.
    /// </summary>
    private string nowTime = string.Empty;

    public GameObject CdKeyBtn;
    public GameObject TopPanel;

    public GameObject PayCreateGoldIcon;
    public GameObject PayCreateGoldIconChina;
    public GameObject LotterUIHongdian;
    public GameObject LotterUIBtn;

    public GameObject SignBtn;

    public GameObject FaceBookKeyBtn;
    public GameObject GoogleLibaoBtn;
    public GameObject GoogleVIPBtn;
    public GameObject ChinaLB1Btn;
    public GameObject ChinaLBeibaoBtn;
    public GameObject ChinaVIPBtn;
    public GameObject ChallengeBtn;
    public GameObject ChallengeBtn_;

    public GameObject SignChina;
    public GameObject DaojuLibaoChina;
    public GameObject H24Btn;
    public GameObject dingshijiangliBtn;
    public Text H24Text;

    public GameObject vipCion_____;

    public Text GoogleLibaoTime;

    /// <summary>
    /// Day string from Util.GetNowTime_Day(), set first thing in Start. Several persisted keys end
    /// with it, such as the pack start time, the lottery count and the daily sign flag, so each
    /// day's state is stored separately.
    /// </summary>
    string sTime = string.Empty;
    /// <summary>
    /// True while the settings menu is expanded. OpenBtn flips it, and Update collapses the menu
    /// when a tap hits no collider while it is true. Because it is static, its value outlives a
    /// single instance, which is why Start resets it.
    /// </summary>
    public static bool bLevelOpenBtn = false;

    public Sprite[] lPowerAndMoney;

    public GameObject addStar;
    public GameObject addGold;
    public GameObject addChinaGB;
    public GameObject SetBtn;
    public Sprite[] SetBtnSprite;

    /// <summary>
    /// Gold value the top bar currently shows. _IEUpdateGold counts up from here, so InitUserInfo
    /// syncs it with the real balance to keep the animation from starting at a stale number.
    /// </summary>
    private int iNowGold = 0;

    /// <summary>
    /// Set while _IEUpdateGold runs. IEUpdateGold uses it to refuse a second overlapping count-up.
    /// </summary>
    private bool isUpdate = false;
    //===Time===
    private int iRtime = 0;
    public Text Time0;
    public Text TimeFull;
    public GameObject LoveInfiniteTimeObj;//无限时间coin层
    public GameObject LoveTimeObj;
    public Text LoveText;

    public GameObject MapRewardTip1;
    public Image MapRewardTipImg;
    public Text MapRewardTipText;

    public Image ChinaGBIcon;
    public Sprite ChinaGBIcon1;



    public GameObject TopBtn1;
    public GameObject TopBtn2;
    public GameObject TopBtn3;


    public Image SetImg1;
    public Image SetImg2;

    public Sprite SetImgSp1;
    public Sprite SetImgSp2;
    public Text SetText1;
    public Text SetText2;

    public Text SetText3;
    public Text SetText4;
    private int iNowQiandao = 0;

    /// <summary>
    /// Guard checked by OpenBtn; a true value makes it return before toggling. OpenBtn sets it to
    /// true before animating the menu.
    /// </summary>
    public static bool Opening;

    private int itestCdKey;

    /// <summary>
    /// Bound to a native function linked into the iOS player binary ("__Internal"), so calling it
    /// on any other platform fails to resolve.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "IOSOpenCdKey")]
    private static extern void IOSOpenCdKey();

    /// <summary>
    /// Shows a tip whose icon and text are both picked by DataManager.iClickRewardBtnLVID, e.g. id
    /// 3 loads "Img/ShowIcon/boosters_icon_3" and text key "SkillOpenRemark3". Each call starts its
    /// own two-second hide, so a second call within two seconds is hidden when the first call's
    /// timer runs out.
    /// </summary>
    public void ShowMapRewardTip1()
    {
        MapRewardTip1.SetActive(true);
        MapRewardTipImg.sprite =
            Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" +
                                    Singleton<DataManager>.Instance.iClickRewardBtnLVID, 284, 200);
        Singleton<DataManager>.Instance.SetLanguageFont(MapRewardTipText,
            Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f,
            "SkillOpenRemark" + Singleton<DataManager>.Instance.iClickRewardBtnLVID, "Public");
        StartCoroutine(HideMapRewardTip1());
    }

    IEnumerator HideMapRewardTip1()
    {
        yield return new WaitForSeconds(2f);
        MapRewardTip1.SetActive(false);
    }

    public void SetLevelSceneUIOpenUI(bool bBool)
    {
        bOpenUI = bBool;
    }

    public void SwitchrenderMode(bool mode)
    {
    }

    /// <summary>
    /// Re-enables the Button components of the gold, lives and settings buttons, but only outside
    /// GameScene. It goes through the static action rather than this instance.
    /// </summary>
    public void ShowViewUI()
    {
        if (Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene)
        {
            action.addGold.gameObject.GetComponent<Button>().enabled = true;
            action.addStar.gameObject.GetComponent<Button>().enabled = true;
            action.SetBtn.gameObject.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Activity ids 1 to 5 count as running. Any other value, including 0 set by CloseActivity,
    /// hides the sale button. Ids up to 2 use BuySaleUI and ids 3 to 5 use BuyGoldSaleUI.
    /// </summary>
    public void loadActivity()
    {
        //排除无活动界面
        if (GameActivity.activity.iNowActivity != 1 &&
            GameActivity.activity.iNowActivity != 2 &&
            GameActivity.activity.iNowActivity != 3 &&
            GameActivity.activity.iNowActivity != 4 &&
            GameActivity.activity.iNowActivity != 5)
        {
            SaleBtn.SetActive(false);
        }
        else
        {
            if (Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene)
            {
                // The expiry watcher starts only outside GameScene. Inside the game scene Start
                // hides the sale button right after this call anyway.
                StartCoroutine(UpdateTime());
            }

            //大于0显示活动界面
            SaleBtn.SetActive(true);
            // Looks up the running activity's config row by its id as a string, e.g. activity 3
            // reads dDataActivity["3"]["pushcondition"]. The row must exist for every id from 1 to
            // 5.
            string sPushcondition =
                Singleton<DataManager>.Instance.dDataActivity[string.Empty + GameActivity.activity.iNowActivity][
                    "pushcondition"];
            BaseUIAnimation.action.CreateButton(SaleBtn.gameObject, true);
            if (sPushcondition.LastIndexOf("80") >= 0)
            {
                SaleImage.GetComponent<Image>().sprite = LSaleImage;
            }

            if (GameActivity.activity.iNowActivity <= 2)
            {
                // OpenActivity is static, so once it is cleared below, later instances of this
                // component no longer pop the sale panel up by themselves. The panel then opens
                // only through OpenSaleUI.
                if (OpenActivity)
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySaleUI);
                }
            }
            else
            {
                if (OpenActivity)
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldSaleUI);
                }
            }

            if (OpenActivity)
            {
                OpenActivity = false;
            }
        }
    }

    /// <summary>
    /// Static one-shot flag for loadActivity's automatic sale popup. It starts true and is cleared
    /// after the first popup.
    /// </summary>
    static bool OpenActivity = true;

    /// <summary>
    /// Zeroes the shared activity id so later checks, such as loadActivity and Call_OpenBuyGoldUI,
    /// treat no activity as running. UpdateTime calls it when the activity's end time passes.
    /// </summary>
    public void CloseActivity()
    {
        GameActivity.activity.iNowActivity = 0;
        SaleBtn.SetActive(false);
    }

    public void OpenCdKey()
    {
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.CdKeyUI);
    }

    public void OpenLotteryUI()
    {
        SoundController.Sound.playNow("button");
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.LotteryUI);
    }

    /// <summary>
    /// Typical gated click: when DataManager.bClick is false the tap is dropped, otherwise the
    /// press animation plays and the panel opens only after DataManager.btnAnimationTime, so the
    /// animation finishes first.
    /// </summary>
    public void ClickOpenSignChina()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(SignChina.gameObject);
        StartCoroutine(Call_ClickOpenSignChina(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickOpenSignChina(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        // Opens the sign panel only when Util.getInterNetTime() returns exactly the local date in
        // yyyyMMdd form. On any mismatch only the click sound plays.
        if (Util.getInterNetTime() == DateTime.Now.ToString("yyyyMMdd"))
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignChinaUI);
        }
    }

    public void ClickOpenDaojuLibaoChina()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(DaojuLibaoChina.gameObject);
        StartCoroutine(Call_ClickOpenDaojuLibaoChina(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickOpenDaojuLibaoChina(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        // Persisted click counter that cycles through 1 to 4. Trace: stored 0 gives 1, then 2, 3,
        // 4; the next click reaches 5 and wraps to 1. Values 1 and 2 select sale key 8, values 3
        // and 4 select key 6, so the two offers alternate in pairs.
        int iClick1 = Singleton<DataManager>.Instance.GetDBKey("ClickOpenDaojuLibaoChinaClick1", 0);
        iClick1++;
        if (iClick1 >= 5)
        {
            iClick1 = 1;
        }

        Singleton<DataManager>.Instance.SaveDBKey("ClickOpenDaojuLibaoChinaClick1", iClick1);
        if (iClick1 == 1 || iClick1 == 2)
        {
            Singleton<DataManager>.Instance.iSaleKey = 8;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
        }
        else
        {
            Singleton<DataManager>.Instance.iSaleKey = 6;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
        }
    }

    public void Open_FBFree()
    {
        SoundController.Sound.playNow("button");
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.FaceBookJoinUI);
    }

    public void OpenGoogleBuyVip()
    {
        SoundController.Sound.playNow("button");
    }

    /// <summary>
    /// Offers pack 1 until its purchase key is nonzero, then pack 2. Once both keys are nonzero, or
    /// the pack button is missing, the click does nothing.
    /// </summary>
    public void OpenGoogleLB()
    {
        if (GoogleLibaoBtn == null)
        {
        }
        else
        {
            int _iPayKeyLogCandyGoogleLB1 =
                Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyGoogleLB1", 0);
            int _iPayKeyLogCandyGoogleLB2 =
                Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyGoogleLB2", 0);
            if (_iPayKeyLogCandyGoogleLB1 == 0 || _iPayKeyLogCandyGoogleLB2 == 0)
            {
                if (_iPayKeyLogCandyGoogleLB1 == 0)
                {
                    SoundController.Sound.playNow("button");
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI1);
                }
                else
                {
                    SoundController.Sound.playNow("button");
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI2);
                }
            }
        }
    }

    void CheckLBTime()
    {
        // The key is suffixed with the day string, so each day has its own start time. The pack
        // panels (BuyDaojuLbUI1/2) write it when the pack is first offered that day.
        int iTime = Singleton<DataManager>.Instance.GetDBKey("DB_sGoogleLibaoTime" + sTime, 0);
        // Seconds since the pack was first offered today, compared with a 7200-second (two-hour)
        // window. Example: stored 1000 and now 3000 give 2000 elapsed, so the button shows with
        // 5200 seconds left.
        int resTime = Util.GetNowTime();
        int iRtime = resTime - iTime;
        int iNow = 7200;
        if (iRtime < iNow)
        {
            GoogleLibaoBtn.SetActive(true);
            GoogleLibaoTime.gameObject.SetActive(true);
            _xTime = iNow - iRtime;
            // Runs on CoroutineController, not on this component, so the countdown keeps going
            // when this GameObject is switched off and on in Start.
            CoroutineController.Instance.StartCoroutine(SetLbTime());
        }
    }

    /// <summary>
    /// Remaining seconds of the pack offer. CheckLBTime writes it and SetLbTime counts it down by
    /// one each second.
    /// </summary>
    int _xTime = 0;

    /// <summary>
    /// Formats _xTime as HH:MM:SS once a second, e.g. 5200 shows "01:26:40". Note iF_ holds
    /// minutes, iH_ hours and iM_ seconds. The loop also runs the tick at zero, then hides the pack
    /// button.
    /// </summary>
    public IEnumerator SetLbTime()
    {
        while (_xTime >= 0)
        {
            TimeSpan _TimeSpan = new TimeSpan(0, 0, _xTime);
            int iF_ = _TimeSpan.Minutes;
            int iH_ = _TimeSpan.Hours;
            int iM_ = _TimeSpan.Seconds;
            string sF = string.Empty + iF_;
            string sH = string.Empty + iH_;
            string sM = string.Empty + iM_;
            if (iF_ < 10)
            {
                sF = "0" + sF;
            }

            if (iH_ < 10)
            {
                sH = "0" + sH;
            }

            if (iM_ < 10)
            {
                sM = "0" + sM;
            }

            // Unity's overloaded bool test on the label is false once the object is destroyed.
            // This lets the loop outlive a scene change without writing to a dead component.
            if (GoogleLibaoTime)
            {
                GoogleLibaoTime.text = "" + sH + ":" + sF + ":" + sM;
            }

            _xTime = _xTime - 1;
            yield return new WaitForSeconds(1f);
        }

        if (GoogleLibaoBtn)
        {
            GoogleLibaoBtn.SetActive(false);
        }
    }

    private void SetTime_(string sTime)
    {
        Debug.Log(sTime);
    }

    /// <summary>
    /// Refreshes the domestic-layout buttons, but only when InitGame.isChina is true and the scene
    /// is not GameScene. It runs from Start and again every five seconds from UpdatIEtrCN, so each
    /// button follows its persisted key within five seconds.
    /// </summary>
    public void ResBtnChina()
    {
        if (!ChinaLB1Btn)
        {
            return;
        }

        if (InitGame.isChina)
        {
            if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
            {
                return;
            }

            // A nonzero "PayKeyLogCandyDay_BUYLB1" hides the first pack button for good; zero
            // shows it.
            if (Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyDay_BUYLB1", 0) > 0)
            {
                ChinaLB1Btn.gameObject.SetActive(false);
            }
            else
            {
                ChinaLB1Btn.gameObject.SetActive(true);
            }

            if (Singleton<DataManager>.Instance.GetDBKey("CandyDay_BUYLB11", 0) > 0)
            {
                if (H24Btn)
                {
                    H24Btn.gameObject.SetActive(false);
                }
            }
            else
            {
                if (H24Btn)
                {
                    H24Btn.gameObject.SetActive(true);
                }

                // Called on every refresh while the 24-hour offer is unbought. Calc24Time's b24
                // guard makes sure only the first call starts a countdown.
                Calc24Time();
            }

            if (bCheckTime())
            {
                BaseUIAnimation.action.CreateButton(dingshijiangliBtn, true);
                dingshijiangliBtn.gameObject.SetActive(true);
            }
            else
            {
                dingshijiangliBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True inside 12:00–12:30 or 20:00–20:30 local time, but only if that window's key for the
    /// current Util.getInterNetTime() day is still zero. The bounds are strict, so exactly 12:00:00
    /// is outside. Example: 12:15 with the AM key at 0 gives true; 20:40 gives false.
    /// </summary>
    protected bool bCheckTime()
    {
        string A_StartTime = "12:00";
        string A_EndTime = "12:30";
        string B_StartTime = "20:00";
        string B_EndTime = "20:30";


        TimeSpan A_startTime = DateTime.Parse(A_StartTime).TimeOfDay;
        TimeSpan A_endTime = DateTime.Parse(A_EndTime).TimeOfDay;
        TimeSpan B_startTime = DateTime.Parse(B_StartTime).TimeOfDay;
        TimeSpan B_endTime = DateTime.Parse(B_EndTime).TimeOfDay;

        DateTime nowDateTime = DateTime.Now;
        TimeSpan nowTime = nowDateTime.TimeOfDay;

        string sTime = Util.getInterNetTime();
        int iDBKey_A_Time = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIAM" + sTime, 0);
        int iDBKey_B_Time = Singleton<DataManager>.Instance.GetDBKey("FreeDropsChinaUIPM" + sTime, 0);

        if ((nowTime > A_startTime && nowTime < A_endTime) && iDBKey_A_Time == 0)
        {
            return true;
        }
        else if ((nowTime > B_startTime && nowTime < B_endTime) && iDBKey_B_Time == 0)
        {
            return true;
        }

        return false;
    }


    #region *** 24倒计时 ***

    /// <summary>
    /// One-shot guard: b24 starts true and is cleared here. Repeated ResBtnChina calls therefore
    /// never stack several countdowns writing to H24Text.
    /// </summary>
    private void Calc24Time()
    {
        if (b24)
        {
            b24 = false;
            CoroutineController.Instance.StartCoroutine(IECalc24Time());
        }
    }

    /// <summary>
    /// Counts down what is left of 86400 seconds (24 hours) since "DB_FirstLoginGetNowTime".
    /// Example: first login 1000 and now 11000 leave 76400; it is decremented before display, so
    /// the first text is "21:13:19". If the 24 hours are already over, the loop never runs and the
    /// text stays unchanged.
    /// </summary>
    IEnumerator IECalc24Time()
    {
        yield return new WaitForSeconds(1f);
        int iTime = Util.GetNowTime();
        int iFirstLoginTime = Singleton<DataManager>.Instance.GetDBKey("DB_FirstLoginGetNowTime", 0);
        int iRtime = iTime - iFirstLoginTime;
        int i24 = 86400;
        iRtime = i24 - iRtime;
        while (iRtime > 0)
        {
            iRtime--;
            TimeSpan ts = new TimeSpan(0, 0, iRtime);
            int iF_ = ts.Minutes;
            int iH_ = ts.Hours;
            int iM_ = ts.Seconds;
            string sF = string.Empty + iF_;
            string sH = string.Empty + iH_;
            string sM = string.Empty + iM_;
            if (iF_ < 10)
            {
                sF = "0" + sF;
            }

            if (iH_ < 10)
            {
                sH = "0" + sH;
            }

            if (iM_ < 10)
            {
                sM = "0" + sM;
            }

            H24Text.text = sH + ":" + sF + ":" + sM;
            yield return new WaitForSeconds(1f);
        }
    }

    #endregion

    private void Start()
    {
        // The static reference is published first, so the calls below that go through action, such
        // as RefreshButtom and _CreateGoldIcon paths, see this instance.
        action = this;

        // Must come before every key lookup below that ends with sTime, such as the lottery count
        // and the pack start time, and before UpdatIEtrCN reads the daily sign key.
        sTime = Util.GetNowTime_Day();

        if (CdKeyBtn)
        {
            CdKeyBtn.SetActive(false);
        }

        if (LotterUIBtn)
        {
            LotterUIBtn.SetActive(false);
        }


        if (SignBtn)
        {
            SignBtn.SetActive(false);
        }


        if (FaceBookKeyBtn)
        {
            FaceBookKeyBtn.SetActive(false);
        }

        if (GoogleLibaoBtn)
        {
            GoogleLibaoBtn.SetActive(false);
        }

        if (GoogleVIPBtn)
        {
            GoogleVIPBtn.SetActive(false);
        }

        if (ChallengeBtn)
        {
            ChallengeBtn.SetActive(false);
        }

        if (ChinaLB1Btn)
        {
            ChinaLB1Btn.SetActive(false);
        }

        if (ChinaLBeibaoBtn)
        {
            ChinaLBeibaoBtn.SetActive(false);
        }

        if (ChinaVIPBtn)
        {
            ChinaVIPBtn.SetActive(false);
        }

        if (SignChina)
        {
            SignChina.SetActive(false);
        }

        if (DaojuLibaoChina)
        {
            DaojuLibaoChina.SetActive(false);
        }

        if (H24Btn)
        {
            H24Btn.SetActive(false);
        }

        if (dingshijiangliBtn)
        {
            dingshijiangliBtn.SetActive(false);
        }

        // The optional buttons are hidden up front; ResBtnChina, the isChina branch and the
        // b_isGoolge branch below switch on the ones whose conditions hold.
        Singleton<UserManager>.Instance.ClearBackSkill();

        ResBtnChina();

        // The non-domestic layout drops the middle top button and spreads the other two to x =
        // -150 and 150. It relabels the menu entries, shifts the lives and gold buttons apart,
        // hides the second-currency button and asks LevelMapUI to open its sign-in.
        if (!InitGame.isChina)
        {
            TopBtn2.gameObject.SetActive(false);
            TopBtn1.transform.localScale = new Vector3(1, 1, 1);
            TopBtn3.transform.localScale = new Vector3(1, 1, 1);
            TopBtn1.transform.localPosition = new Vector3(-150, TopBtn1.transform.localPosition.y, 0);
            TopBtn3.transform.localPosition = new Vector3(150, TopBtn3.transform.localPosition.y, 0);
            
            SetImg1.sprite =SetImgSp1;
            SetImg2.sprite =SetImgSp2;
            SetText1.text = "Cd-Key";
            SetText2.text = "Mail";
            SetText3.text = "Friend";
            SetText4.text = "Setting";

            addStar.transform.localPosition += new Vector3(90,0,0);
            addGold.transform.localPosition -= new Vector3(70,0,0);
            addChinaGB.gameObject.SetActive(false);
            LevelMapUI.action.OpenSign();
        }
        else
        {
            ChinaGBIcon.sprite = ChinaGBIcon1;
            DaojuLibaoChina.SetActive(true);
        }

        if (GoogleLibaoTime)
        {
            GoogleLibaoTime.gameObject.SetActive(false);
        }

        if (LotterUIHongdian)
        {
            LotterUIHongdian.SetActive(false);
        }

        if (InitGame.isChina)
        {
            TimeFull.text = "已满";
            // This also goes on CoroutineController, so the SetActive toggle below does not stop
            // the 5-second domestic refresh loop; the loop ends once this component is destroyed.
            CoroutineController.Instance.StartCoroutine(UpdatIEtrCN());
        }

        if (Singleton<DataManager>.Instance.b_isGoolge)
        {
            iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + nowTime, 0);
            nowTime = Util.GetNowTime_Day();
            StartCoroutine(UpdatIEtr());
            int iB = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeOpen", 0);
            if (iB == 1)
            {
                ChallengeBtn.SetActive(true);
                ResChallenge();
            }

            int iNowZhuan = Singleton<DataManager>.Instance.GetDBKey("DB_iNowZhuan" + sTime, 0);
            // A zero count under today's "DB_iNowZhuan" key shows the lottery button and, further
            // down, its red dot. Any nonzero value leaves both hidden.
            if (iNowZhuan == 0)
            {
                if (LotterUIBtn)
                {
                    LotterUIBtn.SetActive(true);
                }
            }

            if (GoogleLibaoBtn)
            {
                int _iPayKeyLogCandyGoogleLB1 =
                    Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyGoogleLB1", 0);
                int _iPayKeyLogCandyGoogleLB2 =
                    Singleton<DataManager>.Instance.GetDBKey("PayKeyLogCandyGoogleLB2", 0);
                // The pack timer is only checked while at least one of the two packs is still
                // unbought.
                if (_iPayKeyLogCandyGoogleLB1 == 0 || _iPayKeyLogCandyGoogleLB2 == 0)
                {
                    CheckLBTime();
                }
            }

            iNowZhuan = Singleton<DataManager>.Instance.GetDBKey("DB_iNowZhuan" + sTime, 0);
            if (iNowZhuan == 0)
            {
                if (LotterUIHongdian)
                {
                    LotterUIHongdian.SetActive(true);
                }
            }
        }

        // LevelMapUpdate is skipped on the first entry into this scene. The flag set right after
        // makes every later entry refresh the map.
        if (LevelMapUI.action && InitGame.Action.bFirstInLevelS)
        {
            LevelMapUI.action.LevelMapUpdate();
        }

        InitGame.Action.bFirstInLevelS = true;
        // Switching the object off and on makes Unity call OnDisable and OnEnable on it and its
        // children. Deactivation also stops every coroutine this component started up to this
        // point, so work that must outlive it runs on CoroutineController or starts later.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        loadActivity();
        // GameScene hides the top panel, the sale button, the currency buttons, both side panels
        // and the settings button. Other scenes show them.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            TopPanel.SetActive(false);
            SaleBtn.SetActive(false);
        }
        else
        {
            TopPanel.SetActive(true);
        }

        bLevelOpenBtn = false;
        action = this;
        SettingBtnHight = SettingBtn.transform.position.y;
        RefreshButtom();
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            addGold.SetActive(false);
            addStar.SetActive(false);
            SetBtn.SetActive(false);
            ParentLeft.SetActive(false);
            ParentRight.SetActive(false);
        }
        else
        {
            addGold.SetActive(true);
            addStar.SetActive(true);
            SetBtn.SetActive(true);
            ParentLeft.SetActive(true);
            ParentRight.SetActive(true);
        }

        InitUserInfo();
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            SettingBtn.SetActive(false);
        }
        else
        {
            SettingBtn.SetActive(true);
        }

        // getLoveInfinite() gives the remaining seconds of unlimited lives. At zero or below the
        // normal lives counter and refill timer are shown; otherwise the unlimited timer is shown,
        // the buy-lives button is hidden and the first top button moves 20 units right.
        if (Singleton<UserManager>.Instance.getLoveInfinite() <= 0)
        {
            LoveInfiniteTimeObj.SetActive(false);
            LoveTimeObj.SetActive(true);
            LoadLove();
            CalcTime();
            LoadTime();
            StartCoroutine(UpdateViewLove());
        }
        else
        {
            addStar.SetActive(false);
            LoveInfiniteTimeObj.SetActive(true);
            LoveTimeObj.SetActive(false);
            LoadLoveInfiniteTime();
            StartCoroutine(UpdateLoveInfinite());
            TopBtn1.transform.localPosition += new Vector3(20,0,0);
        }

        LoadCnGb();
    }

    /// <summary>
    /// The challenge marker shows when any of the three stored challenge ids is positive. It hides
    /// only when all three are zero or below.
    /// </summary>
    public void ResChallenge()
    {
        int iC1 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID1", 0);
        int iC2 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID2", 0);
        int iC3 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID3", 0);
        if (iC1 > 0 || iC2 > 0 || iC3 > 0)
        {
            ChallengeBtn_.SetActive(true);
        }
        else
        {
            ChallengeBtn_.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the unlimited-lives seconds as HH:MM:SS, e.g. 3725 becomes "01:02:05". It looks the
    /// label up as the child named "Time" on every call.
    /// </summary>
    public void LoadLoveInfiniteTime()
    {
        int _resTime = Singleton<UserManager>.Instance.getLoveInfinite();
        TimeSpan _TimeSpan = new TimeSpan(0, 0, _resTime);
        int iF_ = _TimeSpan.Minutes;
        int iH_ = _TimeSpan.Hours;
        int iM_ = _TimeSpan.Seconds;
        string sF = string.Empty + iF_;
        string sH = string.Empty + iH_;
        string sM = string.Empty + iM_;
        if (iF_ < 10)
        {
            sF = "0" + sF;
        }

        if (iH_ < 10)
        {
            sH = "0" + sH;
        }

        if (iM_ < 10)
        {
            sM = "0" + sM;
        }

        LoveInfiniteTimeObj.transform.Find("Time").GetComponent<Text>().text = sH + ":" + sF + ":" + sM;
    }

    /// <summary>
    /// Polls once a second. When unlimited lives run out it re-shows the buy-lives button (outside
    /// GameScene) and hands over to UpdateViewLove, which hands back when unlimited lives return.
    /// Only one of the two loops runs at a time.
    /// </summary>
    IEnumerator UpdateLoveInfinite()
    {
        bool b = true;
        while (b)
        {
            yield return new WaitForSeconds(1f);
            LoadLoveInfiniteTime();
            LoveInfiniteTimeObj.SetActive(true);
            LoveTimeObj.SetActive(false);
            int _iLoveTime = Singleton<UserManager>.Instance.getLoveInfinite();
            if (_iLoveTime <= 0)
            {
                b = false;
                addStar.SetActive(Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene);
                StartCoroutine(UpdateViewLove());
            }
        }
    }


    IEnumerator UpdateViewLove()
    {
        bool b = true;
        while (b)
        {
            //Waiting 1 seconds
            yield return new WaitForSeconds(1f);
            CalcTime();
            LoadTime();
            LoadLove();
            LoveInfiniteTimeObj.SetActive(false);
            LoveTimeObj.SetActive(true);
            int _iLoveTime = Singleton<UserManager>.Instance.getLoveInfinite();
            if (_iLoveTime > 0)
            {
                b = false;
                StartCoroutine(UpdateLoveInfinite());
            }
        }
    }


    /// <summary>
    /// Rebuilds the life count from the stored full-refill time. If that time has passed, lives
    /// reset to iLoveMaxAll. Otherwise, with ResTime 1800 and 4000 seconds left, the loop strips
    /// two whole periods (4000, 2200, 400), stores iLoveMaxAll - 3 lives and leaves 400 seconds
    /// until the next life.
    /// </summary>
    void CalcTime()
    {
        int loveCount = Singleton<DataManager>.Instance.GetDBKey("DB_LoveCount", 0);
        if (loveCount >= Singleton<DataManager>.Instance.iLoveMaxAll)
        {
            iRtime = 0;
            // At or above the cap the refill timestamp is cleared, so a later drop in lives starts
            // from a zero stored time.
            Singleton<DataManager>.Instance.SaveDBKey("DB_FullLoveTime", 0);
        }
        else
        {
            int iEdTime = Singleton<DataManager>.Instance.GetDBKey("DB_FullLoveTime", 0);
            int resTime = Util.GetNowTime();
            if (resTime > iEdTime)
            {
                Singleton<DataManager>.Instance.SaveDBKey("DB_LoveCount",
                    Singleton<DataManager>.Instance.iLoveMaxAll);
                Singleton<DataManager>.Instance.SaveDBKey("DB_FullLoveTime", 0);
            }
            else
            {
                iRtime = iEdTime - resTime;
                int iTH = 0;
                while (iRtime > Singleton<LevelManager>.Instance.ResTime)
                {
                    iTH++;
                    iRtime = iRtime - Singleton<LevelManager>.Instance.ResTime;
                }

                Singleton<DataManager>.Instance.SaveDBKey("DB_LoveCount",
                    Singleton<DataManager>.Instance.iLoveMaxAll - iTH - 1);
            }
        }
    }

    /// <summary>
    /// Shows minutes and seconds of iRtime only, e.g. 400 seconds shows "06:40". When iRtime is
    /// zero or below, the full label replaces the countdown.
    /// </summary>
    public void LoadTime()
    {
        if (iRtime <= 0)
        {
            TimeFull.gameObject.SetActive(true);
            Time0.gameObject.SetActive(false);
            return;
        }

        TimeFull.gameObject.SetActive(false);
        Time0.gameObject.SetActive(true);
        TimeSpan _TimeSpan = new TimeSpan(0, 0, iRtime);
        int iF_ = _TimeSpan.Minutes;
        int iH_ = _TimeSpan.Hours;
        int iM_ = _TimeSpan.Seconds;
        string sF = string.Empty + iF_;
        string sH = string.Empty + iH_;
        string sM = string.Empty + iM_;
        if (iF_ < 10)
        {
            sF = "0" + sF;
        }

        if (iH_ < 10)
        {
            sH = "0" + sH;
        }

        if (iM_ < 10)
        {
            sM = "0" + sM;
        }

        Time0.text = "" + sF + ":" + sM + "";
    }

    public void LoadLove()
    {
        int loveCount = Singleton<DataManager>.Instance.GetDBKey("DB_LoveCount", 0);
        LoveText.text = loveCount.ToString();
    }

    /// <summary>
    /// Below 10000 the domestic currency shows as a plain number. From 10000 it is divided by 10000
    /// and cut, not rounded, to one decimal before the suffix: 123456 becomes 12.3456, then 123,
    /// then 12.3.
    /// </summary>
    public void LoadCnGb()
    {
        if (InitGame.isChina)
        {
            int _cnGb = Singleton<UserManager>.Instance.GetcnGb();
            if (_cnGb < 10000)
            {
                GoldChinaGBText.text = _cnGb.ToString();
            }
            else
            {
                float f = _cnGb / 10000f;
                int ii = (int) (f * 10);
                f = ii / 10f;
                GoldChinaGBText.text = f + "万";
            }
        }
    }

    private bool b24 = true;

    /// <summary>
    /// Polls the stored activity end time against DataManager.GetAudioNowTime() every second. The
    /// activity closes once the remainder goes negative, and the loop stops. The stored text must
    /// parse as an int, or int.Parse throws; with the default "0" the remainder is minus the
    /// current clock value.
    /// </summary>
    IEnumerator UpdateTime()
    {
        yield return new WaitForSeconds(0.01f);
        while (true)
        {
            int A_time = int.Parse(Singleton<DataManager>.Instance.GetDBKey("db_Activate_Now", "0"));
            int Residue_time = A_time - DataManager.GetAudioNowTime();
            if (Residue_time < 0)
            {
                //关闭活动界面
                CloseActivity();
                break;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Same split as loadActivity: activity ids up to 2 open BuySaleUI, all others open
    /// BuyGoldSaleUI. The id is read after the delay, so a CloseActivity during the animation sends
    /// 0 to BuySaleUI.
    /// </summary>
    IEnumerator Call_OpenSaleUI(float time)
    {
        yield return new WaitForSeconds(time);
        if (GameActivity.activity.iNowActivity <= 2)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySaleUI);
        }
        else
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldSaleUI);
        }
    }

    public void OpenSaleUI()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(SaleBtn.gameObject);
        StartCoroutine(Call_OpenSaleUI(DataManager.btnAnimationTime));
    }

    public void OpenDingshijiangliChina()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(dingshijiangliBtn.gameObject);
        StartCoroutine(Call_OpenDingshijiangliChina(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenDingshijiangliChina(float time)
    {
        yield return new WaitForSeconds(time);
        // The time window is checked again after the delay. If it closed meanwhile, the button
        // hides instead of opening the reward panel.
        if (bCheckTime())
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.FreeDropsChinaUI);
        }
        else
        {
            dingshijiangliBtn.SetActive(false);
        }
    }

    public void RefreshUI()
    {
        InitUserInfo();
    }

    public void ResEn()
    {
        int power = int.Parse(Singleton<UserManager>.Instance.getGold().ToString());
        SetNumber(GoldGameParent, power);
    }

    /// <summary>
    /// Animates the gold label up to the real balance. It steps by iPercentage, then by one to hit
    /// the exact value. Example: shown 100, balance 250, step 40 shows 100, 140, 180, 220, then 220
    /// through 250 one by one. If the balance is lower than the shown value, both loops are skipped
    /// and iNowGold snaps to it.
    /// </summary>
    public IEnumerator _IEUpdateGold(int iPercentage)
    {
        int iGold = int.Parse(Singleton<UserManager>.Instance.getGold().ToString());
        for (int i = iNowGold; iPercentage > 0 && i <= iGold; i = i + iPercentage)
        {
            isUpdate = true;
            yield return new WaitForSeconds(0.001f);
            SetNumber(GoldGameParent, i);
            iNowGold = i;
            SoundController.Sound.play("ui_shop_buy", 100);
        }

        for (int i = iNowGold; i <= iGold; i++)
        {
            isUpdate = true;
            yield return new WaitForSeconds(0.001f);
            SetNumber(GoldGameParent, i);
            iNowGold = i;
            SoundController.Sound.play("ui_shop_buy", 100);
        }

        iNowGold = iGold;
        yield return new WaitForSeconds(0.001f);
        isUpdate = false;
    }

    /// <summary>
    /// Drops the request when a count-up is already running. The new balance still shows on the
    /// next call or on InitUserInfo.
    /// </summary>
    public void IEUpdateGold(int iPercentage)
    {
        if (isUpdate == false)
        {
            StartCoroutine(_IEUpdateGold(iPercentage));
        }
    }

    /// <summary>
    /// Outside GameScene this writes the current gold to the label and syncs iNowGold so the next
    /// count-up starts from the displayed value. It also hides the buy-lives button while unlimited
    /// lives are active.
    /// </summary>
    private void InitUserInfo()
    {
        if (Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene)
        {
            int power = int.Parse(Singleton<UserManager>.Instance.getGold().ToString());
            iNowGold = power;
            SetNumber(GoldGameParent, power);
            if (Singleton<UserManager>.Instance.getLoveInfinite() > 0)
            {
                addStar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds one digit image under GameParent; iNumber must be a valid index into lPowerAndMoney.
    /// Gold of 1000 or more moves the add-gold button to x = 105, and 10000 or more moves it to 120
    /// and the gold icon to -110.
    /// </summary>
    public void AddNumber(GameObject GameParent, int iNumber)
    {
        GameObject nowH = Instantiate(PowerMoneyNumber) as GameObject;
        nowH.transform.SetParent(GameParent.transform, false);
        nowH.name = "abc";
        nowH.GetComponent<Image>().sprite = lPowerAndMoney[iNumber];
        if (int.Parse(Singleton<UserManager>.Instance.getGold().ToString()) >= 1000)
        {
            addGold.transform.localPosition = new Vector3(105, 0, 0);
            if (int.Parse(Singleton<UserManager>.Instance.getGold().ToString()) >= 10000)
            {
                addGold.transform.localPosition = new Vector3(120, 0, 0);
                GoldIcon.transform.localPosition = new Vector3(-110, 0, 0);
            }
        }
    }

    /// <summary>
    /// Does nothing in GameScene, so gold updates during play do not touch the label.
    /// </summary>
    public void SetNumber(Text GameParent, int iPower)
    {
        if (Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene)
        {
            GameParent.text = iPower.ToString() + "";
        }
    }

    public void RefreshButtom()
    {
    }

    void Play(GameObject _listener, object _args, params object[] _params)
    {
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
    }

    IEnumerator Call_OpenSettingUI(float time)
    {
        yield return new WaitForSeconds(time);
        // Collapses the expanded menu first. OpenBtn toggles, so it is only called while
        // bLevelOpenBtn says the menu is open.
        if (bLevelOpenBtn)
        {
            OpenBtn();
        }

        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SettingUI);
    }

    public void OpenSettingUI()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(Setting_Btn_01.gameObject);
        StartCoroutine(Call_OpenSettingUI(DataManager.btnAnimationTime));
    }

    public void OpenReward24()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(H24Btn);
        StartCoroutine(Call_OpenReward24(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenReward24(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.iSaleKey = 11;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
    }

    public void OpenBuyChinaVip()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(ChinaVIPBtn);
        StartCoroutine(Call_OpenBuyVip(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenBuyVip(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.iSaleKey = 10;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
    }

    public void OpenChallenge()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(ChallengeBtn);
        StartCoroutine(Call_OpenChallenge(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenChallenge(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.ChallengeUI);
    }

    /// <summary>
    /// OpenUILive_Money is set before the bClick gate, so it is set even when the click is dropped.
    /// </summary>
    public void OpenBuyGoldUI()
    {
        Singleton<DataManager>.Instance.OpenUILive_Money = true;
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(addGold.gameObject);
        StartCoroutine(Call_OpenBuyGoldUI(DataManager.btnAnimationTime));
    }

    public void OpenBuyChinaDJUI()
    {
        Singleton<DataManager>.Instance.OpenUILive_Money = true;
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(addChinaGB.gameObject);
        StartCoroutine(Call_OpenBuyChinaDJUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenBuyChinaDJUI(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.iSelectBuyChinaType = 0;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldUI);
    }

    IEnumerator Call_OpenBuyGoldUI(float time)
    {
        yield return new WaitForSeconds(time);
        // Activity 6 takes priority with its own shop. Otherwise the domestic build opens
        // SaleChinaUI with key 2 the first time each day, keyed by Util.getInterNetTime(), and
        // marks the day. Every later tap that day opens the regular gold shop.
        if (GameActivity.activity.iNowActivity == 6)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldActivityUI);
        }
        else
        {
            if (InitGame.isChina)
            {
                if (Singleton<DataManager>.Instance.GetDBKey("GGShouChong" + Util.getInterNetTime(), 0) == 0)
                {
                    Singleton<DataManager>.Instance.SaveDBKey("GGShouChong" + Util.getInterNetTime(), 1);
                    Singleton<DataManager>.Instance.iSaleKey = 2;
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
                }
                else
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldUI);
                }
            }
            else
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldUI);
            }
        }
    }

    public void OpenBuyLivesUI()
    {
        Singleton<DataManager>.Instance.OpenUILive_Money = true;
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(addStar.gameObject);
        StartCoroutine(Call_OpenBuyLivesUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_OpenBuyLivesUI(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyLivesUI);
    }

    //消息审核
    IEnumerator Call_OpenMessageUI(float time)
    {
        yield return new WaitForSeconds(time);
        if (bLevelOpenBtn)
        {
            OpenBtn();
        }

        Singleton<UIManager>.Instance.OpenUI(EnumUIType.MessageUI);
    }

    IEnumerator Call_OpenCdKeyUI(float time)
    {
        yield return new WaitForSeconds(time);
        if (bLevelOpenBtn)
        {
            OpenBtn();
        }

        if (InitGame.isChina)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.CdKey2UI);
        }
        else
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.CdKeyUI);
        }
    }

    /// <summary>
    /// In the domestic build the bag panel opens at once, without the click gate. The method then
    /// still goes through the gated path that opens MessageUI after the animation.
    /// </summary>
    public void OpenMessageUI()
    {
        if (InitGame.isChina)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BeiBaoUI);
        }

        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(Setting_Btn_03.gameObject);
        StartCoroutine(Call_OpenMessageUI(DataManager.btnAnimationTime));
    }

    public void OpenSignBtnUI()
    {
        if (InitGame.isChina)
        {
            return;
        }

        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(SignBtn.gameObject);
        StartCoroutine(Call_SignBtnUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_SignBtnUI(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SignUI);
    }

    public void ClickOpenCdKeyUI()
    {
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(Setting_Btn_05.gameObject);
        StartCoroutine(Call_OpenCdKeyUI(DataManager.btnAnimationTime));
    }

    public void ClickOpenDaojuUI()
    {
        Singleton<DataManager>.Instance.iSelectBuyChinaType = 0;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldUI);
    }

    public void ClickOpenBeibaoUI()
    {
        Singleton<DataManager>.Instance.iSelectBuyChinaType = 0;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.BeiBaoUI);
    }

    public void ClickOpenSale1()
    {
        SoundController.Sound.playNow("button");
        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(ChinaLB1Btn.gameObject);
        StartCoroutine(Call_ClickOpenSale1(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickOpenSale1(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.iSaleKey = 1;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
    }

    IEnumerator Call_OpenInvitesUI(float time)
    {
        yield return new WaitForSeconds(time);
        if (bLevelOpenBtn)
        {
            OpenBtn();
        }

        // With an active Facebook session the invite dialog is sent. Otherwise a login is started
        // instead, and the invite is not sent on this tap.
        if (FB.IsLoggedIn)
        {
            FaceInvites();
        }
        else
        {
            FaceBookApi.Action.FackBookLogin();
        }
    }

    public void OpenInvitesUI()
    {
        if (InitGame.isChina)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyChinaUI);
            return;
        }

        if (!DataManager.bClick)
        {
            return;
        }

        BaseUIAnimation.action.ClickButton(Setting_Btn_02.gameObject);
        StartCoroutine(Call_OpenInvitesUI(DataManager.btnAnimationTime));
    }

    private void FaceInvites()
    {
        if (InitGame.isChina)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyChinaUI);
            return;
        }

        FaceBookApi.Action.Invite();
    }

    /// <summary>
    /// Toggles the settings menu with a debounce on a persisted timestamp from
    /// Util.GetNowTime_FF(). A gap under 500 blocks the toggle. Gaps from 500 to 5000 and negative
    /// gaps clear the stored value, and larger gaps also pass. Example: last 10000, now 10300 gives
    /// 300, so the call returns.
    /// </summary>
    public void OpenBtn()
    {
        int DB_OpenBtn1 = Singleton<DataManager>.Instance.GetDBKey("DB_OpenBtn1", 0);
        int resTime = Util.GetNowTime_FF();
        if (resTime - DB_OpenBtn1 < 5000 && resTime - DB_OpenBtn1 > 500)
        {
            DB_OpenBtn1 = 0;
        }

        if ((resTime - DB_OpenBtn1) < 0)
        {
            DB_OpenBtn1 = 0;
        }

        if (DB_OpenBtn1 > 0 && (resTime - DB_OpenBtn1) < 500)
        {
            return;
        }

        if (Opening)
        {
            return;
        }

        Opening = true;

        // Collapsing turns the mask off and shows SetBtnSprite[1]. Expanding shows
        // SetBtnSprite[0], turns the mask on and stores the time in both cases.
        if (bLevelOpenBtn)
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_OpenBtn1", resTime);
            BaseUIAnimation.action.LevelHideBtn(ExtendObj, Setting_Btn_01, Setting_Btn_02, Setting_Btn_03,
                Setting_Btn_04, Setting_Btn_05);
            SetBtn.GetComponent<Image>().sprite = SetBtnSprite[1];
            bLevelOpenBtn = false;
            MaskBg.SetActive(false);
        }
        else
        {
            Singleton<DataManager>.Instance.SaveDBKey("DB_OpenBtn1", resTime);
            BaseUIAnimation.action.LevelOpenBtn(ExtendObj, Setting_Btn_01, Setting_Btn_02, Setting_Btn_03,
                Setting_Btn_04, Setting_Btn_05);
            SetBtn.GetComponent<Image>().sprite = SetBtnSprite[0];
            bLevelOpenBtn = true;
            MaskBg.SetActive(true);

            // Each side panel gets its own overriding Canvas at sorting order 100, so it draws
            // above canvases with lower order while the menu is open. The Canvas is added only if
            // missing, so repeated expands reuse it.
            if (ParentRight.GetComponent<Canvas>() == null)
            {
                ParentRight.AddComponent<Canvas>();
            }

            Canvas can = ParentRight.transform.GetComponent<Canvas>();
            can.overrideSorting = true;
            can.sortingOrder = 100;

            if (ParentLeft.GetComponent<Canvas>() == null)
            {
                ParentLeft.AddComponent<Canvas>();
            }

            can = ParentLeft.transform.GetComponent<Canvas>();
            can.overrideSorting = true;
            can.sortingOrder = 100;
        }
    }

    /// <summary>
    /// Every three seconds this swaps the VIP purchase button for the VIP icon once
    /// DataManager.bvip is true, and back when it turns false.
    /// </summary>
    IEnumerator UpdatIEtr()
    {
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            if (Singleton<DataManager>.Instance.b_isGoolge)
            {
                if (Singleton<DataManager>.Instance.bvip)
                {
                    GoogleVIPBtn.SetActive(false);
                    vipCion_____.SetActive(true);
                }
                else
                {
                    vipCion_____.SetActive(false);
                    GoogleVIPBtn.SetActive(true);
                }
            }

            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Every five seconds this shows the domestic VIP button until bvipcn is set and shows the sign
    /// button while today's sign key is zero. It then reruns ResBtnChina.
    /// </summary>
    IEnumerator UpdatIEtrCN()
    {
        yield return new WaitForSeconds(0.1f);
        while (this)
        {
            if (InitGame.isChina)
            {
                if (Singleton<DataManager>.Instance.bvipcn)
                {
                    if (ChinaVIPBtn)
                    {
                        ChinaVIPBtn.SetActive(false);
                    }
                }
                else
                {
                    if (ChinaVIPBtn)
                    {
                        ChinaVIPBtn.SetActive(true);
                    }
                }

                int iNowQiandao = Singleton<DataManager>.Instance.GetDBKey("DB_GGQianDaoBooL" + sTime, 0);
                if (iNowQiandao == 0)
                {
                    if (SignChina)
                    {
                        SignChina.SetActive(true);
                    }
                }
                else
                {
                    if (SignChina)
                    {
                        SignChina.SetActive(false);
                    }
                }
            }

            ResBtnChina();

            yield return new WaitForSeconds(5f);
        }
    }

    void Update()
    {
        // Nothing in this method runs in GameScene, neither the back key nor tap handling.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            return;
        }

        // The Android back key closes only the first open panel in this fixed order, each found
        // through its static action. When none is open, the domestic build shows the exit dialog
        // and the b_isGoolge build calls onBack on the current Java activity.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (PlayUI.action)
            {
                PlayUI.action.CloseUI(false);
                return;
            }

            if (BuyGoldUI.action)
            {
                BuyGoldUI.action.CloseUI(false);
                return;
            }

            if (BuyChinaUI.action)
            {
                BuyChinaUI.action.CloseUI(false);
                return;
            }

            if (SaleChinaUI.action)
            {
                SaleChinaUI.action.CloseUI(false);
                return;
            }

            if (BuyLivesUI.action)
            {
                BuyLivesUI.action.CloseUI(false);
                return;
            }

            if (SettingUI.action)
            {
                SettingUI.action.CloseUI(false);
                return;
            }

            if (InviteUI.action)
            {
                InviteUI.action.CloseUI(false);
                return;
            }

            if (MessageUI.action)
            {
                MessageUI.action.CloseUI(false);
                return;
            }

            if (CdKeyUI.action)
            {
                CdKeyUI.action.CloseUI(false);
                return;
            }

            if (VipReward1UI.action)
            {
                VipReward1UI.action.CloseUI(false);
                return;
            }

            if (VipReward2UI.action)
            {
                VipReward2UI.action.CloseUI(false);
                return;
            }

            if (BuyGoldSaleUI.action)
            {
                BuyGoldSaleUI.action.CloseUI(false);
                return;
            }

            if (SuperSaleUI.action)
            {
                SuperSaleUI.action.CloseUI(false);
                return;
            }

            if (LoveSaleUI.action)
            {
                LoveSaleUI.action.CloseUI(false);
                return;
            }

            if (LotteryUI.action)
            {
                LotteryUI.action.CloseUI(false);
                return;
            }

            if (InitGame.isChina)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.ExitUI);
                return;
            }

            if (Singleton<DataManager>.Instance.b_isGoolge)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("onBack");
            }
        }

        // While the menu is expanded, a tap that hits no 2D collider collapses it.
        if (Input.GetMouseButtonDown(0) && bLevelOpenBtn)
        {
            GameObject Pointer = CandyTouchChecker(Input.mousePosition);

            if (Pointer == null)
            {
                OpenBtn();
            }
        }

        //打开B和C按钮
        if (Input.GetMouseButtonDown(0) && bOpenUI)
        {
            // Taps are routed by collider name: "Right" opens the gold shop, "Center" the
            // second-currency shop, and "Left" the lives shop, the last only without unlimited
            // lives. DataManager.bGameingOpenUI suppresses all three.
            if (Singleton<DataManager>.Instance.bGameingOpenUI)
            {
                return;
            }

            GameObject Pointer = CandyTouchChecker1(Input.mousePosition);
            if (Pointer != null)
            {
                Debug.Log(" jy  Pointer.name=" + Pointer.name);
                if (Pointer.name == "Right")
                {
                    OpenBuyGoldUI();
                    return;
                }

                if (Pointer.name == "Center")
                {
                    OpenBuyChinaDJUI();
                    return;
                }

                if (Pointer.name == "Left")
                {
                    if (Singleton<UserManager>.Instance.getLoveInfinite() <= 0)
                    {
                        OpenBuyLivesUI();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passes the raw pointer position straight to Physics2D.OverlapPoint and returns the hit
    /// object, or null when no 2D collider is there.
    /// </summary>
    public GameObject CandyTouchChecker(Vector3 mouseposition)
    {
        if (Physics2D.OverlapPoint(mouseposition))
        {
            return Physics2D.OverlapPoint(mouseposition).gameObject;
        }
        
        return null;
    }

    /// <summary>
    /// Tries five conversions of the pointer position in turn (screen to world, world to screen,
    /// world to viewport, viewport to world, screen to viewport) and returns the first collider
    /// hit. It returns null if none hit and needs a Camera.main.
    /// </summary>
    public GameObject CandyTouchChecker1(Vector3 mouseposition)
    {
        Vector3 mouserpos = Camera.main.ScreenToWorldPoint(mouseposition);
        Vector2 pos = new Vector2(mouserpos.x, mouserpos.y);
        if (Physics2D.OverlapPoint(pos))
        {
            return Physics2D.OverlapPoint(pos).gameObject;
        }

        mouserpos = Camera.main.WorldToScreenPoint(mouseposition);
        pos = new Vector2(mouserpos.x, mouserpos.y);
        if (Physics2D.OverlapPoint(pos))
        {
            return Physics2D.OverlapPoint(pos).gameObject;
        }

        mouserpos = Camera.main.WorldToViewportPoint(mouseposition);
        pos = new Vector2(mouserpos.x, mouserpos.y);
        if (Physics2D.OverlapPoint(pos))
        {
            return Physics2D.OverlapPoint(pos).gameObject;
        }

        mouserpos = Camera.main.ViewportToWorldPoint(mouseposition);
        pos = new Vector2(mouserpos.x, mouserpos.y);
        if (Physics2D.OverlapPoint(pos))
        {
            return Physics2D.OverlapPoint(pos).gameObject;
        }

        mouserpos = Camera.main.ScreenToViewportPoint(mouseposition);
        pos = new Vector2(mouserpos.x, mouserpos.y);
        if (Physics2D.OverlapPoint(pos))
        {
            return Physics2D.OverlapPoint(pos).gameObject;
        }

        return null;
    }

    /// <summary>
    /// The gold amount sets the spread and icon count, e.g. 600 gives range 258 and 30 icons. The
    /// integer division gives each icon 600 / 30 = 20, and amounts below 5 give 0 per icon.
    /// WaitForSeconds(0f) spreads the spawns one per frame.
    /// </summary>
    public IEnumerator CreateGoldIcon(int iGold)
    {
        yield return new WaitForSeconds(0.001f);
        int iGoldCount = 5;
        float fRang = 88f;
        float iPercentage = 1f;
        if (iGold >= 1475)
        {
            fRang = 288f;
            iGoldCount = 70;
        }
        else if (iGold >= 575)
        {
            fRang = 258f;
            iGoldCount = 30;
        }
        else if (iGold >= 275)
        {
            fRang = 168f;
            iGoldCount = 25;
        }
        else if (iGold >= 125)
        {
            fRang = 168f;
            iGoldCount = 20;
        }
        else if (iGold >= 25)
        {
            fRang = 128f;
            iGoldCount = 10;
        }

        iPercentage = (int) iGold / (int) iGoldCount;
        if (Singleton<DataManager>.Instance.ChangeSceneType != EnumSceneType.GameScene)
        {
            for (int i = 0; i < iGoldCount; i++)
            {
                yield return new WaitForSeconds(0f);
                _CreateGoldIcon(fRang, (int) iPercentage);
            }
        }
        else
        {
            // In GameScene no icons fly. The purchase panels are closed instead.
            if (BuyGoldUI.action)
            {
                BuyGoldUI.action.Pay_ColseUI();
            }

            if (BuyChinaUI.action)
            {
                BuyChinaUI.action.CloseUI(false);
            }
        }
    }

    /// <summary>
    /// Places the icon at a random offset within ±fRang on each axis under action, then re-parents
    /// it to the right panel while keeping its world position. GoldAnimation then moves it toward
    /// the gold icon carrying iPercentage.
    /// </summary>
    public void _CreateGoldIcon(float fRang, int iPercentage)
    {
        Vector2 v_ = new Vector2(UnityEngine.Random.Range(-fRang, fRang), UnityEngine.Random.Range(-fRang, fRang));
        GameObject CangeGame;
        if (InitGame.isChina)
        {
            CangeGame = Instantiate(PayCreateGoldIconChina) as GameObject;
        }
        else
        {
            CangeGame = Instantiate(PayCreateGoldIcon) as GameObject;
        }

        CangeGame.transform.SetParent(action.transform, false);
        CangeGame.transform.localPosition = v_;
        CangeGame.transform.SetParent(action.ParentRight.transform, true);
        BaseUIAnimation.action.GoldAnimation(CangeGame, action.GoldIcon.transform.localPosition,
            iPercentage);
    }
}
