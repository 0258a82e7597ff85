/*
 * Controls a pre-game booster button whose ID chooses among three parallel sets of data: stock
 * counts, selection flags in DataManager and the purchase type. InitSkill sets the ID and icon,
 * and Update then refreshes the lock, count and selection every frame once the ID is positive. A
 * click is ignored when clicks are blocked or the booster is locked. Otherwise it toggles the
 * selection if stock remains, or with no stock it records which booster to buy and opens
 * BuySkillUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// PlayUI 上的开局道具按钮（SkillPlayBtn1~3 对应道具 9~11，即 play1~play3）。有库存时点击选中/取消，
/// 选中的道具在开局时由 GamePanelUI 使用（DataManager.bSelectPlaySkill1~3）；没有库存时打开购买界面；
/// 还没解锁（DB_SkillOpen_N 为 1）时不响应。
/// </summary>
public class SkillPlayBtn : MonoBehaviour
{
    public Text NumText;
    public GameObject SelectImg;
    public GameObject SuoImg;

    /// <summary>
    /// Stays 0 until InitSkill runs, which keeps Update from refreshing a button that has no
    /// booster yet.
    /// </summary>
    private int iSkillID = 0;

    public void InitSkill(int iSkillID)
    {
        this.iSkillID = iSkillID;
        GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + iSkillID, 284, 200);
        ResView();
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickSkill);
    }

    void Update()
    {
        if (iSkillID > 0)
        {
            ResView();
        }
    }

    /// <summary>
    /// 库存数、选中和锁的显示
    /// </summary>
    void ResView()
    {
        // A stored value of 1 means locked, so the lock image shows and the count text is hidden.
        bool bSuo = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_" + iSkillID, 0) == 1;
        SuoImg.SetActive(bSuo);
        NumText.gameObject.SetActive(!bSuo);
        NumText.text = "" + GetCount();
        SelectImg.SetActive(GetSelect());
    }

    int GetCount()
    {
        if (iSkillID == 9)
        {
            return Singleton<UserManager>.Instance.getSkill_play1(true);
        }
        if (iSkillID == 10)
        {
            return Singleton<UserManager>.Instance.getSkill_play2(true);
        }
        // Any ID other than 9 or 10 is treated as the third booster, here and in GetSelect and
        // SetSelect.
        return Singleton<UserManager>.Instance.getSkill_play3(true);
    }

    bool GetSelect()
    {
        if (iSkillID == 9)
        {
            return Singleton<DataManager>.Instance.bSelectPlaySkill1;
        }
        if (iSkillID == 10)
        {
            return Singleton<DataManager>.Instance.bSelectPlaySkill2;
        }
        return Singleton<DataManager>.Instance.bSelectPlaySkill3;
    }

    void SetSelect(bool bSelect)
    {
        if (iSkillID == 9)
        {
            Singleton<DataManager>.Instance.bSelectPlaySkill1 = bSelect;
        }
        else if (iSkillID == 10)
        {
            Singleton<DataManager>.Instance.bSelectPlaySkill2 = bSelect;
        }
        else
        {
            Singleton<DataManager>.Instance.bSelectPlaySkill3 = bSelect;
        }
    }

    public void ClickSkill()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        // Checked before the click animation, so a locked button gives no feedback at all.
        if (Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_" + iSkillID, 0) == 1)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(gameObject);
        if (GetCount() > 0)
        {
            SetSelect(!GetSelect());
        }
        else
        {
            // 没有库存，买 3 个
            if (iSkillID == 9)
            {
                Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.play1;
            }
            else if (iSkillID == 10)
            {
                Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.play2;
            }
            else
            {
                Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.play3;
            }
            // The buy flag and the booster type are both set before BuySkillUI opens.
            Singleton<DataManager>.Instance.bBuyPlaySkill = true;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
        }
        // Refreshing at once shows the new selection without waiting for the next Update.
        ResView();
    }
}
