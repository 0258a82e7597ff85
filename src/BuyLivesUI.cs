/*
 * Popup that refills lives (power) for gold or asks Facebook friends for lives, and shows up to
 * five stars for the current lives. OnStart stores the instance in the static action, adjusts
 * layout and price for the China build, lights the stars from getPower and marks the panel full
 * when lives reach iLoveMaxAll or infinite lives are active. Button handlers wait
 * DataManager.btnAnimationTime in a coroutine before acting. A purchase relights the empty stars
 * and closes the popup. Too little gold opens BuyGoldUI with BuyLivesUI queued after it. Outside
 * the game scene, a tap off the panel closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;

public class BuyLivesUI : BaseUI
{

    public static BuyLivesUI action;
    public GameObject Close_Btn;
    public GameObject Add_Power_Btn;
    public Text TextRemark;
    public Text iMoney;
    public Text RetryText;
    public GameObject Ask_Facebook_Btn;
    public GameObject LiveImgTitle;

    public Text LivesAskBtnText;
    // 居中的大图标
    public Image CenterImg;
    // 心满了图片
    public Sprite FullImg;
    // 按钮图片
    public Image ImageBtnImg;
    // 按钮满了的图片
    public Sprite btnFullImg;

    // 价格的显示
    public Text MoneyText;
    // go game 的按钮的文字
    public Text goGameText;

    /// <summary>
    /// Set only after a paid refill; _CloseAnimation reads it to decide whether to reload the game
    /// scene.
    /// </summary>
    private bool buyOk;

    public Image[] star;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuyLivesUI;
    }

    public override void OnStart()
    {
        Singleton<DataManager>.Instance.bBuyLivesUI = false;
        if (InitGame.isChina)
        {
            // The China build centres the buy button at x 0 and hides the Facebook ask button and
            // the title image.
            Add_Power_Btn.transform.localPosition = new Vector3(0, Add_Power_Btn.transform.localPosition.y, Add_Power_Btn.transform.localPosition.z);
            Ask_Facebook_Btn.SetActive(false);
            LiveImgTitle.SetActive(false);
            if (Singleton<UserManager>.Instance.getPower() >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0)
            {
                goGameText.gameObject.SetActive(true);
                MoneyText.gameObject.SetActive(false);
            }
            else
            {
                // The key is suffixed with Util.GetNowTime_Day(). A stored 0, which is also the
                // default when nothing is saved, means no purchase is recorded under that key, so
                // the label shows 30. Call_buyPower uses the same key and price.
                int iFirstBuyPower = Singleton<DataManager>.Instance.GetDBKey("DB_FirstBuyPower" + Util.GetNowTime_Day(), 0);
                if (iFirstBuyPower == 0)
                {
                    MoneyText.text = "30";
                }
            }
        }

        action = this;
        buyOk = false;
        InitLanguageFont();
        LoadStar();
        BaseUIAnimation.action.CreateButton(Add_Power_Btn.gameObject, true);
        // When infinite lives are active, the popup closes right after opening.
        if (Singleton<UserManager>.Instance.getLoveInfinite() > 0)
        {
            CloseUI(false);
        }
        CheckFull();
    }

    /// <summary>
    /// Outside China, a full state also swaps the button sprite. In China only the centre image
    /// changes, and OnStart has already switched the label to the go-game text.
    /// </summary>
    private void CheckFull()
    {
        if (InitGame.isChina)
        {
            if (Singleton<UserManager>.Instance.getPower() >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0)
            {
                CenterImg.sprite = FullImg;
            }
        }
        else
        {
            if (Singleton<UserManager>.Instance.getPower() >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0)
            {
                CenterImg.sprite = FullImg;
                ImageBtnImg.sprite = btnFullImg;
            }
        }
    }


    private void Update()
    {
    	// In the game scene, taps outside the panel do not close it.
    	if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // The popup closes when the tap hits nothing, or hits an object whose name does not
            // contain "BuyLivesUI".
            GameObject findObj = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (findObj == null)
            {
                CloseUI(false);
            }
            else
            {
                if (findObj.name.LastIndexOf("BuyLivesUI") < 0)
                {
                    CloseUI(false);
                }
            }
        }
    }

    public void InitLanguageFont()
    {
        // Both texts are localized only when TextRemark is assigned.
        if (TextRemark)
        {
            Singleton<DataManager>.Instance.SetLanguageFont(TextRemark,
            Singleton<DataManager>.Instance.LanguageColor[3],
           Singleton<DataManager>.Instance.LanguageColor[3],
            0.0f, "Live_Exp", "Public");
            Singleton<DataManager>.Instance.SetLanguageFont(LivesAskBtnText,
           Singleton<DataManager>.Instance.LanguageColor[0],
           Singleton<DataManager>.Instance.LanguageColor[0],
            0.0f, "LivesAskBtn", "Public");
        }

    }

    protected override void OnAwake()
    {
        base.OnAwake();

    }

    /// <summary>
    /// China shows one star per 6 lives; other builds show one star per life. Stars are only
    /// switched off here, starting at index 0. For example, China power 14 gives 14/6 = 2, so i
    /// runs 2 to 4 and turns off star[2], star[1] and star[0], leaving star[3] and star[4] lit.
    /// </summary>
    void LoadStar()
    {
        int power = Singleton<UserManager>.Instance.getPower();
        if (InitGame.isChina)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i >= power / 6)
                {
                    star[4 - i].enabled = false;
                }
            }
        }else
        {
            for (int i = 0; i < 5; i++)
            {
                if (i >= power)
                {
                    star[4 - i].enabled = false;
                }
            }   
        }
    }
    protected override void OnRelease()
    {
        base.OnRelease();
    }

    IEnumerator Call_buyPower(float time)
    {
        yield return new WaitForSeconds(time);
        // Lives are checked again after the delay, because they can change while the coroutine
        // waits.
        if (Singleton<UserManager>.Instance.getPower() < Singleton<DataManager>.Instance.iLoveMaxAll && Singleton<UserManager>.Instance.getLoveInfinite() <= 0)
        {
            // The refill is the missing amount. For example, a maximum of 5 with power 2 buys 3.
            int iPower = Singleton<DataManager>.Instance.iLoveMaxAll - Singleton<UserManager>.Instance.getPower();
            if (iPower <= 0) {
                iPower = Singleton<DataManager>.Instance.iLoveMaxAll;
            }
            // The standard price is 60 gold; the first China purchase recorded under the day key
            // costs 30.
            int iGold = 60;

            if (InitGame.isChina)
            {
                int iFirstBuyPower = Singleton<DataManager>.Instance.GetDBKey("DB_FirstBuyPower" + Util.GetNowTime_Day(), 0);
                if (iFirstBuyPower == 0)
                {
                    iGold = 30;
                }
            }

            // With too little gold, the gold shop opens with this popup queued behind it, and this
            // instance closes.
            if (Singleton<UserManager>.Instance.getGold() < iGold)
            {
                EnumUIType[] uiTypes = new EnumUIType[2];
                uiTypes[0] = EnumUIType.BuyGoldUI;
                uiTypes[1] = EnumUIType.BuyLivesUI;
                Singleton<UIManager>.Instance.OpenUI(uiTypes);
                CloseUI(false);
            }
            else
            {
                buyOk = true;
                // The day key is saved before charging, so the next purchase under the same key
                // costs the full price.
                Singleton<DataManager>.Instance.SaveDBKey("DB_FirstBuyPower" + Util.GetNowTime_Day(), 1);
                Singleton<UserManager>.Instance.buyPower(iGold, iPower);
                LevelSceneUI.action.RefreshUI();
                // The star animation closes the popup when it finishes.
                StartCoroutine(_CloseAnimation());
            }
        }
    }

    public void buyPower()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Add_Power_Btn.gameObject);
        // China closes at once when lives are already full. Other builds always start the
        // coroutine, whose own check makes a tap at full lives do nothing after the delay.
        if (InitGame.isChina)
        {
            if (Singleton<UserManager>.Instance.getPower() >= Singleton<DataManager>.Instance.iLoveMaxAll || Singleton<UserManager>.Instance.getLoveInfinite() > 0)
            {
                CloseUI(false);
            }
            else
            {
                StartCoroutine(Call_buyPower(DataManager.btnAnimationTime));
            }
        }
        else
        {
            StartCoroutine(Call_buyPower(DataManager.btnAnimationTime));
        }
    }

    public void CloseAnimation()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseAnimation(DataManager.btnAnimationTime));
    }
    IEnumerator Call_CloseAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        // When lives are below iCutLove, a pack offer is opened through LibaoUI before this popup
        // closes.
        if (Singleton<UserManager>.Instance.getPower() < Singleton<UserManager>.Instance.iCutLove)
        {
            EnumUIType[] uiTypes = new EnumUIType[2];
            LibaoUI();
            Singleton<UIManager>.Instance.OpenUI(uiTypes);
        }
        CloseUI(false);
    }

    public IEnumerator _CloseAnimation()
    {
        SoundController.Sound.playNow("ui_shop_buy");
        // Walks the stars from index 4 down and relights each star that is off, 0.18 s apart. For
        // example, two empty stars take 0.36 s.
        for (int i = 4; i >= 0; i--)
        {
            if (!star[i].enabled)
            {
                yield return new WaitForSeconds(0.18f);
                star[i].enabled = true;
                BaseUIAnimation.action.StarAnimation(star[i]);
            }
        }
       
        // The game scene is reloaded only when the popup was opened in the game scene flow and a
        // refill was paid.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene && buyOk == true)
        {
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
        }
        CloseUI(false);
    }
    IEnumerator Call_OpenLivesAsk(float time)
    {
        yield return new WaitForSeconds(time);
        askFb();
    }

    public void askFb()
    {
        // A logged-in player sends an app request filtered to app_users, and the callback closes
        // the popup whatever the result. Otherwise only the login starts, and the popup stays
        // open.
        if (FB.IsLoggedIn)
        {

            string message = FaceBookApi.FacebookAskString;
            List<object> filters = new List<object>();
            filters.Add("app_users");

            FB.AppRequest(message: message,
                filters: filters,
                callback: delegate (IAppRequestResult result) {
                    CloseUI(false);
                    return;
                }, title: "Ask Loves Title"
            );
        }
        else
        {
            FaceBookApi.Action.FackBookLogin();
        }
    }

    public void OpenLivesAsk()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Ask_Facebook_Btn.gameObject);
        StartCoroutine(Call_OpenLivesAsk(DataManager.btnAnimationTime));
    }

    // 得到一个礼包的UI
    public void LibaoUI()
    {
        // 随机方式
        int rndUIIndex = Random.Range(1, 600);
        // Random.Range with int arguments returns 1 to 599. Each of the first three offers opens
        // only while its DataManager flag is true, and opening it clears the flag. A roll falls
        // through to the next test when a flag is false. For example, 150 with bUI1 false is
        // checked against bUI2 and otherwise opens LoveSaleUI.
        if (rndUIIndex < 100 && DataManager.SuperSale)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SuperSaleUI);
            DataManager.SuperSale = false;
        }
        else if (rndUIIndex < 200 && DataManager.bUI1)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI1);
            DataManager.bUI1 = false;
        }
        else if (rndUIIndex < 300 && DataManager.bUI2)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI2);
            DataManager.bUI2 = false;
        }
        else if(rndUIIndex<=600)
        {
            // Every value Random.Range can return passes this test, so LoveSaleUI is the fallback.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI);
        }
    }
}
