/*
 * Shows the level goal just before play starts. It closes after iCloseTime seconds, or on a mouse
 * click once the countdown reaches zero, whichever comes first. Closing sets
 * PassLevel.isLevelStart and starts the guide when isOpenGuide is set. bClose keeps the close
 * steps from running twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReadyGoUI : BaseUI
{
    public Text TextRemark;
    /// <summary>
    /// Static, so it is shared by all instances; OnStart resets it to 2 on each open.
    /// </summary>
    static int iCountTime = 2;
    bool bClose = false;
    float iCloseTime = 3.0f;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.ReadyGoUI;
    }


    public void InitLanguageFont()
    {
        int iType = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect["" + Singleton<LevelManager>.Instance.iLevelIndex]["type"].ToString());
        Singleton<DataManager>.Instance.SetLanguageFont(TextRemark, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "Level_Type_" + iType);
        string str = Singleton<DataManager>.Instance.dDataLanguage["Level_Type_" + iType][DataManager.Language];
        // Only types 0 to 4 and 7 fill %s with iNumber here.
        if (iType <= 4 || iType == 7)
        {
            int number = int.Parse(Singleton<DataManager>.Instance.dDataLevelSelect["" + Singleton<LevelManager>.Instance.iLevelIndex]["iNumber"].ToString());
            str = str.Replace("%s", "" + number);
        }
        str = str.Replace("BR", "\n");
        TextRemark.text = str;
    }


    /// <summary>
    /// ui开始事件
    /// </summary>
    public override void OnStart()
    {
        InitLanguageFont();
        // Sets x to half the screen height and keeps the current y and z.
        transform.localPosition = new Vector3(Screen.height / 2f, transform.localPosition.y, transform.localPosition.z);
        iCountTime = 2;
        StartCoroutine(IEClose());
        StartCoroutine(CountTime());
    }

    public IEnumerator CountTime()
    {
        // Starting from 2, this reaches 0 after about 2 seconds, so clicks count from then on,
        // before the 3-second timed close.
        while (iCountTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
            iCountTime--;
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    public IEnumerator IEClose()
    {
        yield return new WaitForSeconds(iCloseTime);
        // Skipped when a click has already closed the panel.
        if (bClose == false)
        {
            bClose = true;
            PassLevel.isLevelStart = true;
            CloseUI();
            if (Singleton<LevelManager>.Instance.isOpenGuide)
            {
                Guide.action.StartGuide();
            }
        }

    }

    /// <summary>
    /// 操作图形
    /// </summary>
    public void Update()
    {

        if (bClose == false)
        {
            CandySelecter();
        }
    }

    //糖果操作
    private void CandySelecter()
    {
        if (Input.GetMouseButtonDown(0))
        {

            // Clicks before the countdown ends are ignored.
            if (iCountTime > 0)
            {
                return;
            }
            // Set first so that Update stops polling and IEClose skips its own close.
            bClose = true;
            PassLevel.isLevelStart = true;
            CloseUI();
            if (Singleton<LevelManager>.Instance.isOpenGuide)
            {
                Guide.action.StartGuide();
            }
        }
    }

    /// <summary>
    /// 初始化脚本
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    /// <summary>
    /// 释放脚本
    /// </summary>
    protected override void OnRelease()
    {
        base.OnRelease();
    }
}
