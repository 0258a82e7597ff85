/*
 * Builds the challenge list panel. Each of up to three stored challenge IDs becomes a card cloned
 * from a hidden template under ChallengeFather and is initialised with its ID and its slot number
 * 1 to 3. When fewer than three slots are used, a single placeholder cloned from NullObj fills the
 * list. The static action field lets other code reach the open panel to call AddNull or Resbtn2.
 * Quit waits out the button animation, tells LevelSceneUI to refresh its challenge state, then
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUI : BaseUI
{
    public GameObject Close_Btn;
    public static ChallengeUI action;

    public GameObject ChallengeFather;
    public GameObject ChallengeObj;
    public GameObject NullObj;

    /// <summary>
    /// Holds the card clones by slot index; an entry stays null when its slot is empty.
    /// </summary>
    GameObject[] tmp;

    private ChallengeObj ChallengeObjScript1;
    private ChallengeObj ChallengeObjScript2;
    private ChallengeObj ChallengeObjScript3;

    private int ChallengeID1 = 0;
    private int ChallengeID2 = 0;
    private int ChallengeID3 = 0;
    /// <summary>
    /// True while the panel holds no placeholder; whichever of OnStart or AddNull adds one clears
    /// it, so the list never gets more than one placeholder.
    /// </summary>
    private bool bnull = true;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ChallengeUI;
    }

    public override void OnStart()
    {
        action = this;

        tmp = new GameObject[3];

        setChallengeID();

        // The template itself stays hidden; only its clones are shown.
        ChallengeObj.SetActive(false);

        // Counts filled slots. For example, IDs 5, 0, 7 give cards in slots 1 and 3, index 2, and
        // one placeholder.
        int index = 0;
        if (ChallengeID1 > 0)
        {
            index += 1;
            tmp[0] = Instantiate(ChallengeObj);

            tmp[0].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript1 = tmp[0].GetComponent<ChallengeObj>();
            ChallengeObjScript1.InitObj(ChallengeID1, 1);

            tmp[0].SetActive(true);
        }
        if (ChallengeID2 > 0)
        {
            index += 1;
            tmp[1] = Instantiate(ChallengeObj);

            tmp[1].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript2 = tmp[1].GetComponent<ChallengeObj>();
            ChallengeObjScript2.InitObj(ChallengeID2, 2);

            tmp[1].SetActive(true);
        }
        if (ChallengeID3 > 0)
        {
            index += 1;
            tmp[2] = Instantiate(ChallengeObj);

            tmp[2].transform.SetParent(ChallengeFather.transform, false);
            ChallengeObjScript3 = tmp[2].GetComponent<ChallengeObj>();
            ChallengeObjScript3.InitObj(ChallengeID3, 3);

            tmp[2].SetActive(true);
        }

        NullObj.SetActive(false);
        if (index >= 3)
        {
            NullObj.SetActive(false);
            bnull = true;
        }
        else
        {
            GameObject obj = Instantiate(NullObj);

            obj.transform.SetParent(ChallengeFather.transform, false);

            obj.SetActive(true);
            bnull = false;
        }
    }

    public void AddNull()
    {
        // Re-reads the stored IDs rather than the cached fields, so a slot emptied since OnStart
        // counts as free.
        if (bnull == true)
        {
            bnull = false;

            int i1 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID1", 0);
            int i2 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID2", 0);
            int i3 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID3", 0);

            if (i1 == 0 || i2 == 0 || i3 == 0)
            {
                GameObject obj = Instantiate(NullObj);

                obj.transform.SetParent(ChallengeFather.transform, false);
                obj.SetActive(true);
            }
        }
    }

    public void Resbtn2()
    {
        // Cards exist only for slots filled in OnStart, hence the null checks.
        if (ChallengeObjScript1 != null) ChallengeObjScript1.Resbtn2();
        if (ChallengeObjScript2 != null) ChallengeObjScript2.Resbtn2();
        if (ChallengeObjScript3 != null) ChallengeObjScript3.Resbtn2();
    }

    public void setChallengeID()
    {
        int iopen = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeOpen", 0);

        // When challenges are not opened, all three IDs keep their default 0, so OnStart creates
        // no cards and shows only the placeholder. A zero or negative stored ID likewise leaves
        // its slot empty.
        if (iopen == 0) return;

        int id1 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID1", 0);

        if (id1 > 0)
        {
            ChallengeID1 = id1;
        }

        int id2 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID2", 0);

        if (id2 > 0)
        {
            ChallengeID2 = id2;
        }

        int id3 = Singleton<DataManager>.Instance.GetDBKey("DB_ChallengeID3", 0);

        if (id3 > 0)
        {
            ChallengeID3 = id3;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {

    }

    IEnumerator Call_Quit(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");

        LevelSceneUI.action.ResChallenge();

        CloseUI(false);
    }

    public void Quit()
    {
        // Ignored while DataManager.bClick is false; the coroutine delay lets the press animation
        // play before the panel closes.
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
       StartCoroutine(Call_Quit(DataManager.btnAnimationTime));
    }

}
