/*
 * Shows the reward icon under a level button. InitBtn maps a level number to an item number, loads
 * its sprite and shows the icon only while that level is not yet passed. A click stores the item
 * number in DataManager and opens the map reward tip.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡按钮旁的奖励图标（每个关卡按钮一个，MapBaseScript 生成）。通过这一关会解锁道具的关卡，在还没通过时
/// 显示道具图标；点击显示道具提示（LevelSceneUI.ShowMapRewardTip1）。
/// </summary>
public class MapRewardBtnScript : MonoBehaviour
{
    /// <summary>
    /// 图标对象本身，重建地图时销毁它
    /// </summary>
    [HideInInspector]
    public GameObject thisobj;

    /// <summary>
    /// 显示的道具（图标 boosters_icon_N 和提示 SkillOpenRemarkN 的编号），0 表示这一关没有奖励
    /// </summary>
    private int iSkillID = 0;

    void Start()
    {
        // The click listener is attached in Start, so the Button must be on the same object.
        GetComponent<Button>().onClick.AddListener(ClickRewardIcon);
    }

    /// <summary>
    /// 通过 3、5、8、11、14 关解锁勺子、吸片机、刷子、吸管、漱口球，通过 7、13、17 关得到三张剧情道具
    /// （与 LevelMapUI.open_skill 一致，图标编号里吸管是 4、吸片机是 2）
    /// </summary>
    public void InitBtn(int iLevelID)
    {
        // Levels not listed keep iSkillID at its current value, which is 0 on a new instance, so
        // their icons stay hidden.
        switch (iLevelID)
        {
            case 3: iSkillID = 1; break;
            case 5: iSkillID = 2; break;
            case 8: iSkillID = 3; break;
            case 11: iSkillID = 4; break;
            case 14: iSkillID = 5; break;
            case 7: iSkillID = 9; break;
            case 13: iSkillID = 10; break;
            case 17: iSkillID = 11; break;
        }
        if (iSkillID > 0)
        {
            GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + iSkillID, 284, 200);
        }
        // For example, level 8 is hidden once iNowPassLevelID reaches 8 and shown while it is 7 or
        // less.
        thisobj.SetActive(iSkillID > 0 && iLevelID > Singleton<UserManager>.Instance.iNowPassLevelID);
    }

    public void ClickRewardIcon()
    {
        Singleton<DataManager>.Instance.iClickRewardBtnLVID = iSkillID;
        LevelSceneUI.action.ShowMapRewardTip1();
    }

    /// <summary>
    /// 奖励已领取，隐藏图标
    /// </summary>
    public void HideRewardIcon()
    {
        thisobj.SetActive(false);
    }

    public void DesMe()
    {
        thisobj.SetActive(false);
    }
}
