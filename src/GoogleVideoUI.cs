/*
 * Offers a free life for watching a rewarded video. A tap waits for the button animation, then
 * shows the video if AdService reports one is ready; otherwise it goes straight to the failure
 * result. Success bumps a saved counter and adds one power. Failure, or closing the screen, sets
 * DataManager.bBuyLivesUI so the lives purchase screen is opened instead. Every path ends with
 * CloseUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Ads;

/// <summary>
/// 看视频领生命：没有生命时弹出。看完视频送 1 点体力（每天最多 3 次，GGVideoCallBack 计数）；
/// 没有视频可看或玩家关闭时，关掉后打开生命购买界面（DataManager.bBuyLivesUI）
/// </summary>
public class GoogleVideoUI : BaseUI
{
    public static GoogleVideoUI action;
    public GameObject CloseBtn;
    public GameObject VideoBtn;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.GoogleVideoUI;
    }

    public override void OnStart()
    {
        action = this;
        BaseUIAnimation.action.CreateButton(VideoBtn.gameObject, true);
    }

    public void ClickVideo()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(VideoBtn.gameObject);
        StartCoroutine(Call_Video(DataManager.btnAnimationTime));
    }

    IEnumerator Call_Video(float time)
    {
        yield return new WaitForSeconds(time);
        if (AdService.IsVideoReady())
        {
            AdService.ShowVideo(OnVideoResult);
        }
        else
        {
            OnVideoResult(false);
        }
    }

    void OnVideoResult(bool bOk)
    {
        if (bOk)
        {
            // The counter key is GGVideoCallBack plus the string from Util.getInterNetTime, so
            // each distinct time string keeps its own count; a missing key reads as 0.
            string sTime = Util.getInterNetTime();
            int iCount = Singleton<DataManager>.Instance.GetDBKey("GGVideoCallBack" + sTime, 0);
            Singleton<DataManager>.Instance.SaveDBKey("GGVideoCallBack" + sTime, iCount + 1);
            Singleton<UserManager>.Instance.addPower(1, true);
            // LevelSceneUI.action may be unset, and the refresh runs only when it exists.
            if (LevelSceneUI.action)
            {
                LevelSceneUI.action.RefreshUI();
            }
        }
        else
        {
            // 没有视频：改为打开生命购买
            Debug.Log("GoogleVideoUI: no video ready");
            Singleton<DataManager>.Instance.bBuyLivesUI = true;
        }
        CloseUI(false);
    }

    public void CloseVideoUI()
    {
        if (!DataManager.bClick) return;
        BaseUIAnimation.action.ClickButton(CloseBtn.gameObject);
        StartCoroutine(Call_CloseVideoUI(DataManager.btnAnimationTime));
    }

    IEnumerator Call_CloseVideoUI(float time)
    {
        yield return new WaitForSeconds(time);
        Singleton<DataManager>.Instance.bBuyLivesUI = true;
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
