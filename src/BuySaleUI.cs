/*
 * Time-limited sale popup that builds its content from the dDataActivity row for
 * GameActivity.activity.iNowActivity. It counts down to the stored activity time and sends that
 * row's PayKey to PayManager when the pay button is tapped. Start registers the static action,
 * starts the countdown coroutine, localizes the titles and creates one reward icon per item
 * included in the sale. When time runs out, the countdown closes the activity in LevelSceneUI and
 * closes this popup. Outside the game scene, a tap off the panel also closes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuySaleUI : BaseUI
{

    public GameObject CloseBtn;
    public GameObject PayBtn;
    public GameObject LPaySale;
    public GameObject SalePay_Icon;
    public static BuySaleUI action;
    public Text SaleTitle;
    public Text SaleTitle_01;
    public Text SaleTitle_02;
    public Text ActivityTimeH;
    public Text ActivityTimeM;
    public Text ActivityTimeS;
    public Text original;
    public Text salemoney;
    public Text pushcondition;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.BuySaleUI;
    }

    void Start()
    {
        action = this;
        StartCoroutine(UpdateTime());
        InitLanguageFont();
        initUI();
        BaseUIAnimation.action.CreateButton(PayBtn.gameObject, true);

    }

    IEnumerator UpdateTime()
    {
        // The short first wait delays the first countdown update until after Start has finished
        // setting up the UI.
        yield return new WaitForSeconds(0.01f);
        while (true)
        {
            // db_Activate_Now is stored as a string and parsed as an integer. The remaining
            // seconds are that value minus DataManager.GetAudioNowTime(), and a non-numeric value
            // throws.
            int A_time = int.Parse(Singleton<DataManager>.Instance.GetDBKey("db_Activate_Now", "0"));
            int Residue_time = A_time - DataManager.GetAudioNowTime();

            // Only a negative remainder ends the sale; exactly 0 is still shown as 00:00:00.
            if (Residue_time < 0)
            {
                LevelSceneUI.action.CloseActivity();
                CloseUI(false);
                break;
            }
            // For example, 3725 seconds gives 1 h, 2 m and 5 s, shown as "01", "02" and "05".
            // Hours are not wrapped at 24, so 100 hours shows "100".
            long miao = (long)(Residue_time % 60);
            long fen = (long)((Residue_time / 60) % 60);
            long xiaoshi = (long)(Residue_time / 3600);

            string smiao = miao <= 9 ? "0" + miao : miao + "";
            string sfen = fen <= 9 ? "0" + fen : fen + "";
            string sxiaoshi = xiaoshi <= 9 ? "0" + xiaoshi : xiaoshi + "";

            ActivityTimeH.text = sxiaoshi;
            ActivityTimeM.text = sfen;
            ActivityTimeS.text = smiao;

            yield return new WaitForSeconds(1.0f);
        }
    }

    public void initUI()
    {
        string original = Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""]["original"];
        string salemoney = Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""]["salemoney"];
        string pushcondition = Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""]["pushcondition"];

        // Each occurrence of "off" is moved onto a new line.
        pushcondition = pushcondition.Replace("off", "\noff");

        this.pushcondition.text = pushcondition;
        this.original.text = "$" + original;
        this.salemoney.text = "$" + salemoney;


        // saleac holds the activity columns and nameNum the matching language keys, in the same
        // order. The position i also selects the background and the icon for each reward.
        System.Collections.Generic.List<string> saleac = new System.Collections.Generic.List<string>();
        saleac.Add("iGold");
        saleac.Add("spoon");
        saleac.Add("dropper");
        saleac.Add("brush");

        System.Collections.Generic.List<string> nameNum = new System.Collections.Generic.List<string>();
        nameNum.Add("Coins_Name");
        nameNum.Add("Spoon_Name");
        nameNum.Add("Dropper_Name");
        nameNum.Add("Brush_Name");

        for (int i = 0; i < 4; i++)
        {
            int ActNum = int.Parse(Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""][saleac[i]]);
            // Items with a count of zero or less get no icon.
            if (ActNum > 0)
            {
                GameObject ActObj = Instantiate(SalePay_Icon);
                ActObj.transform.SetParent(LPaySale.transform, false);
                SalePay_Icon asp = ActObj.GetComponent<SalePay_Icon>();
                asp.SetBg(i);
                asp.SetIcon(i);
                asp.SetName(Singleton<DataManager>.Instance.dDataLanguage[nameNum[i]][DataManager.Language]);
                asp.SetNumber(ActNum + "");
            }
        }







    }

    public void InitLanguageFont()
    {
        // Both titles are localized only when SaleTitle is assigned.
        if (SaleTitle)
        {
            Singleton<DataManager>.Instance.SetLanguageFont(SaleTitle,
            Singleton<DataManager>.Instance.LanguageColor[0],
                      Singleton<DataManager>.Instance.LanguageColor[3],
            0.448f, "SaleTitle", "Public");
            Singleton<DataManager>.Instance.SetLanguageFont(SaleTitle_01,
            Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[0],
            0.683f, "SaleTitle_01", "Public");
        }
    }

    public void CloseSaleUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseSaleUI(DataManager.btnAnimationTime));
    }

    public void Pay()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(PayBtn.gameObject);
        StartCoroutine(Call_Pay(DataManager.btnAnimationTime));
    }

    IEnumerator Call_Pay(float time)
    {
        yield return new WaitForSeconds(time);
        // The pay key is read when paying, so it follows whatever activity is current at that
        // moment.
        string PayKey = Singleton<DataManager>.Instance.dDataActivity[GameActivity.activity.iNowActivity + ""]["PayKey"];
        PayManager.pay.Pay(PayKey);
    }

    IEnumerator Call_CloseSaleUI(float time)
    {
        yield return new WaitForSeconds(time);
        CloseUI(false);
    }

    void Update()
    {
	    // In the game scene, taps outside the panel do not close it.
	    if(Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.GameScene)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            GameObject findObj = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (findObj == null)
            {
                CloseUI(false);
            }
            else
            {
                // The popup closes when the tapped object's name does not contain "BuySale".
                if (findObj.name.LastIndexOf("BuySale") < 0)
                {
                    CloseUI(false);
                }
            }
        }
    }
}
