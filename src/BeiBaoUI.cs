/*
 * Backpack panel with one cell per reward id in LSkillID, each showing the player's count and
 * opening ReadBuy for three of that item when pressed. OnStart builds the cells, and Update
 * rewrites every count each frame, so counts follow purchases. ClickBuy stores the id, count 3,
 * price and currency flag in DataManager before ReadBuy opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 背包：列出道具和数量，点一个道具打开 ReadBuy 购买 3 个（金币；国内的 9-11 号道具用国内币）
/// </summary>
public class BeiBaoUI : BaseUI
{
    public static BeiBaoUI action;
    public GameObject CloseBtn;
    // 道具一格的模板（带 ChinaSign1：图标和数量）和父物体
    public GameObject ItemObj;
    public GameObject ItemParent;

    // 道具的奖励编号：1 勺子 2 洗牌 3 刷子 4 滴管 5 奶油 9-11 开局道具
    private int[] LSkillID = { 1, 2, 3, 4, 5, 9, 10, 11 };
    /// <summary>
    /// Runs parallel to LSkillID: LItem[i] shows the item LSkillID[i].
    /// </summary>
    private List<ChinaSign1> LItem = new List<ChinaSign1>();

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BeiBaoUI;
    }

    public override void OnStart()
    {
        action = this;
        for (int i = 0; i < LSkillID.Length; i++)
        {
            GameObject obj = Instantiate(ItemObj);
            obj.transform.SetParent(ItemParent.transform, false);
            obj.SetActive(true);
            obj.name = "Item" + LSkillID[i];
            // The id is copied to a local so that each button's listener keeps its own value
            // rather than the loop index.
            int id = LSkillID[i];
            obj.GetComponent<Button>().onClick.AddListener(() => ClickBuy(id));
            LItem.Add(obj.GetComponent<ChinaSign1>());
        }
        ResCount();
    }

    void Update()
    {
        // 买完道具数量跟着变
        ResCount();
    }

    void ResCount()
    {
        for (int i = 0; i < LItem.Count; i++)
        {
            LItem[i].SetSig(LSkillID[i], GetCount(LSkillID[i]));
        }
    }

    int GetCount(int id)
    {
        if (id == 1) return Singleton<UserManager>.Instance.getSkill_spoon(true);
        if (id == 2) return Singleton<UserManager>.Instance.getSkill_xipai(true);
        if (id == 3) return Singleton<UserManager>.Instance.getSkill_brush(true);
        if (id == 4) return Singleton<UserManager>.Instance.getSkill_dropper(true);
        if (id == 5) return Singleton<UserManager>.Instance.getSkill_cream(true);
        if (id == 9) return Singleton<UserManager>.Instance.getSkill_play1(true);
        if (id == 10) return Singleton<UserManager>.Instance.getSkill_play2(true);
        // Any id not matched above, here 11, falls through to the play3 count.
        return Singleton<UserManager>.Instance.getSkill_play3(true);
    }

    // 3 个的价格，同 BuySkillUI
    int GetPrice(int id)
    {
        if (id == 1) return InitGame.isChina ? 30 : 50;
        if (id == 2) return 20;
        if (id == 3) return InitGame.isChina ? 80 : 90;
        if (id == 4) return InitGame.isChina ? 120 : 180;
        if (id == 5) return InitGame.isChina ? 90 : 150;
        if (id == 9 || id == 10) return InitGame.isChina ? 50000 : 50;
        // Ids not matched above, here 11, get the last price: 90000 in China, 120 elsewhere.
        return InitGame.isChina ? 90000 : 120;
    }

    /// <summary>
    /// 点道具：记下要买的道具、数量和价格，打开 ReadBuy
    /// </summary>
    public void ClickBuy(int id)
    {
        SoundController.Sound.playNow("button");
        Singleton<DataManager>.Instance.BuySkillIndex = id;
        Singleton<DataManager>.Instance.BuySkillCount = 3;
        // Price of the three-item bundle from GetPrice; for example, id 4 costs 120 in China and
        // 180 elsewhere.
        Singleton<DataManager>.Instance.BuySkillMoney = GetPrice(id);
        // 国内的开局道具用国内币买
        Singleton<DataManager>.Instance.bBuySkillType = InitGame.isChina && id >= 9;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.ReadBuy);
    }

    public void CloseBeiBaoUI()
    {
        // Ignored while DataManager.bClick is false; otherwise the button animation plays and the
        // panel closes after btnAnimationTime seconds.
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseBeiBaoUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseBeiBaoUI(float time)
    {
        yield return new WaitForSeconds(time);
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
}
