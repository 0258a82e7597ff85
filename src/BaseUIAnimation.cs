/*
 * Drives the game's UI and board animations with DOTween tweens and coroutines, from one
 * persistent MonoBehaviour reached through the static action field. Panels slide in and out of a
 * "Panel" child while a "mask" image fades, and every exit path ends in End, which closes the UI
 * type through UIManager and then, based on DataManager flags, opens the next panel or changes
 * scene. Win stars, award pop-ups, flying candies and shuffles are built from timed chains: each
 * step is given a delay equal to when the one before it finishes, or is started from an OnComplete
 * callback. Award pop-ups share the bgmaskObj and propNum fields, so the first award of a batch
 * must create the mask before the later ones parent to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// Kept as one instance that survives scene loads, so other scripts can call it through
/// BaseUIAnimation.action.
/// </summary>
public class BaseUIAnimation : MonoBehaviour
{
    /// <summary>
    /// 游戏
    /// </summary>
    public static BaseUIAnimation action;
    /// <summary>
    /// Number used in the sound name for the next win star ("ui_winStar_" + this value); it is
    /// raised by one per star and reset to 1 by StartAnimation_CenterUI and ReadWinStart.
    /// </summary>
    public static int iparUI_winStar = 1;
    /// <summary>
    /// Running X offset for the win stars: _StartAnimation_WinUI sets it to -188 per star and each
    /// PlayStar adds 188 back, so with three stars it goes -564, -376, -188, 0.
    /// </summary>
    public static int WinStarX = -564;

    public void Start()
    {
        // Awake runs before Start, so in most cases action already holds this object here and
        // nothing changes.
        if (action)
        {
            return;
        }
        action = this;      
    }
    void Awake()
    {
        // The first instance becomes the persistent singleton; any later copy, such as one loaded
        // again with a scene, destroys its own GameObject.
        if (action == null)
        {
            DontDestroyOnLoad(gameObject);
            action = this;
        }
        else if (action != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Bgmask, AwardImgObj and lightObj_ are the prefabs that IECreatAward instantiates for each
    /// award pop-up.
    /// </summary>
    public GameObject Bgmask, AwardImgObj, lightObj_,BoxRewardObj;
    /// <summary>
    /// Item count of the last ShowProp call, read by HideBuy to decide how long the shared mask
    /// stays.
    /// </summary>
    int propNum;
    /// <summary>
    /// Mask made by the first award of a batch; the light and icon of every later award in that
    /// batch are parented to it, and HideBuy fades and destroys it.
    /// </summary>
    GameObject bgmaskObj;
    /// <summary>
    /// 按钮出场动画
    /// </summary>
    public void CreateButton(GameObject obj,bool bloop=true)
    {
        // From() makes the button grow from scale 0 to its current scale in 0.5 s; with bloop the
        // squash loop starts once the grow finishes.
        if (obj != null)
        {
            if(bloop)
                obj.transform.DOScale(new Vector3(0, 0, 1), 0.5f).From().SetEase(Ease.OutBack).OnComplete(() =>{ButtonPingpong(obj);});
            else
                obj.transform.DOScale(new Vector3(0, 0, 1), 0.5f).From().SetEase(Ease.OutBack);
        }
    }
    /// <summary>
    /// 按钮乒乓循环那1
    /// </summary>
    void ButtonPingpong(GameObject obj)
    {
        // The two tweens overlap into a 2.2 s cycle: squash wide for 1 s, then tall for 1.2 s
        // starting at 1 s, and its completion starts the next cycle, so the loop keeps running for
        // as long as the object takes tweens.
        obj.transform.DOScale(new Vector3(1.04f, 0.95f, 1), 1f).SetEase(Ease.InOutSine);
        obj.transform.DOScale(new Vector3(0.95f, 1.04f, 1), 1.2f).SetEase(Ease.InOutSine).SetDelay(1f).OnComplete(() =>
        {
            ButtonPingpong(obj);
        });
    }
    /// <summary>
    /// 按钮点击动画
    /// </summary>
    public void ClickButton(GameObject obj)
    {
        // Clears DataManager.bClick and sets it back after 0.5 s through SetClickState, then plays
        // the button sound and the bounce scale tweens.
        DataManager.bClick = false;
        SoundController.Sound.playNow("button");
        obj.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.1f);
        obj.transform.DOScale(new Vector3(0.7f, 0.95f, 1), 0.1167f);
        obj.transform.DOScale(new Vector3(0.8f, 0.7f, 1), 0.1167f);
        obj.transform.DOScale(new Vector3(0.75f, 0.85f, 1), 0.083f);
        obj.transform.DOScale(new Vector3(0.8f, 0.8f, 1), 0.083f);
        obj.transform.DOScale(new Vector3(1, 1, 1), 0.334f).SetEase(Ease.OutBounce);
        StartCoroutine(SetClickState());
    }
    /// <summary>
    /// Sets DataManager.bClick back to true 0.5 s after ClickButton cleared it.
    /// </summary>
    IEnumerator SetClickState()
    {
        yield return new WaitForSeconds(0.5f);
        DataManager.bClick = true;
    }
    /// <summary>
    /// Returns a fixed string.
    /// </summary>
    public string bbb()
    {
        return "msgggg";
    }

    public delegate string UserFunctionCB(string res);
    #region 胜利动画

    /// <summary>
    /// Win panel entrance: the same slide-in as StartAnimation.
    /// </summary>
    public void StartAnimation_WIN(GameObject obj)
    {
        StartAnimation(obj);
    }
    /// <summary>
    /// Adds Canvases with overrideSorting to "Panel/bg" (order 2001) and its "WinUI_FacebookShare"
    /// child (order 1001), creating them only if missing, so the next lookups always find one. The
    /// child path must exist or Find returns null and the call throws.
    /// </summary>
    public void StartAnimation_PLAY(GameObject obj)
    {
        StartAnimation(obj);
        GameObject _GameObjFaceBook = obj.transform.Find("Panel").Find("bg").Find("WinUI_FacebookShare").gameObject;
        if (_GameObjFaceBook.GetComponent<Canvas>() == null)
        {
            _GameObjFaceBook.AddComponent<Canvas>();
        }
        Canvas _Canvas_FaceBook = _GameObjFaceBook.GetComponent<Canvas>();
        _Canvas_FaceBook.overrideSorting = true;
        _Canvas_FaceBook.sortingOrder = 1001;
        GameObject _GameObjBg = obj.transform.Find("Panel").Find("bg").gameObject;
        if (_GameObjBg.GetComponent<Canvas>() == null)
        {
            _GameObjBg.AddComponent<Canvas>();
        }
        Canvas _Canvas_bg = _GameObjBg.GetComponent<Canvas>();
        _Canvas_bg.overrideSorting = true;
        _Canvas_bg.sortingOrder = 2001;

        // When the Facebook SDK reports no login, the added canvases are removed at once and the
        // share button is not animated.
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            Destroy_Canvas(obj);
            return;
        }
        // Both tweens move the share button around local Y -211; the second one's completion
        // removes the two canvases, so the sorting override lasts only for the entrance.
        _GameObjFaceBook.transform.DOLocalMoveY(-211, 0.2f);
        _GameObjFaceBook.transform.DOLocalMoveY(-211, 0.2f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(() =>
             {
                 Destroy_Canvas(obj);
             });
    }
    /// <summary>
    /// Removes the Canvas components from "Panel/bg" and from its "WinUI_FacebookShare" child,
    /// undoing the sorting set up by StartAnimation_PLAY.
    /// </summary>
    public void Destroy_Canvas(GameObject obj)
    {
        GameObject _GameObjBg = obj.transform.Find("Panel").Find("bg").gameObject;
        Canvas _Canvas_bg = _GameObjBg.GetComponent<Canvas>();
        Destroy(_Canvas_bg);

        GameObject _GameObjFaceBook = obj.transform.Find("Panel").Find("bg").Find("WinUI_FacebookShare").gameObject;
        _Canvas_bg = _GameObjFaceBook.GetComponent<Canvas>();
        Destroy(_Canvas_bg);
    }


    /// <summary>
    /// Skipped while ReadyWinUI is open. The panel is put at Y 1500 at once so it stays off-screen
    /// during the short wait before StartAnimation1 runs.
    /// </summary>
    public void StartAnimation(GameObject obj)
    {
        if (ReadyWinUI.action)
        {
            return;
        }
        RectTransform rect = obj.transform.Find("Panel").GetComponent<RectTransform>();
        rect.localPosition = new Vector2(0, 1500);
        StartCoroutine(StartAnimation1(obj));
    }
    /// <summary>
    /// After a 0.01 s wait it sets the main camera's BlurBehind radius to 0.5 if that component
    /// exists; this happens before the second ReadyWinUI check, so the blur is set even when the
    /// slide is then skipped.
    /// </summary>
    public IEnumerator StartAnimation1(GameObject obj)
    {
        yield return new WaitForSeconds(0.01f);
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurBehind>() != null)
        {
            BlurBehind blurCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurBehind>();
            blurCamera.radius = 0.5f;
        }
        if (ReadyWinUI.action)
        {
            yield break;
        }

        // Mask fades to 0.7 alpha in 0.3 s while the panel drops from 1500 to -50 in 0.2 s, then
        // settles up to 0 in 0.1 s, for a small overshoot.
        Image mask = obj.transform.Find("mask").GetComponent<Image>();
        mask.DOFade(0.7f, 0.3f);

        RectTransform rectTrans = obj.transform.Find("Panel").GetComponent<RectTransform>();
        rectTrans.localPosition = new Vector2(0, 1500);
        rectTrans.DOLocalMoveY(-50, 0.2f).SetEase(Ease.OutSine);
        rectTrans.DOLocalMoveY(0, 0.1f).SetEase(Ease.InSine).SetDelay(0.2f);
    }
    /// <summary>
    /// Runs IEClosePlayUI as a coroutine on this object.
    /// </summary>
    public void ClosePlayUI(GameObject obj)
    {
        StartCoroutine(IEClosePlayUI(obj));
    }
    /// <summary>
    /// Waits 0.5 s, then loads GameScene and refreshes LevelSceneUI. When
    /// DataManager.isLocalDataLeve is set it first polls every 0.1 s for as long as
    /// LevelManager.isNetLoadOver stays false, and does the scene change inside the loop.
    /// </summary>
    public IEnumerator IEClosePlayUI(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        if (DataManager.isLocalDataLeve)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (LevelManager.isNetLoadOver)
                {
                    Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
                    LevelSceneUI.action.RefreshUI();
                    yield break;
                }
            }
        }
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
        LevelSceneUI.action.RefreshUI();

    }

    /// <summary>
    /// 退出动效
    /// </summary>
    /// <param name="obj">需要退出的UI对象</param>
    public void ReleaseAnimation(GameObject obj, EnumUIType enumUIType)
    {
        // If SuperSaleUI asked for an OK-close, the flag is used up and End runs at once, with no
        // slide-out and no blur reset.
        if (SuperSaleUI.action && SuperSaleUI.action.bOkClose)
        {
            SuperSaleUI.action.bOkClose = false;
            End(enumUIType);
            return;
        }

        // Removes the camera blur that StartAnimation1 set.
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurBehind>() != null)
        {
            BlurBehind blurCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurBehind>();
            blurCamera.radius = 0f;
        }

        RectTransform rect = obj.transform.Find("Panel").GetComponent<RectTransform>();

        // Panel rises 50 units in 0.1 s, then after that 0.1 s delay drops to -1500 in 0.2 s; End
        // runs when it is off-screen.
        rect.DOLocalMoveY(50, 0.1f).SetEase(Ease.OutSine);

        rect.DOLocalMoveY(-1500, 0.2f).SetEase(Ease.InSine).SetDelay(0.1f).OnComplete(() =>
        {
            End(enumUIType);
        });
    }

    /// <summary>
    /// Closes the given UI after 1.5 s; used only for TipWinUI.
    /// </summary>
    private IEnumerator IEENDS(EnumUIType enumUIType)
    {
        yield return new WaitForSeconds(1.5f);
        Singleton<UIManager>.Instance.CloseUI(enumUIType);
    }

    /// <summary>
    /// Runs after a panel's exit animation: closes the UI type and then chooses what opens next
    /// from DataManager flags. Checks run top to bottom and several end with return, so an earlier
    /// match stops the later ones.
    /// </summary>
    private void End(EnumUIType enumUIType)
    {
        // TipWinUI is not closed here: its bbClose flag is set and the close waits 1.5 s in
        // IEENDS, skipping all the follow-up checks below.
        if (enumUIType == EnumUIType.TipWinUI)
        {
            TipWinUI.action.bbClose = true;
            StartCoroutine(IEENDS(enumUIType));
            return;
        }
        // All other types are closed first; the checks after this only open the next UI or change
        // scene.
        Singleton<UIManager>.Instance.CloseUI(enumUIType);
        // A closed SuperSaleUI goes on to the follow-up checks only when its bClose flag is set.
        if (enumUIType == EnumUIType.SuperSaleUI && !SuperSaleUI.action.bClose)
        {
            return;
        }

        // iSaleKey 3 means closing SaleChinaUI opens PlayUI.
        if (Singleton<DataManager>.Instance.iSaleKey == 3 && enumUIType == EnumUIType.SaleChinaUI)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
            return;
        }
        // The challenge flag is used up and PlayUI opened, but the checks below still run.
        if (Singleton<DataManager>.Instance.bOpenChallengeOpen)
        {
            Singleton<DataManager>.Instance.bOpenChallengeOpen = false;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
        }
        // Closing SignChinaUI: a VIP player with a zero value under today's "DB_RewardChinaVIP_"
        // key gets VipRewardChinaUI and the checks go on; anyone else goes to
        // LevelMapUI.OpenChinaLogic and stops here.
        if (enumUIType == EnumUIType.SignChinaUI)
        {
            if (Singleton<DataManager>.Instance.bvipcn)
            {
                int iDBkey = Singleton<DataManager>.Instance.GetDBKey("DB_RewardChinaVIP_" + Util.GetNowTime_Day());

                if (iDBkey == 0)
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.VipRewardChinaUI);
                }
                else
                {
                    LevelMapUI.action.OpenChinaLogic();
                    return;
                }
            }
            else
            {
                LevelMapUI.action.OpenChinaLogic();
                return;
            }
        }
        //关卡失败中国塞棒棒糖，进关卡界面
        if (Singleton<DataManager>.Instance.bLoseOpenSale && enumUIType == EnumUIType.LoseUI && InitGame.isChina)
        {
            // Counts these lose offers under a key made from "ChinaLoseCount" plus the time
            // string: a count of 0 becomes 1 with sale key 8, a count of 1 becomes 2 with sale key
            // 6, and both open SaleChinaUI and stop; at 2 or more nothing opens here.
            string nowTime = Util.getInterNetTime();
            if (Singleton<DataManager>.Instance.GetDBKey("ChinaLoseCount" + nowTime) < 2)
            {
                if (Singleton<DataManager>.Instance.GetDBKey("ChinaLoseCount" + nowTime) == 0)
                {
                    Singleton<DataManager>.Instance.SaveDBKey("ChinaLoseCount" + nowTime, 1);
                    Singleton<DataManager>.Instance.iSaleKey = 8;
                }
                else
                {
                    Singleton<DataManager>.Instance.SaveDBKey("ChinaLoseCount" + nowTime, 2);
                    Singleton<DataManager>.Instance.iSaleKey = 6;
                }
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
                return;
            }
        }
        //关闭选关弹出棒棒糖，进玩法界面
        if (Singleton<DataManager>.Instance.bCloseSale && enumUIType == EnumUIType.SaleChinaUI && Singleton<DataManager>.Instance.iSaleKey == 4)
        {
            // No return follows, so the checks below still run after BuyLivesChinaUI is opened.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyLivesChinaUI);
        }

        //关卡失败需要弹优惠UI
        if (Singleton<DataManager>.Instance.bLoseOpenSale && enumUIType == EnumUIType.SaleChinaUI)
        {
            //如果是重玩
            if (Singleton<DataManager>.Instance.bLoseOpenSaleReplay)
            {
                //重玩小于2关
                if (DataManager.iSelectNowLv <= 2)
                {
                    DataManager.iSelectNowLv = DataManager.iSelectNowLv;
                    // Replay at level 2 or lower goes straight back into GameScene with the same
                    // level index and clears the lose-sale flag.
                    Singleton<LevelManager>.Instance.iLevelIndex = DataManager.iSelectNowLv;
                    Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
                    Singleton<DataManager>.Instance.bLoseOpenSale = false;
                }
                else
                {
                    // From level 3 up, the level is ended, the level music restored, replay marked
                    // with the current level index, and the level scene loaded.
                    PassLevel.action.overlevelGame();
                    MusicController.Music.ReturnLevelMusic();
                    Singleton<DataManager>.Instance.bReplay = true;
                    Singleton<DataManager>.Instance.iReplay = Singleton<LevelManager>.Instance.iLevelIndex;
                    Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
                    Singleton<DataManager>.Instance.bLoseOpenSale = false;
                }
            }
            //断线重连的话，进选关界面
            else
            {
                // Without a replay the lose-sale flag is cleared and the level scene is loaded.
                Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
                Singleton<DataManager>.Instance.bLoseOpenSale = false;
            }

        }

        //进主页面弹
        if (Singleton<DataManager>.Instance.OpenSaleChina && enumUIType == EnumUIType.PlayUI)
        {
            // Closing PlayUI with OpenSaleChina set opens SaleChinaUI and stops, so the video
            // check below is skipped.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SaleChinaUI);
            return;
        }

        //进主页面视频
        if (Singleton<DataManager>.Instance.b_openGoolgeVideo && enumUIType == EnumUIType.PlayUI)
        {
            // The Google video UI opens only when no China sale took the PlayUI close above.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.GoogleVideoUI);
            return;
        }

        if (Singleton<DataManager>.Instance.bBuyLivesUI && enumUIType == EnumUIType.GoogleVideoUI)
        {
            // After GoogleVideoUI closes, bBuyLivesUI makes the buy-lives panel open next.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyLivesUI);
            return;
        }

        if (Singleton<DataManager>.Instance.OpenSaleChinaAndPlay && enumUIType == EnumUIType.SaleChinaUI)
        {
            // One-shot flag: cleared before GameScene loads, so the next SaleChinaUI close does
            // not start a level.
            Singleton<DataManager>.Instance.OpenSaleChinaAndPlay = false;
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
            return;
        }
        if (enumUIType == EnumUIType.VipRewardChinaUI)
        {
            // After the VIP reward panel closes, the map's China logic runs again; no return, so
            // later checks still apply.
            LevelMapUI.action.OpenChinaLogic();
        }



        if (enumUIType == EnumUIType.PauseUI && Singleton<DataManager>.Instance.bOpenExitUI)
        {
            // The exit request is used up so the exit panel opens only once per request.
            Singleton<DataManager>.Instance.bOpenExitUI = false;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.ExitUI);
        }

        if (enumUIType == EnumUIType.SaleChinaUI)
        {
            // For SaleChinaUI the order is: icloseOpenID 1 opens BuyChinaUI and resets the ID;
            // then sale key 5 opens PlayUI; then key 10 with bBuyok opens the VIP reward; then the
            // one-shot iSaleKeyOpenPlay opens PlayUI. The first match stops.
            if (Singleton<DataManager>.Instance.icloseOpenID > 0)
            {
                if (Singleton<DataManager>.Instance.icloseOpenID == 1)
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyChinaUI);
                    Singleton<DataManager>.Instance.icloseOpenID = 0;
                    return;
                }
            }



            if (Singleton<DataManager>.Instance.iSaleKey == 5)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
                return;
            }
            if (Singleton<DataManager>.Instance.iSaleKey == 10 && Singleton<DataManager>.Instance.bBuyok)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.VipRewardChinaUI);
                return;
            }
            if (Singleton<DataManager>.Instance.iSaleKeyOpenPlay)
            {
                Singleton<DataManager>.Instance.iSaleKeyOpenPlay = false;
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
                return;
            }
        }
        if (enumUIType == EnumUIType.LoveSaleUI && Singleton<DataManager>.Instance.bOpenShopUI)
        {
            // The shop request is used up so BuyGoldUI opens once after LoveSaleUI closes.
            Singleton<DataManager>.Instance.bOpenShopUI = false;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyGoldUI);
        }
        if (enumUIType == EnumUIType.SignUI && Singleton<DataManager>.Instance.bOpenSign)
        {
            // Sign-in panel closing with bOpenSign opens the friends panel and clears the flag.
            Singleton<DataManager>.Instance.bOpenSign = false;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.FriendsUI);
        }
        if (enumUIType == EnumUIType.FriendsUI && Singleton<DataManager>.Instance.bCloseFB)
        {
            Singleton<DataManager>.Instance.bCloseFB = false;
            // Random.Range with ints excludes the upper bound, so iA is 1 to 3999: 1-999 opens
            // LoveSaleUI, 1000-1999 SuperSaleUI, 2000-2999 BuyDaojuLbUI1 and 3000-3999
            // BuyDaojuLbUI2, each about a quarter.
            int iA = UnityEngine.Random.Range(1, 4000);
            if (iA < 1000)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI);
            }
            else if (iA < 2000)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.SuperSaleUI);
            }
            else if (iA < 3000)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI1);
            }
            else if (iA <= 4000)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI2);
            }
        }
        if (enumUIType == EnumUIType.FreeDropsUI)
        {
            // PlayUI opens after FreeDropsUI only when bFreeDrops is false; the flag is cleared in
            // both cases.
            if (!Singleton<DataManager>.Instance.bFreeDrops)
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
            }
            Singleton<DataManager>.Instance.bFreeDrops = false;
        }
        if (enumUIType == EnumUIType.BuyGoldUI && Singleton<DataManager>.Instance.bFreeDrops && LevelMapUI.action)
        {
            // Runs only while a LevelMapUI exists; FreeDropsCount is set to 1 and the skill icon
            // of FreeDropsID is shown on the map.
            Singleton<DataManager>.Instance.FreeDropsCount = 1;
            LevelMapUI.action.ShowSkillIcon(Singleton<DataManager>.Instance.FreeDropsID);
        }
        if (enumUIType == EnumUIType.SignUI)
        {
            // After any SignUI close, the map rechecks VIP state; this runs whether or not
            // FriendsUI opened above.
            LevelMapUI.action.CheckVip();
        }
        if (enumUIType == EnumUIType.VipReward2UI)
        {
            // Closing VipReward2UI lets the map open its sale flow.
            LevelMapUI.action.in_map_openSale();
        }
        //K9视频领取Vip临时奖励
        if (Singleton<DataManager>.Instance.OpenVipTemp)
        {
            // This runs for every closed type that got this far, and the flag is not cleared here,
            // so it opens VipReward2UI on each such close while it stays set.
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.VipReward2UI);
        }
    }

    /// <summary>
    /// Opens PlayUI after 0.5 s.
    /// </summary>
    IEnumerator IEOPEN()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PlayUI);
    }

    /// <summary>
    /// 进入胜利数和星星出现
    /// </summary>
    public void StartAnimation_CenterUI(GameObject obj,bool bpandaImg = false)
    {
        // Uses the shared Win/End slide-in and resets the win-star sound counter to 1.
        StartWinEndPanel(obj);
        iparUI_winStar = 1;
    }

    /// <summary>
    /// Resets the win-star sound counter so the next star plays "ui_winStar_1".
    /// </summary>
    public void ReadWinStart()
    {
        iparUI_winStar = 1;

    }

    /// <summary>
    /// Slides the panel in, then after 0.5 s renders its Canvas through GameLogic's main camera
    /// (ScreenSpaceCamera). iStar must not exceed LGameStar's length, since LGameStar[i] is read
    /// for each star.
    /// </summary>
    public IEnumerator _StartAnimation_WinUI(GameObject obj, int iStar, GameObject parUI_winStar, GameObject[] LGameStar)
    {
        StartAnimation_WIN(obj);
        yield return new WaitForSeconds(0.5f);
        Canvas canvas = obj.transform.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = GameLogic.action.mainCameraS.GetComponent<Camera>();
        float delay = 0;
        WinStarX = (-188) * iStar;
        SoundController.Sound.playNow("ui_win");

        // Stars start 0.8 s apart: each fades in over 0.7 s and scales 5 to 0.9 (0.2 s), 1.1 (0.06
        // s), 1 (0.05 s); with three stars they start at 0, 0.8 and 1.6 s.
        for (int i = 0; i < iStar; i++)
        {
            GameObject star = LGameStar[i];
            star.SetActive(true);
            star.GetComponent<Image>().DOFade(0, 0.7f).From().SetDelay(delay);
            star.transform.localScale = new Vector3(5, 5, 5);
            star.transform.DOScale(new Vector2(0.9f, 0.9f), 0.2f).SetEase(Ease.InOutSine).SetDelay(delay);
            star.transform.DOScale(new Vector2(1.1f, 1.1f), 0.06f).SetEase(Ease.OutSine).SetDelay(delay + 0.2f);
            star.transform.DOScale(new Vector2(1, 1), 0.05f).SetEase(Ease.OutSine).SetDelay(delay + 0.26f);
            StartCoroutine(PlayStar(star, parUI_winStar, LGameStar, i, iStar));

            delay += 0.8f;
        }
    }

    /// <summary>
    /// Waits 0.16 s plus 0.8 s per index so the effect lands near the end of that star's 0.2 s
    /// shrink; it stops if any passed object is gone. index2 is the star count, so only the last
    /// star opens WinUI's next button.
    /// </summary>
    public IEnumerator PlayStar(GameObject obj, GameObject _parUI_winStar, GameObject[] LGameStar, int index, int index2)
    {
        yield return new WaitForSeconds(0.16f + index * 0.8f);
        if (obj == null)
        {
            yield break;
        }
        if (LGameStar == null)
        {
            yield break;
        }
        if (_parUI_winStar == null)
        {
            yield break;
        }
        SoundController.Sound.playNow("ui_winStar_" + iparUI_winStar);
        iparUI_winStar++;
        WinStarX += 188;
        // Instantiate(original, parent, false) is not used; the copy is created at root and then
        // attached to the star keeping its local values.
        GameObject GparUI_winStar = Instantiate(_parUI_winStar);
        GparUI_winStar.transform.SetParent(LGameStar[index].transform, false);
        if (index == index2 - 1 && WinUI.action)
        {
            WinUI.action.OpenNextBtn();
        }
    }


    /// <summary>
    /// Runs _StartAnimation_WinUI as a coroutine on this object.
    /// </summary>
    public void StartAnimation_WinUI(GameObject obj, int iStar, GameObject parUI_winStar, GameObject[] LGameStar)
    {
        StartCoroutine(_StartAnimation_WinUI(obj, iStar, parUI_winStar, LGameStar));
    }

    /// <summary>
    /// Only waits 1 s.
    /// </summary>
    public IEnumerator aa()
    {
        yield return new WaitForSeconds(1);
    }


    /// <summary>
    /// Center panel exit: the shared Win/End slide-out, then End.
    /// </summary>
    public void ReleaseAnimation_CenterUI(GameObject obj, EnumUIType enumUIType)
    {
        ReleaseWinEndPanel(obj, enumUIType);
    }

    /// <summary>
    /// Win panel exit uses the same slide-out and End as the center panel.
    /// </summary>
    public void ReleaseAnimation_WinUI(GameObject obj, EnumUIType enumUIType)
    {
        ReleaseWinEndPanel(obj, enumUIType);

    }

    #endregion

    #region 认证UI动画
    /// <summary>
    /// Real-name check panel enters with the shared Win/End slide-in.
    /// </summary>
    public void StartAnimation_RealNameCheckUI(GameObject obj)
    {
        StartWinEndPanel(obj);
    }

    /// <summary>
    /// Real-name check panel leaves with the shared Win/End slide-out and End.
    /// </summary>
    public void ReleaseAnimation_RealNameCheckUI(GameObject obj, EnumUIType enumUIType)
    {
        ReleaseWinEndPanel(obj, enumUIType);
    }
    #endregion

    #region Win，End通用进退场动画


    /// <summary>
    /// Skipped while ReadyWinUI is open. The mask fades to 0.2 in 0.5 s and the panel slides down
    /// from Y 1500 to where it is placed.
    /// </summary>
    private void StartWinEndPanel(GameObject obj)
    {
        if (ReadyWinUI.action)
        {
            return;
        }
        Image mask = obj.transform.Find("mask").GetComponent<Image>();
        mask.DOFade(0.2f, 0.5f).SetEase(Ease.InSine);

        RectTransform panelRect = obj.transform.Find("Panel").GetComponent<RectTransform>();
        panelRect.DOLocalMoveY(1500, 0.5f).From().SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Not blocked by ReadyWinUI: the mask fades out and the panel drops to Y -1500 in 0.5 s, then
    /// End runs with the given type.
    /// </summary>
    private void ReleaseWinEndPanel(GameObject obj, EnumUIType enumUIType)
    {
        Image mask = obj.transform.Find("mask").GetComponent<Image>();
        mask.DOFade(0, 0.5f).SetEase(Ease.OutSine);

        RectTransform panelRect = obj.transform.Find("Panel").GetComponent<RectTransform>();
        panelRect.DOLocalMoveY(-1500, 0.5f).SetEase(Ease.InSine).OnComplete(() =>
        {
            End(enumUIType);
        });
    }

    /// <summary>
    /// 历史数据点击返回上一UI动画
    /// </summary>
    public void ReadWinEnd()
    {
        // Runs End for ReadyWinUI with no animation, closing it and applying the follow-up checks.
        End(EnumUIType.ReadyWinUI);
    }


    /// <summary>
    /// 装箱子的箱子摇动动画
    /// </summary>
    /// <param name="obj"></param>
    public void BoxShakeAnimation(GameObject obj)
    {
        // IsShaking guards against overlapping shakes; it is cleared only by the last tween's
        // completion.
        Box box = obj.GetComponent<Box>();
        if (box.IsShaking)
        {
            return;
        }
        else
        {
            box.IsShaking = true;

            float moveTimeStep = 0.12f;
            float moveStep = 0.06f;

            // Targets 0.3, 0.2 and 0.1 are absolute local Y values, not offsets from defaultPosY.
            float defaultPosY = obj.transform.localPosition.y;
            float upLoc = 0.3f;
            float downLoc = 0.2f;
            float downLoc2 = 0.1f;

            // Timeline: up 0.00-0.12 s, back 0.12-0.24, down to 0.2 at 0.24-0.36, back 0.30-0.36,
            // to 0.1 at 0.36-0.42, back 0.42-0.48, then the flag clears.
            obj.transform.DOLocalMoveY(upLoc, moveTimeStep);
            obj.transform.DOLocalMoveY(defaultPosY, moveTimeStep).SetDelay(moveTimeStep);

            obj.transform.DOLocalMoveY(downLoc, moveTimeStep).SetDelay(moveTimeStep * 2);
            obj.transform.DOLocalMoveY(defaultPosY, moveStep).SetDelay(moveTimeStep * 2 + moveStep);
            obj.transform.DOLocalMoveY(downLoc2, moveStep).SetDelay(moveTimeStep * 2 + moveStep * 2);
            obj.transform.DOLocalMoveY(defaultPosY, moveStep).SetDelay(moveTimeStep * 2 + moveStep * 3).OnComplete(() => { EndBoxShake(box); });
        }

    }
    /// <summary>
    /// Lets BoxShakeAnimation start a new shake on this box.
    /// </summary>
    private void EndBoxShake(Box box)
    {
        box.IsShaking = false;
    }

    /// <summary>
    /// Pops to 1.2 in 0.2 s, then back to 1 starting at 0.2 s, ending at 0.4 s.
    /// </summary>
    public void BubbleAnimation(GameObject obj)
    {
        float animationTime = 0.2f;
        Vector3 oriSize = new Vector3(1f, 1f, 1f);
        Vector3 upSize = new Vector3(1.2f, 1.2f, 1f);
        obj.transform.DOScale(upSize, animationTime).SetEase(Ease.OutSine);
        obj.transform.DOScale(oriSize, animationTime).SetEase(Ease.InSine).SetDelay(animationTime);
    }

    /// <summary>
    /// Speed values below 4.3 are raised to 4.3, then divided by 5 to get the path duration: 3
    /// gives 0.86 s, 10 gives 2 s.
    /// </summary>
    public void FlyAnimation(GameObject obj, Vector3[] pos, float fspeed, Sprite_cow sprite_cow, bool flagOut, bool isCandy = true)
    {

        var delayFly = 0f;
        if (fspeed < 4.3f)
        {
            fspeed = fspeed + 4.3f - fspeed;
        }
        fspeed = fspeed / 5f;

        // Candies follow a Catmull-Rom path through pos after 0.1 s; other objects start at once
        // and shrink to 0.7 after 0.3 s. Both call EndFly on arrival.
        if (isCandy)
            obj.transform.DOLocalPath(pos, fspeed, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.InSine).OnComplete(() => { EndFly(obj, sprite_cow, flagOut); }).SetDelay(0.1f);
        else
        {
            obj.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.4f).SetEase(Ease.InSine).SetDelay(0.3f);
            obj.transform.DOLocalPath(pos, fspeed + delayFly, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.InSine).OnComplete(() => { EndFly(obj, sprite_cow, flagOut); });
        }
    }
    /// <summary>
    /// Counts the arrival on sprite_cow, then destroys the flying object. Outside wolf levels the
    /// box shakes and, with flagOut, a common level moves the sprite out while other types start
    /// SpriteEat; wolf levels only play the hit sound.
    /// </summary>
    private void EndFly(GameObject candy, Sprite_cow sprite_cow, bool flagOut)
    {
        sprite_cow.FinishSpriteNumber();
        if (Singleton<LevelManager>.Instance.levelTpye != LevelsType.WOLF)
        {
            SoundController.Sound.play("fly_in", 200);
            BoxShakeAnimation(sprite_cow.SpriteTmpBox);
            if (flagOut)
            {
                if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
                {
                    sprite_cow.SpriteMove_Out();
                }
                else
                {
                    StartCoroutine(sprite_cow.SpriteEat());
                    Destroy(candy);
                }
            }
        }
        else
        {
            SoundController.Sound.play("role_boss_wolf_hit", 1000);
        }


        Destroy(candy);
    }


    /// <summary>
    /// 聚合蛋糕动画
    /// </summary>
    public void GatherCakeAnimation(GameObject gameObj, Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut)
    {

        // Scale is set to 0.5, grows to 0.8 in 0.2 s, then wobbles at 0.35, 0.45, 0.55 and 0.65 s
        // and settles at 0.78 s; its completion at 0.88 s hands off to EndCake.
        SoundController.Sound.play("obstacle_appear", 300);
        gameObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var _OpacityValue = 0.8f;
        var _ScaleValue = 0.1f;
        gameObj.transform.DOScale(new Vector3(_OpacityValue, _OpacityValue, 1), 0.2f).SetEase(Ease.OutSine);
        gameObj.transform.DOScale(new Vector3(_OpacityValue - 0.25f, _OpacityValue + 0.25f, 1), _ScaleValue).SetEase(Ease.InSine).SetDelay(0.25f + _ScaleValue);
        gameObj.transform.DOScale(new Vector3(_OpacityValue + 0.2f, _OpacityValue - 0.2f, 1), _ScaleValue).SetEase(Ease.OutSine).SetDelay(0.25f + _ScaleValue * 2);
        gameObj.transform.DOScale(new Vector3(_OpacityValue - 0.1f, _OpacityValue + 0.1f, 1), _ScaleValue).SetEase(Ease.InSine).SetDelay(0.25f + _ScaleValue * 3);
        gameObj.transform.DOScale(new Vector3(_OpacityValue + 0.1f, _OpacityValue - 0.1f, 1), _ScaleValue).SetEase(Ease.OutSine).SetDelay(0.25f + _ScaleValue * 4);
        gameObj.transform.DOScale(new Vector3(_OpacityValue, _OpacityValue, 1), _ScaleValue).SetEase(Ease.InBack).SetDelay(0.25f + 0.03f + _ScaleValue * 5).OnComplete(() => { EndCake(gameObj, pos, row, col, key, sprite_cow, flagOut); });

    }
    /// <summary>
    /// 聚合冰块动画
    /// </summary>
    public void GatherIceAnimation(GameObject gameObj, Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut)
    {
        // Same wobble as the cake around a base scale of 1.5, with a 0.3 s first grow; finishes at
        // 0.88 s and hands off to EndICE.
        gameObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var _OpacityValue = 1.5f;
        var _ScaleValue = 0.1f;
        gameObj.transform.DOScale(new Vector3(_OpacityValue, _OpacityValue, 1), 0.3f).SetEase(Ease.OutSine);
        gameObj.transform.DOScale(new Vector3(_OpacityValue - 0.25f, _OpacityValue + 0.25f, 1), _ScaleValue).SetEase(Ease.InSine).SetDelay(0.25f + _ScaleValue);
        gameObj.transform.DOScale(new Vector3(_OpacityValue + 0.2f, _OpacityValue - 0.2f, 1), _ScaleValue).SetEase(Ease.OutSine).SetDelay(0.25f + _ScaleValue * 2);
        gameObj.transform.DOScale(new Vector3(_OpacityValue - 0.1f, _OpacityValue + 0.1f, 1), _ScaleValue).SetEase(Ease.InSine).SetDelay(0.25f + _ScaleValue * 3);
        gameObj.transform.DOScale(new Vector3(_OpacityValue + 0.1f, _OpacityValue - 0.1f, 1), _ScaleValue).SetEase(Ease.OutSine).SetDelay(0.25f + _ScaleValue * 4);
        gameObj.transform.DOScale(new Vector3(_OpacityValue, _OpacityValue, 1), _ScaleValue).SetEase(Ease.InBack).SetDelay(0.25f + 0.03f + _ScaleValue * 5).OnComplete(() => { EndICE(gameObj, pos, row, col, key, sprite_cow, flagOut); });

    }
    /// <summary>
    /// Passes the gathered object on to PassLevel.Fly with false as the last argument.
    /// </summary>
    void EndICE(GameObject gameObj, Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut)
    {
        PassLevel.action.Fly(gameObj, pos, row, col, key, sprite_cow, flagOut, false);
    }
    /// <summary>
    /// Like EndICE, passes the cake on to PassLevel.Fly with false as the last argument.
    /// </summary>
    void EndCake(GameObject gameObj, Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut)
    {
        PassLevel.action.Fly(gameObj, pos, row, col, key, sprite_cow, flagOut, false);
    }

    /// <summary>
    /// 箱子特效层级设置
    /// </summary>
    public void effectsBox(GameObject SpriteTmpBox)
    {
        // Every child of the box's "particle" node is drawn on the "UI" sorting layer at order 6
        // so it shows above the board; the box is destroyed after 2 s.
        foreach (Transform child in SpriteTmpBox.transform.Find("particle"))
        {
            ParticleSystemRenderer particle = child.GetComponent<ParticleSystemRenderer>();
            particle.sortingLayerName = "UI";
            particle.sortingOrder = 6;
        }
        Destroy(SpriteTmpBox, 2f);
    }

    #endregion

    #region 关卡进场动画
    /// <summary>
    /// 关卡顶部UI的进入
    /// </summary>
    /// <param name="obj"></param>
    public void TopAnimation(GameObject obj)
    {
        // The "render" child shrinks from scale 2 to its own scale over 1 s while its sprite fades
        // in from 0 over 0.5 s.
        obj.transform.Find("render").transform.DOScale(new Vector3(2, 2, 1), 1).From();

        obj.transform.Find("render").transform.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).From();
    }

    /// <summary>
    /// Shrinks "render" to 0 in 0.2 s, then EndTop clears the grid slot and destroys the object.
    /// </summary>
    public void DestroyTopAnimation(GameObject obj, int x, int y)
    {
        obj.transform.Find("render").transform.DOScale(new Vector3(0, 0, 1), 0.2f).SetEase(Ease.OutBack).OnComplete(() => { EndTop(obj, x, y); });
    }
    /// <summary>
    /// Clears TopSpawner's [x, y] slot before destroying the object, so the slot stops pointing to
    /// it.
    /// </summary>
    void EndTop(GameObject obj, int x, int y)
    {
        TopSpawner.spawn.TopObjArray[x, y] = null;
        Destroy(obj);
    }
    /// <summary>
    /// Same shrink as DestroyTopAnimation, but EndTop2 leaves TopSpawner's grid slot as it is.
    /// </summary>
    public void DestroyTopAnimation2(GameObject obj, int x, int y)
    {
        obj.transform.Find("render").transform.DOScale(new Vector3(0, 0, 1), 0.2f).SetEase(Ease.OutBack).OnComplete(() => { EndTop2(obj, x, y); });
    }
    /// <summary>
    /// Destroys the object only; x and y are not used.
    /// </summary>
    void EndTop2(GameObject obj, int x, int y)
    {
        Destroy(obj);
    }

    /// <summary>
    /// A random 0-0.5 s delay staggers coins: each grows from 0 in 0.5 s, waits 0.5 s more, then
    /// moves to pos in 0.5 s. With delay 0.2 it grows 0.2-0.7 s and moves 1.2-1.7 s.
    /// </summary>
    public void GoldAnimation(GameObject obj, Vector3 pos, int iPercentage)
    {
        float delay = UnityEngine.Random.Range(0f, 0.5f);
        obj.transform.localScale = new Vector2(0, 0);
        obj.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(delay);
        obj.transform.DOLocalMove(pos, 0.5f, false).OnComplete(() => { EndGoldAnimation(obj, iPercentage); }).SetDelay(1f + delay);
    }
    /// <summary>
    /// Destroys the coin and lets LevelSceneUI update gold with iPercentage.
    /// </summary>
    public void EndGoldAnimation(GameObject obj, int iPercentage)
    {
        Destroy(obj);
        LevelSceneUI.action.IEUpdateGold(iPercentage);
    }

    /// <summary>
    /// Plays the life sound and pops the image in from scale 0.
    /// </summary>
    public void StarAnimation(Image obj)
    {
        SoundController.Sound.playNow("ui_life");
        obj.transform.DOScale(new Vector3(0, 0, 0), 0.2f).From().SetEase(Ease.OutBack);
    }

    #endregion

    #region 道具界面

    /// <summary>
    /// 背景黑色遮罩
    /// </summary>
    public void OpenSkillblackBackgroundTop(GameObject bgTop)
    {
        // Fades the top background in from alpha 0 through MergeOpenSkillAnmation.
        MergeOpenSkillAnmation(null, null, bgTop);
    }
    /// <summary>
    /// Fades the center background in from alpha 0.
    /// </summary>
    public void OpenSkillblackBackgroundCenter(GameObject bgCenter)
    {
        MergeOpenSkillAnmation(null, null, bgCenter);
    }
    /// <summary>
    /// Fades the lower background in from alpha 0.
    /// </summary>
    public void OpenSkillblackBackgroundDown(GameObject bgDown1)
    {
        MergeOpenSkillAnmation(null, null, bgDown1);
    }
    public void CloseSkillblackBackgroundbgTop(GameObject bgTop)
    {
        MergeCloseSkillAnmation(null, null, bgTop);
    }
    public void CloseSkillblackBackgroundCenter(GameObject bgCenter)
    {
        MergeCloseSkillAnmation(null, null, bgCenter);
    }
    public void CloseSkillblackBackgroundDown(GameObject bgDown1)
    {
        MergeCloseSkillAnmation(null, null, bgDown1);
    }
    /// <summary>
    /// 打开技能特效+放大图标+关闭按钮
    /// </summary>
    public void OpenSkillIcon(GameObject SkillObj, GameObject btn)
    {
        // Pops the skill effect and its close button in, with no background.
        MergeOpenSkillAnmation(SkillObj, btn, null);
    }
    /// <summary>
    /// 关闭技能特效+图标缩小+出现右下角按钮
    /// </summary>
    public void CloseSkillIcon(GameObject SkillObj, GameObject btn)
    {
        MergeCloseSkillAnmation(SkillObj, btn, null);
    }
    //打开技能合并动画
    public void MergeOpenSkillAnmation(GameObject skillObj = null, GameObject btn = null, GameObject bg = null)
    {
        // Each non-null argument animates on its own: the skill grows from 0 in 0.7 s with a
        // bounce and the item sound, the button grows from 0 after a 0.4 s delay, and the
        // background image fades in from 0.
        if (skillObj)
        {
            SoundController.Sound.playNow("item_use");
            skillObj.transform.DOScale(new Vector3(0, 0, 0), 0.7f).From().SetEase(Ease.OutBounce);
        }
        if (btn)
        {
            btn.GetComponent<RectTransform>().DOScale(new Vector3(0, 0, 0), 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.4f);
        }
        if (bg)
        {
            bg.GetComponent<Image>().DOFade(0, 0.5f).From();
        }
    }
    //关闭技能合并动画
    public void MergeCloseSkillAnmation(GameObject SkillObj = null, GameObject btn = null, GameObject bg = null)
    {

    }

    /// <summary>
    /// 挑战模式糖果洗牌
    /// </summary>
    public void CandyShuffle(GameObject obj, Vector3 CenterPos, float fDuration, int x = 0, int y = 0, bool bAuto = false)
    {
        // Gathering point near the top left: X = 2.95 - fSpriteXResolution, Y 5, or Y -5 with
        // bAuto. A random 0-0.5 shift moves it toward the candy's side: left if the candy is left
        // of it, else right.
        Vector3 QTPos = new Vector3(2.65f - DataManager.fSpriteXResolution + 0.3f, 5f, obj.transform.localPosition.z);
        if (bAuto)
            QTPos = QTPos - new Vector3(0f, 10, 0);

        float fx = 0.5f;
        float fA = UnityEngine.Random.Range(0, fx);
        bool bright = true;
        if (obj.transform.localPosition.x > QTPos.x)
            bright = false;

        if (bright)
            QTPos = QTPos - new Vector3(fA, 0, 0);
        else
            QTPos = QTPos + new Vector3(fA, 0, 0);

        // Duration becomes fDuration + Distance / 10 - 0.39: for 1 s and distance 5 it is 1.11 s.
        float Distance = Vector3.Distance(obj.transform.localPosition, QTPos);
        fDuration = fDuration - Distance / 10 * -1 - 0.39f;
        // pos1 and pos2 are arc points from GetCenterPost, so the path curves through them to the
        // gathering point and on to CenterPos.
        Vector3 pos1 = GetCenterPost(obj.transform.localPosition, QTPos, 2f, bright);
        Vector3 pos2 = GetCenterPost(pos1, QTPos, 2f, bright);
        Vector3[] pos = { obj.transform.localPosition, pos1, pos2, QTPos, CenterPos };
        // With bAuto no path tween is started; only the delayed draw-order change below runs.
        if (bAuto)
            pos = new Vector3[] { CenterPos };
        else
            obj.transform.DOLocalPath(pos, fDuration, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.InSine);
        StartCoroutine(_ChangeCandySwitchHigh(x, y));
    }

    /// <summary>
    /// After 0.2 s, raises the candy at [x, y] with ChangeCandySwitchHigh(true, 101), if that slot
    /// is still filled.
    /// </summary>
    IEnumerator _ChangeCandySwitchHigh(int x, int y)
    {
        yield return new WaitForSeconds(0.2f);
        if (CandySpawner.spawn.CandyObjArray[x, y])
        {
            CandySpawner.spawn.CandyObjArray[x, y].ChangeCandySwitchHigh(true, 101);
        }
    }

    /// <summary>
    /// The candy at [x, y] is raised at once, then flies through a point near the top left jittered
    /// by up to 0.5 on both axes, an arc point, and ToPos. Duration is fDuration plus the straight
    /// distance to ToPos over 10: 0.5 s and 6 units give 1.1 s.
    /// </summary>
    public void CandyShuffleOut(GameObject obj, Vector3 ToPos, float fDuration, int x, int y, bool bauto = false)
    {
        CandySpawner.spawn.CandyObjArray[x, y].ChangeCandySwitchHigh(true, 101);
        Vector3 QTPos = new Vector3(2.65f - DataManager.fSpriteXResolution, DataManager.fSpriteYResolution - 2f, obj.transform.localPosition.z);
        float fx = 0.5f;
        float fA = UnityEngine.Random.Range(-fx, fx);
        float fB = UnityEngine.Random.Range(-fx, fx);
        QTPos += new Vector3(fA, fB, 0);
        bool bright = true;
        if (QTPos.x > ToPos.x)
            bright = false;
        Vector3 pos2 = GetCenterPost(QTPos, ToPos, 2f, bright);
        Vector3[] pos = { obj.transform.localPosition, QTPos, pos2, ToPos };
        if (bauto)
        {
        }
        float Distance = Vector3.Distance(obj.transform.localPosition, ToPos);
        fDuration = fDuration - Distance / 10 * -1;
        obj.transform.DOLocalPath(pos, fDuration, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.InSine);
    }

    /// <summary>
    /// Returns a point off the midpoint of Start and End: the half-vector from Start to the
    /// midpoint is turned 90 degrees and divided by r. Start (0,0), End (4,0), r 2 gives (2, 1, -2)
    /// with orientation true and (2, -1, -2) with false; Z is always -2.
    /// </summary>
    public Vector3 GetCenterPost(Vector3 Start, Vector3 End, float r, bool _bOrientation)
    {
        float a = 0;
        float b = 0;
        float c = 0;
        float d = 0;
        c = (Start.x + End.x) / 2;
        d = (Start.y + End.y) / 2;
    
        a = c - Start.x;
        b = d - Start.y;
        float lastY = 0;
        lastY = a;
        if (_bOrientation)
        {
            a = b / r;
            b = -lastY / r;
        }
        else
        {
            a = -b / r;
            b = lastY / r;
        }
        a = c - a;
        b = d - b;
        return new Vector3(a, b, -2f);
    }

    /// <summary>
    /// Plays the menu sound, sets the Animator's "show" bool, clears "hide" and clears
    /// LevelSceneUI.Opening right away.
    /// </summary>
    public void LevelOpenBtn(GameObject ExtendObj, GameObject obj1, GameObject obj2, GameObject obj3, GameObject obj4, GameObject obj5)
    {

        SoundController.Sound.playNow("button_menu_show");
        Animator anim = ExtendObj.GetComponent<Animator>();
        anim.SetBool("show", true);
        anim.SetBool("hide", false);
        EndHideBtn();
    }

    /// <summary>
    /// Reverse of LevelOpenBtn: sets "hide", clears "show", plays the same sound and clears
    /// Opening.
    /// </summary>
    public void LevelHideBtn(GameObject ExtendObj, GameObject obj1, GameObject obj2, GameObject obj3, GameObject obj4, GameObject obj5)
    {
        SoundController.Sound.playNow("button_menu_show");
        Animator anim = ExtendObj.GetComponent<Animator>();
        anim.SetBool("show", false);
        anim.SetBool("hide", true);
        EndHideBtn();
    }
    /// <summary>
    /// Clears LevelSceneUI.Opening.
    /// </summary>
    public void EndHideBtn()
    {
        LevelSceneUI.Opening = false;
    }
    #endregion


    /// <summary>
    /// The zero-length fade sets alpha to 0 before the 0.5 s fade to 1.
    /// </summary>
    public void OpenBgFrozen(GameObject obj)
    {
        obj.SetActive(true);
        obj.transform.GetComponent<Image>().DOFade(0, 0f);
        obj.transform.GetComponent<Image>().DOFade(1, 0.5f).SetEase(Ease.InSine);
    }
    /// <summary>
    /// Fades out in 0.5 s, then EndFrozen deactivates the object.
    /// </summary>
    public void CloseBgFrozen(GameObject obj)
    {
        obj.transform.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.OutSine).OnComplete(() => { EndFrozen(obj); });
    }
    /// <summary>
    /// Deactivates the frozen background once its fade-out has finished.
    /// </summary>
    void EndFrozen(GameObject obj)
    {
        obj.SetActive(false);
    }
    #region 显示LoadingUI
    /// <summary>
    /// Shows the loading UI without animation.
    /// </summary>
    public void ShowLoadingSceneUI(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void EndShowLoadingSceneUI(GameObject obj)
    {
    }

    /// <summary>
    /// Hides the loading UI without animation.
    /// </summary>
    public void HideLoadingSceneUI(GameObject obj)
    {
        obj.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Starts at 0.1, grows to 1.3 in 0.2 s, then settles to 1 in 0.1 s.
    /// </summary>
    public void BoxCreateAnimation(GameObject obj)
    {
        obj.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        obj.SetActive(true);
        obj.transform.DOScale(new Vector2(1.3f, 1.3f), 0.2f);
        obj.transform.DOScale(new Vector2(1f, 1f), 0.1f).SetDelay(0.2f);
    }

    //显示道具的方法根据道具的数量
    public void ShowProp(List<int> Ltype, List<int> Lnum, GameObject obj)
    {
        // One layout per count from 1 to 6; other counts show nothing. Lnum needs at least as many
        // entries as Ltype. Items appear 0.4-0.5 s apart starting at 0.1 s, and only the first,
        // which shows earliest, creates the shared mask the rest are parented to.
        propNum = Ltype.Count;
        if (propNum == 1)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(0, 150, 0), 0.1f, true);

        }
        else if (propNum == 2)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(-150, 150, 0), 0.1f, true);
            CreatAward(obj, Ltype[1], Lnum[1], new Vector3(150, 150, 0), 0.5f);
        }
        else if (propNum == 3)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(-250, 150, 0), 0.1f, true);
            CreatAward(obj, Ltype[1], Lnum[1], new Vector3(0, 150, 0), 0.5f);
            CreatAward(obj, Ltype[2], Lnum[2], new Vector3(250, 150.5f, 0), 1f);
        }
        else if (propNum == 4)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(-150, 250, 0), 0.1f, true);
            CreatAward(obj, Ltype[1], Lnum[1], new Vector3(150, 250, 0), 0.5f);
            CreatAward(obj, Ltype[2], Lnum[2], new Vector3(-150, 0, 0), 1f);
            CreatAward(obj, Ltype[3], Lnum[3], new Vector3(150, 0, 0), 1.5f);
        }
        else if (propNum == 5)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(-250, 250, 0), 0.1f, true);
            CreatAward(obj, Ltype[1], Lnum[1], new Vector3(0, 250, 0), 0.5f);
            CreatAward(obj, Ltype[2], Lnum[2], new Vector3(250, 250, 0), 1f);
            CreatAward(obj, Ltype[3], Lnum[3], new Vector3(-150, 0, 0), 1.5f);
            CreatAward(obj, Ltype[4], Lnum[4], new Vector3(150, 0, 0), 2f);
        }
        else if (propNum == 6)
        {
            CreatAward(obj, Ltype[0], Lnum[0], new Vector3(-250, 250, 0), 0.1f, true);
            CreatAward(obj, Ltype[1], Lnum[1], new Vector3(0, 250, 0), 0.5f);
            CreatAward(obj, Ltype[2], Lnum[2], new Vector3(250, 250, 0), 1f);
            CreatAward(obj, Ltype[3], Lnum[3], new Vector3(-250, 0, 0), 1.5f);
            CreatAward(obj, Ltype[4], Lnum[4], new Vector3(0, 0, 0), 2f);
            CreatAward(obj, Ltype[5], Lnum[5], new Vector3(250, 0, 0), 2.5f);
        }
    }
    /// <summary>
    /// 生成一条道具的方法
    /// </summary>
    public void CreatAward(GameObject obj, int type, int num, Vector3 pos, float fTime = 0.1f, bool bAddMask = false)
    {
        // Runs IECreatAward as a coroutine on this object.
        StartCoroutine(IECreatAward(obj, type, num, pos, fTime, bAddMask));
    }
    /// <summary>
    /// When obj is null, the first open UI in the list below becomes the parent; if none is open
    /// obj stays null and the name check below throws.
    /// </summary>
    IEnumerator IECreatAward(GameObject obj, int type, int num, Vector3 pos, float fTime, bool bAddMask = false)
    {
        #region 获取当前UI的对象
        if (obj == null)
        {
            if (BuyDaojuLbUI1.action)
                obj = BuyDaojuLbUI1.action.gameObject;
            else if (BuyDaojuLbUI2.action)
                obj = BuyDaojuLbUI2.action.gameObject;
            else if (BuyGoldSaleUI.action)
                obj = BuyGoldSaleUI.action.gameObject;
            else if (BuySaleUI.action)
                obj = BuySaleUI.action.gameObject;
            else if (SuperSaleUI.action)
                obj = SuperSaleUI.action.gameObject;
            else if (BuyGoldUI.action)
                obj = BuyGoldUI.action.gameObject;
            else if (SignUI.action)
                obj = SignUI.action.gameObject;
            else if (BuySkillUI.action)
                obj = BuySkillUI.action.gameObject;
            else if (BuyChinaUI.action)
                obj = BuyChinaUI.action.gameObject;
            else if (SaleChinaUI.action)
                obj = SaleChinaUI.action.gameObject;
            else if (WinUI.action)
                obj = WinUI.action.gameObject;
            else if (SignChinaUI.action)
                obj = SignChinaUI.action.gameObject;
            else if (FreeDropsChinaUI.action)
                obj = FreeDropsChinaUI.action.gameObject;
        }
        #endregion

        #region 处理上调的问题

        // bErFlag is set for LevelMap parents and picks the smallest scale; bFlag is set while any
        // listed UI is open, picks full scale and sets iUp to 0. bErFlag is checked first where
        // both are set.
        bool bFlag = false;
        bool bErFlag = false;
        int iUp = 10;
        if (obj.name.LastIndexOf("LevelMap") >= 0)
        {
            bErFlag = true;
        }
        if (ChallengeUI.action || PlayUI.action || BuyChinaUI.action || FreeDropsChinaUI.action || WinUI.action || SignChinaUI.action || CdKeyUI.action || BuySkillUI.action || SaleChinaUI.action || SignUI.action || LotteryUI.action || BuyGoldSaleUI.action || BuyChinaUI.action || BuyDaojuLbUI1.action || BuyDaojuLbUI2.action || SuperSaleUI.action || BuySaleUI.action || BuyGoldUI.action)
        {
            bFlag = true;
        }
        if (bFlag)
        {
            iUp = 0;
        }
        #endregion
        yield return new WaitForSeconds(fTime);
        if (bAddMask)
        {
            //背景遮罩
            bgmaskObj = Instantiate(Bgmask);
            bgmaskObj.transform.GetComponent<CanvasGroup>().alpha = 1f;
            bgmaskObj.transform.GetComponent<Image>().DOFade(0.5f, 0.5f);
            if (SignUI.action)
            {
            }
            bgmaskObj.transform.SetParent(obj.transform);
            if (WinUI.action || SaleChinaUI.action || SignChinaUI.action)
            {
                bgmaskObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            if (BuySkillUI.action)
            {
                bgmaskObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            bgmaskObj.transform.localPosition = new Vector3(0, 0, 0);
            if (bErFlag)
            {
                bgmaskObj.transform.localPosition = new Vector3(0, iUp, 0);//地图界面的位置稍微高点
            }
            else if(LotteryUI.action)
            {
                bgmaskObj.transform.localPosition = new Vector3(0,0, 0);
            }
        }

        //光
        var lightObj = Instantiate(lightObj_);
        // The light goes at pos, or iUp above the mask's center at 0.1 scale on the map; it is 1
        // under a listed UI and 0.01 otherwise, and is destroyed after 1 s.
        lightObj.transform.SetParent(bgmaskObj.transform);
        lightObj.transform.localPosition = pos;
        if (bErFlag)
        {
            lightObj.transform.localPosition = new Vector3(0, iUp, 0);//地图界面的位置稍微高点
            lightObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        else if (bFlag)
        {
            lightObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            lightObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }

        //道具图标
        var _Obj = Instantiate(AwardImgObj);
        _Obj.transform.SetParent(bgmaskObj.transform);
        if (bErFlag)
        {
            _Obj.transform.localPosition = new Vector3(0, iUp, 0);//地图界面的位置稍微高点
            _Obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        else if (bFlag)
        {
            _Obj.transform.localPosition = pos;
            _Obj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            _Obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
        // The icon comes from "Img/ShowIcon/boosters_icon_" plus the type. A count of 0 hides the
        // number; -24 and -2 are shown as "+1".
        _Obj.GetComponent<Image>().sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + type, 284, 200);
        if (num == 0)
        {
            _Obj.transform.Find("num").gameObject.SetActive(false);
        }
        else
        {
            if (num == -24 || num == -2)
            {
                num = 1;
            }
            _Obj.transform.Find("num").GetComponent<Text>().text = "+" + num;
        }
        // Assumes the AwardImgObj prefab has a Canvas; overrideSorting lets the icon draw with its
        // own sort order.
        Canvas _Canvas = _Obj.transform.GetComponent<Canvas>();
        _Canvas.overrideSorting = true;
        if (bErFlag)
        {
            _Obj.transform.localScale = Vector3.zero;
            // Three 0.3 s steps, overshoot, undershoot, then rest (0.15, 0.08, 0.1 here), with the
            // "num" child following 0.1 s later; the two branches below use 1.5/0.8/1 and
            // 0.015/0.008/0.01. HideBuy runs when the sequence ends.
            var ts = DOTween.Sequence();
            ts.Append(_Obj.transform.DOScale(0.15f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(0.15f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(0.08f, 0.3f).SetEase(Ease.InSine)).Join(_Obj.transform.FindChild("num").DOScale(0.08f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(0.1f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(0.1f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).OnComplete(() =>
            {
                HideBuy(_Obj, fTime, propNum);
            });
        }
        else if (bFlag)
        {
            _Obj.transform.localScale = Vector3.zero;
            Debug.Log("道具大小1=" + _Obj.transform.localScale);
            var ts = DOTween.Sequence();
            ts.Append(_Obj.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(1.5f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(0.8f, 0.3f).SetEase(Ease.InSine)).Join(_Obj.transform.FindChild("num").DOScale(0.8f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(1f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(1f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).OnComplete(() =>
            {
                HideBuy(_Obj, fTime, propNum);
            });
        }
        else
        {
            _Obj.transform.localScale = Vector3.zero;
            var ts = DOTween.Sequence();
            ts.Append(_Obj.transform.DOScale(0.015f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(0.015f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(0.008f, 0.3f).SetEase(Ease.InSine)).Join(_Obj.transform.FindChild("num").DOScale(0.008f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).Append(_Obj.transform.DOScale(0.01f, 0.3f).SetEase(Ease.OutSine)).Join(_Obj.transform.FindChild("num").DOScale(0.01f, 0.3f).SetDelay(0.1f).SetEase(Ease.OutSine)).OnComplete(() =>
            {
                HideBuy(_Obj, fTime, propNum);
            });
        }

        Destroy(lightObj, 1);
    }
    //关闭方法
    public void HideBuy(GameObject obj, float Ftime, float propNum)
    {
        // Fade starts after 0.5 s per item plus 0.5 s and the mask is destroyed 1 s later: with
        // three items it fades at 2 s and is gone at 3 s. Every award calls this, each time on the
        // current bgmaskObj.
        bgmaskObj.transform.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetDelay(0.5f * propNum + 0.5f);
        Destroy(bgmaskObj, 0.5f * propNum + 1.5f);
    }

    /// <summary>
    /// 关卡卡牌翻转
    /// </summary>
    public void fanpai(GameObject obj)
    {
        // Flattens to scale Y 0 in 0.16 s, waits 0.32 s, then opens back to 1 in 0.16 s, 0.64 s in
        // total.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(obj.transform.DOScaleY(0, 0.16f).SetEase(Ease.OutSine)).Append(obj.transform.DOScaleY(1f, 0.16f).SetEase(Ease.OutSine).SetDelay(0.32f));
    }

    public void LibaoUI()
    {
        // iValue is 1 to 599. Each lower band opens its offer only if its flag is set, then clears
        // the flag; otherwise the value falls to the next band. With SuperSale off and bUI1 on, 50
        // opens BuyDaojuLbUI1, and any value not taken opens LoveSaleUI.
        int iValue = UnityEngine.Random.Range(1, 600);
        if (iValue < 100 && DataManager.SuperSale)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SuperSaleUI);
            DataManager.SuperSale = false;
        }
        else if (iValue < 200 && DataManager.bUI1)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI1);
            DataManager.bUI1 = false;
        }
        else if (iValue < 300 && DataManager.bUI2)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuyDaojuLbUI2);
            DataManager.bUI2 = false;
        }
        else if (iValue <= 600)
        {
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoveSaleUI);
        }
    }
}
