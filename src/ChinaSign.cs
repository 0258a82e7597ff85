/*
 * Shows one day tile of a sign-in calendar. SetDay fills in the day number and builds one reward
 * icon per entry of that day's row in dDataSignchina. SetState marks the day either at once or
 * with a pop animation, which is followed by a particle burst and a swap from right1 to right2.
 * mingtian shows right1 instead of right2, either at once or after a delay with the same bounce.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChinaSign : MonoBehaviour {
    public Sprite SevImg;

    public Text NumText;
    public Text okNumText;

    public GameObject OkNumber;

    public GameObject right1;
    public GameObject right2;

    public GameObject RewardObj;
    public GameObject RewardObjF;
    public GameObject Parsign;

    int iDay = 1;

    // Use this for initialization
    void Start () {
		
	}
	
    public void SetDay(int index)
    {
        iDay = index;
        NumText.text = index.ToString();
        okNumText.text = index.ToString();

        if (index == 7)
        {
            // Day 7 alone gets the alternate background sprite.
            GetComponent<Image>().sprite = SevImg;
        }

        string sIcon = Singleton<DataManager>.Instance.dDataSignchina[index.ToString()]["icon"];
        string sNumber = Singleton<DataManager>.Instance.dDataSignchina[index.ToString()]["inumber1"];

        // The icon and inumber1 fields are '|'-separated lists paired by position. For example,
        // icon "3|5" with inumber1 "1|2" gives two rewards: icon 3 x1 and icon 5 x2.
        for (int i=0;i< sIcon.Split('|').Length;i++)
        {
            GameObject obj = Instantiate(RewardObj);
            obj.transform.SetParent(RewardObjF.transform, false);
            obj.SetActive(true);

            ChinaSign1 s = obj.GetComponent<ChinaSign1>();

            s.SetSig(int.Parse(sIcon.Split('|')[i]), int.Parse(sNumber.Split('|')[i]));
        }

        // Exactly two rewards shift the container 50 units right and overlap the cells with -130
        // spacing; any other count keeps the layout set in the scene.
        if (sIcon.Split('|').Length == 2)
        {
            RewardObjF.transform.localPosition = RewardObjF.transform.localPosition + new Vector3(50, 0, 0);
            RewardObjF.GetComponent<GridLayoutGroup>().spacing = new Vector2(-130, 0);
        }
    }

    public void SetState(bool b,bool ban = false)
    {
        if (ban)
        {
            // Starting from scale 0, the sequence pops to 1.2, dips to 0.9 and settles at 1 over
            // 0.4 seconds, then parshow runs.
            OkNumber.transform.localScale = new Vector3(0, 0, 1);
            OkNumber.SetActive(true);
            Sequence spriteSequence = DOTween.Sequence();
            spriteSequence.Append(OkNumber.transform.DOScale(1.2f, 0.2f))
                .Append(OkNumber.transform.DOScale(0.9f, 0.1f))
                .Append(OkNumber.transform.DOScale(1f, 0.1f))
                .OnComplete(parshow);
        }
        else
        {
            if (b)
            {
                right2.SetActive(true);
            }
            OkNumber.SetActive(b);
        }
    }

    void parshow()
    {
        GameObject obj = Instantiate(Parsign);
        obj.transform.SetParent(transform, false);
        obj.transform.GetComponent<ParticleSystem>().Play();

        Debug.Log("1111223" + obj.transform.localScale);

        // The particle clone is removed after 1 second, while finesShow waits 1.5 seconds before
        // swapping the markers.
        Destroy(obj, 1f);
        

        StartCoroutine(finesShow());
               

    }
    IEnumerator finesShow()
    {
        yield return new WaitForSeconds(1.5f);
        right1.SetActive(false);
        right2.SetActive(true);

        right2.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        Sequence ts = DOTween.Sequence();
        ts.Append(right2.transform.DOScale(0.8f, 0.2f))
                .Append(right2.transform.DOScale(1.1f, 0.1f))
                .Append(right2.transform.DOScale(1f, 0.1f));

        right2.transform.GetComponent<Image>().DOFade(1f, 0.5f);
    }

    public void mingtian(bool ban = false)
    {
        if (ban == false)
        {
            right1.SetActive(true);
            right2.SetActive(false);
        }
        else
        {
            StartCoroutine(mingtianShow());
        }
    }
    /// <summary>
    /// The 2.5 second wait counts from the mingtian call. The marker then bounces from 1.5 through
    /// 0.8 and 1.1 to 1 and fades to full opacity.
    /// </summary>
    IEnumerator mingtianShow()
    {
        yield return new WaitForSeconds(2.5f);
        right1.SetActive(true);
        right2.SetActive(false);

        right1.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        Sequence ts = DOTween.Sequence();
        ts.Append(right1.transform.DOScale(0.8f, 0.2f))
                .Append(right1.transform.DOScale(1.1f, 0.1f))
                .Append(right1.transform.DOScale(1f, 0.1f));

        right1.transform.GetComponent<Image>().DOFade(1f, 0.5f);

    }
    // Update is called once per frame
    void Update () {
		
	}
}
