/*
 * One challenge row. InitObj stores the challenge ID and save slot, fills the text from the
 * language key "Challenge_<id>" in palette colour 3, and then lets Resbtn2 set the button from
 * save data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ChallengeUI 列表里的一条挑战（ChallengeUI 按存档 DB_ChallengeID1~3 克隆它）。显示这条挑战的说明，
/// 存档里这一格还有挑战时显示它的按钮。
/// </summary>
public class ChallengeObj : MonoBehaviour
{
    public Text ChallengeText;
    public GameObject Btn2;

    private int iChallengeID = 0;
    private int iIndex = 0;

    /// <summary>
    /// iChallengeID 挑战编号，iIndex 存档格 1~3
    /// </summary>
    public void InitObj(int iChallengeID, int iIndex)
    {
        this.iChallengeID = iChallengeID;
        this.iIndex = iIndex;
        Singleton<DataManager>.Instance.SetLanguageFont(ChallengeText, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "Challenge_" + iChallengeID, "Public");
        Resbtn2();
    }

    /// <summary>
    /// 按存档刷新按钮：这一格的挑战还在就显示
    /// </summary>
    public void Resbtn2()
    {
        // Btn2 shows only while the saved DB_ChallengeID<slot> equals this ID; a missing key reads
        // as 0, so it never matches a nonzero ID.
        Btn2.SetActive(Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID" + iIndex, 0) == iChallengeID);
    }
}
