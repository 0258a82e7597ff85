/*
 * Builds one page of the level map. SetMapBg stores the page index, renames the object and loads
 * the page background. InitBtn walks every level from 1 to iLevelMax and keeps those whose mapid
 * is the page index minus one. For each kept level it clones the button and reward-icon templates,
 * places them from LevelMapUI.mapposTmp and records them in LevelMapUI's per-level tables; it also
 * marks the just-passed and next level and parks the character icon. mapLoadCount is raised on
 * entry and mapLoadEndCount only after the loop finishes, so the pair shows whether a page build
 * completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 地图的一页（720x1280），LevelMapUI.InitMap 每页生成一个。页上放 dDataMapBtnConf 里 mapid 属于这一页的关卡按钮
/// （mapid 从 0 起，第 1 页是 mapid 0），并把按钮的位置、所在页、按钮脚本登记到 LevelMapUI。
/// </summary>
public class MapBaseScript : MonoBehaviour
{
    /// <summary>
    /// 页的背景图
    /// </summary>
    public Image MapBg;
    /// <summary>
    /// 关卡按钮预设（带 SelcetLevel）
    /// </summary>
    public GameObject LevelBtn;
    /// <summary>
    /// 奖励图标预设（带 MapRewardBtnScript），放在关卡按钮下
    /// </summary>
    public GameObject RewardBtn;

    /// <summary>
    /// 第几页，从 1 起
    /// </summary>
    private int iMapIndex = 0;

    /// <summary>
    /// 设置页号和背景
    /// </summary>
    public void SetMapBg(GameObject mapScroll, int iMapIndex, int iType)
    {
        this.iMapIndex = iMapIndex;
        gameObject.name = "Map" + iMapIndex;
        UpBG(mapScroll, iType);
    }

    /// <summary>
    /// 页重新显示时刷新背景图（iType 1 往上翻到这页，2 往下翻到这页）
    /// </summary>
    public void UpBG(GameObject mapScroll, int iType)
    {
        // The path comes from iMapIndex alone, so SetMapBg must store the index first; page 3
        // loads "Img/Map/map3".
        MapBg.sprite = Util.GetResourcesSprite("Img/Map/map" + iMapIndex, 720, 1280);
    }

    /// <summary>
    /// 生成这一页的关卡按钮和奖励图标，登记到 LevelMapUI：DBtnID_MapID、DBtnID_PosV、LocalDBtnID_PosV，
    /// LBtnScript 和 LRewardBtnScript（下标是关卡号），刚通过的关和下一关（TempSaveNowPassBtn、TempSaveNowBtn），
    /// 以及加载计数 mapLoadCount / mapLoadEndCount。
    /// </summary>
    public void InitBtn(int iMapIndex, bool bUpdate)
    {
        LevelMapUI map = LevelMapUI.action;
        map.mapLoadCount++;
        this.iMapIndex = iMapIndex;
        // The templates are hidden so only the clones show; each clone is activated after it is
        // placed.
        LevelBtn.SetActive(false);
        RewardBtn.SetActive(false);

        int iNowPass = Singleton<UserManager>.Instance.iNowPassLevelID;
        for (int i = 1; i <= DataManager.iLevelMax; i++)
        {
            // int.Parse throws if a level's mapid is missing or not a number, which stops the
            // build before mapLoadEndCount is raised.
            int iMapID = int.Parse(Singleton<DataManager>.Instance.dDataMapBtnConf[i.ToString()]["mapid"]);
            // Page 1 holds mapid 0, so page 2 keeps only the levels whose mapid is 1.
            if (iMapID != iMapIndex - 1)
            {
                continue;
            }

            GameObject btn = Instantiate(LevelBtn) as GameObject;
            // SetParent with worldPositionStays false makes the localPosition set below relative
            // to this page.
            btn.transform.SetParent(transform, false);
            btn.name = "Level" + i;
            btn.transform.localPosition = new Vector3(map.mapposTmp[i].x, map.mapposTmp[i].y, 0f);
            btn.SetActive(true);
            SelcetLevel selcetLevel = btn.GetComponent<SelcetLevel>();
            // The component is added when the template lacks it, so selcetLevel is never null when
            // InitBtn runs.
            if (selcetLevel == null)
            {
                selcetLevel = btn.AddComponent<SelcetLevel>();
            }
            selcetLevel.thisobj = btn;
            selcetLevel.InitBtn(i);

            GameObject reward = Instantiate(RewardBtn) as GameObject;
            reward.transform.SetParent(btn.transform, false);
            reward.name = "ClickRewardIcon" + i;
            reward.SetActive(true);
            MapRewardBtnScript rewardScript = reward.GetComponent<MapRewardBtnScript>();
            if (rewardScript == null)
            {
                rewardScript = reward.AddComponent<MapRewardBtnScript>();
            }
            rewardScript.thisobj = reward;
            rewardScript.InitBtn(i);

            map.DBtnID_MapID[i] = iMapID;
            map.DBtnID_PosV[i] = btn.transform.localPosition;
            map.LocalDBtnID_PosV[i] = btn.transform.localPosition;
            // The lists are padded with nulls so index i exists: with Count 3 and i = 5, three
            // nulls are added (indexes 3, 4 and 5).
            while (map.LBtnScript.Count <= i)
            {
                map.LBtnScript.Add(null);
            }
            while (map.LRewardBtnScript.Count <= i)
            {
                map.LRewardBtnScript.Add(null);
            }
            map.LBtnScript[i] = selcetLevel;
            map.LRewardBtnScript[i] = rewardScript;

            // 刚通过的关（通关后回到地图时播星星）和下一关（开启动画、小人走到它旁边）
            if (i == iNowPass)
            {
                map.TempSaveNowPassBtn = btn;
                // The stored star count for the passed level is read now, while the button is
                // built.
                map.TempSaveNowPassStarCount = Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_" + i, 0);
            }
            if (i == iNowPass + 1)
            {
                map.TempSaveNowBtn = btn;
                map.NextLevelBtn = btn;
                map.NextLevelPeopleParent = gameObject;
            }
            // 小人站在当前关旁边；刚通关时站在通过的那关，由 LevelMapUI.MoveCandyPeople 走到下一关
            if (i == (Singleton<UserManager>.Instance.OpenNewLevel ? iNowPass : iNowPass + 1))
            {
                // With OpenNewLevel the icon stands at the passed level, otherwise at the next
                // one: with iNowPass 4 that is level 4 or level 5.
                map.PeopleObjIcon.transform.SetParent(transform, false);
                // The icon sits 120 units right of and 10 units above the button, in page-local
                // coordinates.
                map.PeopleObjIcon.transform.localPosition = btn.transform.localPosition + new Vector3(120f, 10f, 0f);
            }
        }
        map.mapLoadEndCount++;
    }
}
