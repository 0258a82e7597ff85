/*
 * Drives one level button on the map. InitBtn stores the level ID and shows its number and its
 * earned stars, read from the DB_LevelStar_ key. For open levels it also picks a sprite by the
 * level's type. A click must pass the global click gate, the walking check and the lock check. It
 * then plays the button animation and, after DataManager.btnAnimationTime, records the level in
 * DataManager and LevelManager and opens PlayUI. StarAni replays the stars one by one, and DesMe
 * stops that coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 地图上的关卡按钮（由 MapBaseScript 生成）。显示关卡号和星星；点击已开启的关卡时选中它并打开 PlayUI。
/// </summary>
public class SelcetLevel : MonoBehaviour
{
    /// <summary>
    /// 按钮对象本身，重建地图时销毁它
    /// </summary>
    [HideInInspector]
    public GameObject thisobj;

    public Text LevelText;
    public Image[] Star;

    private int iLevelID = 0;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickLevel);
    }

    /// <summary>
    /// 关卡号、星星和按钮图：已通过的关和下一关用关卡类型的按钮图（刚通关、还没播开启动画的下一关除外，
    /// 它由 LevelMapUI.OpenNextLevelBtn 换图）；更后面的关保持锁住的样子。
    /// </summary>
    public void InitBtn(int iLevelID)
    {
        this.iLevelID = iLevelID;
        LevelText.text = "" + iLevelID;

        int iStar = Singleton<DataManager>.Instance.GetDBKey("DB_LevelStar_" + iLevelID, 0);
        for (int i = 0; i < Star.Length; i++)
        {
            Star[i].gameObject.SetActive(i < iStar);
        }

        int iNowPass = Singleton<UserManager>.Instance.iNowPassLevelID;
        // A level is open if it is already passed, or if it is the next one and
        // UserManager.OpenNewLevel is false. For example, with iNowPass 5, levels 1 to 5 are open,
        // and level 6 keeps its locked look while OpenNewLevel is true.
        bool bOpen = iLevelID <= iNowPass || (iLevelID == iNowPass + 1 && !Singleton<UserManager>.Instance.OpenNewLevel);
        if (bOpen)
        {
            int iType = 1;
            // Levels beyond the number of dDataLevelSelect rows fall back to type 1. Rows are
            // keyed by the level number as a string.
            if (iLevelID <= Singleton<DataManager>.Instance.dDataLevelSelect.Count)
            {
                iType = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect[string.Empty + iLevelID]["type"].ToString());
            }
            // Type 8 uses a larger sprite size (120×129) than the other types (106×99).
            if (iType == 8)
            {
                GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/btn1/Btn" + iType, 120, 129);
            }
            else
            {
                GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/btn1/Btn" + iType, 106, 99);
            }
        }
    }

    /// <summary>
    /// 点击关卡：锁住的关和小人走动时不响应
    /// </summary>
    public void ClickLevel()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        if (Singleton<DataManager>.Instance.bLevelMoveing)
        {
            return;
        }
        // Unlike InitBtn, the next level counts as clickable even while OpenNewLevel is true.
        if (iLevelID > Singleton<UserManager>.Instance.iNowPassLevelID + 1)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(gameObject);
        StartCoroutine(Call_ClickLevel(DataManager.btnAnimationTime));
    }

    IEnumerator Call_ClickLevel(float time)
    {
        yield return new WaitForSeconds(time);
        DataManager.iSelectNowLv = iLevelID;
        LevelManager.isNetLoadOver = false;
        Singleton<LevelManager>.Instance.iLevelIndex = iLevelID;
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
    }

    /// <summary>
    /// 刚通过的关卡星星依次出现
    /// </summary>
    public void StarAni(int iStarCount)
    {
        for (int i = 0; i < Star.Length; i++)
        {
            Star[i].gameObject.SetActive(false);
        }
        StartCoroutine(IEStarAni(iStarCount));
    }

    IEnumerator IEStarAni(int iStarCount)
    {
        // At most three stars appear, even if Star has more entries or iStarCount is larger. Each
        // star waits 0.3 s, so three stars finish after 0.9 s.
        for (int i = 0; i < iStarCount && i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);
            Star[i].gameObject.SetActive(true);
            BaseUIAnimation.action.StarAnimation(Star[i]);
        }
    }

    /// <summary>
    /// 重建地图前停掉还在播的星星动画
    /// </summary>
    public void DesMe()
    {
        StopAllCoroutines();
    }
}
