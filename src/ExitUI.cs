/*
 * Runs the exit confirmation dialog, whose text and outcome depend on DataManager.ChangeSceneType.
 * OnStart localises the labels and calls a static Java method through Unity's Android bridge.
 * Continue and close both just dismiss the dialog. The exit button quits the app from the main
 * scene or None and returns to the main scene from the level scene. From any other scene it
 * returns to the level scene, first turning a pending replay request into replay state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExitUI : BaseUI
{
    public static ExitUI action;

    public GameObject Close_Btn;
    public GameObject Quit_Btn;
    public GameObject ContinueBtn;
    public Image Img;
    public Sprite lose_img_3exitImg;
    public Text ExitUIRemark;
    public Text ExitUIConBtn;
    public Text ExitUISureBtn;
    public Text ExitTitle;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.ExitUI;
    }

    public void InitLanguageFont()
    {
        // The main scene, level scene and None use the alternate picture and the ExitUIRemark1
        // text; every other scene keeps the default picture and uses ExitUIRemark2. All labels
        // take LanguageColor[3] for both colour arguments.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.MainScene || Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.LevelScene || Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.None)
        {
            Img.sprite = lose_img_3exitImg;
            Singleton<DataManager>.Instance.SetLanguageFont(ExitUIRemark, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "ExitUIRemark1", "Public");
        }
        else
        {
            Singleton<DataManager>.Instance.SetLanguageFont(ExitUIRemark, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "ExitUIRemark2", "Public");
        }
        Singleton<DataManager>.Instance.SetLanguageFont(ExitTitle, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "ExitTitle", "Public");
        Singleton<DataManager>.Instance.SetLanguageFont(ExitUIConBtn, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "ExitUIConBtn", "Public");
        Singleton<DataManager>.Instance.SetLanguageFont(ExitUISureBtn, Singleton<DataManager>.Instance.LanguageColor[3],
            Singleton<DataManager>.Instance.LanguageColor[3], 0, "ExitUISureBtn", "Public");
    }

    public override void OnStart()
    {
        action = this;
        InitLanguageFont();
        showInterstitial();
    }

    public void showInterstitial()
    {
        // Goes through Unity's Android Java bridge, so it depends on the named Java class being
        // present in the Android build.
        AndroidJavaClass Jc = new AndroidJavaClass("com.newversion.running.Skils");
        Jc.CallStatic("newShowAd", "interexit");
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
    }

    private IEnumerator Call_CloseUI(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        CloseUI(false);
    }

    private IEnumerator Call_Quit(float time)
    {
        yield return new WaitForSeconds(time);
        SoundController.Sound.playNow("button");
        // These branches split the same way as in InitLanguageFont, except that the level scene
        // leads back to the main scene instead of quitting.
        if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.MainScene || Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.None)
        {
            Application.Quit();
        }
        else if (Singleton<DataManager>.Instance.ChangeSceneType == EnumSceneType.LevelScene)
        {
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.MainScene);
        }
        else
        {


            // The flag is cleared first, so a pending replay is consumed only once. overlevelGame
            // runs before the scene change, and iReplay records the level index current at exit.
            if (Singleton<DataManager>.Instance.bOpenReplay == true)
            {
                Singleton<DataManager>.Instance.bOpenReplay = false;
                PassLevel.action.overlevelGame();
                Singleton<DataManager>.Instance.bReplay = true;
                Singleton<DataManager>.Instance.iReplay = Singleton<LevelManager>.Instance.iLevelIndex;
            }
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
        }
    }

    public void ClickContinue()
    {
        // Each click handler is ignored while DataManager.bClick is false, and the
        // btnAnimationTime delay lets the press animation finish first.
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(ContinueBtn.gameObject);
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }

    public void ClickClose()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
    }

    public void ClickExit()
    {
        if (!DataManager.bClick)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Quit_Btn.gameObject);
        StartCoroutine(Call_Quit(DataManager.btnAnimationTime));
    }
}
