/*
 * Fills one gold-pack entry of a purchase list from the dDataBuyGold table and sends a tap on its
 * pay button to PayManager. InitGoldUI reads the row for the given index, hides the badges and
 * hints, and then turns some back on from the tip, iNum and index columns and the InitGame.isChina
 * flag. The pay key is kept in the hidden PayKeyTextObj text. Pay reads it after the button
 * animation delay, so InitGoldUI must run before a tap can buy the right product.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuyGoldeUI_Lgold : MonoBehaviour
{
    public GameObject   Pay_Btn;
    public GameObject   adFree; // 去除广告的提示
    public Sprite[]     liCon; //存储礼包的生命图片
    public GameObject   IconObj;
    public GameObject   unlimitedlives; // 无限生命的提示
    public Sprite[]     btnSprite; //存储按钮图片，0正常按钮 1带默认选项的按钮

    public Text         MMoney; //显示钱的多少
    public Text         lifeText; //显示无限生命
    public Text         Sremark; //显示备注文字
    public Text         SaleText; // 显示折扣
    public GameObject   SaleObj; // 折扣的美术
    public GameObject   BestObj; // 最佳
    public Text PayKeyTextObj;

    // Use this for initialization
    void Start()
    {
        BaseUIAnimation.action.CreateButton(Pay_Btn.gameObject, true);
        Singleton<DataManager>.Instance.SetLanguageFont(lifeText,
         Singleton<DataManager>.Instance.LanguageColor[0],
         Singleton<DataManager>.Instance.LanguageColor[0],
         0.0f, "BuyGoldLife", "Public");
    }

    public void Pay()
    {
        // When DataManager.bClick is false the tap is ignored: no click animation plays and no
        // payment starts.
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(Pay_Btn.gameObject);
        StartCoroutine(CallPay(DataManager.btnAnimationTime));
    }

    public void CloseFirstSendPower()
    {
        unlimitedlives.SetActive(false);
        adFree.SetActive(false);

    }

    IEnumerator CallPay(float time)
    {
        // Waiting btnAnimationTime lets the click animation play before the store request is sent.
        yield return new WaitForSeconds(time);
        PayManager.pay.Pay(PayKeyTextObj.text.ToString());
    }

    public void InitGoldUI(int index)
    {
        gameObject.SetActive(true);
        adFree.SetActive(false);
        unlimitedlives.SetActive(false);
        Pay_Btn.GetComponent<Image>().sprite = btnSprite[0];

        // Rows are keyed by the index as a string, so index 3 reads row "3". A missing row or
        // column throws before any text is set.
        string iNum = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["iNum"];
        string iMoney = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["iMoney"];
        string remark = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["remark"];

        if (InitGame.isChina)
        {
            remark = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["remarkcn"];
        }


        string iconType = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["iconType"];
        string PayKey = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["PayKey"];
        string tip = Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["tip"];

        // Only row 1 moves the remark text to y 0 inside its parent.
        if (index == 1)
        {
            Sremark.transform.localPosition = new Vector3(Sremark.transform.localPosition.x, 0, Sremark.transform.localPosition.z);
        }

        // Both badges are cleared first because the same object can be set up again. Tip "1" then
        // shows the sale art, "2" shows the best art, and any other value shows neither.
        SaleObj.SetActive(false);
        BestObj.SetActive(false);
        // These columns must hold integers, because int.Parse throws on anything else.
        int unlimitedlivesDay = int.Parse(Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["unlimitedlives"]);
        int iTipType = int.Parse(Singleton<DataManager>.Instance.dDataBuyGold[index.ToString()]["tip"]);
        if (tip == "1")
        {
            SaleObj.SetActive(true);
        }
        else if (tip == "2")
        {
            BestObj.SetActive(true);
        }
        else
        {
            SaleObj.gameObject.SetActive(false);
        }

        // The pay key is stored in a hidden text so that CallPay can read it later.
        PayKeyTextObj.text = PayKey;
        PayKeyTextObj.transform.gameObject.SetActive(false);
        Sremark.text = remark;
        //无限生命时         
        if (GameActivity.activity.isopeninfinite_power)
        {
        }
        // A pack of more than 25 items shows the unlimited lives hint. For example, iNum 30 shows
        // it and 25 does not. Row 16 and the China build hide it again afterwards.
        if (int.Parse(iNum) > 25)
        {
            unlimitedlives.SetActive(true);
        }

        if (index == 16)
        {
            unlimitedlives.SetActive(false);
        }
        // The price gets a dollar sign. The China build swaps this for a yuan sign and also hides
        // the sale badge, even when tip is "1".
        MMoney.text = "$" + iMoney;
        if (InitGame.isChina)
        {
            unlimitedlives.SetActive(false);
            MMoney.text = "￥" + iMoney;
            SaleObj.gameObject.SetActive(false);                   
        }

        if(index==2)
        {
            // Row 2 uses the button sprite with the default-option look.
            Pay_Btn.GetComponent<Image>().sprite = btnSprite[1];
        }
       
        // iconType is used as an index into liCon, so it must be an integer inside that array's
        // range.
        IconObj.GetComponent<Image>().sprite = liCon[int.Parse(iconType)];
        
    }



    // Update is called once per frame
    void Update()
    {

    }
}
