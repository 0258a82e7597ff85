/*
 * Shows a settings panel with music and sound toggles, localized labels and a social-login button
 * whose label follows the Facebook login state. OnStart reads the stored music and sound switches
 * from DataManager, applies them to the two controllers and scrollbars, and sets initFlag last, so
 * the toggle handlers ignore taps until then. The login label is refreshed at start, by a
 * coroutine every second and again every frame in Update. Update also closes the panel on a press
 * that lands on nothing, or on an object whose name lacks "SettingUI". China builds hide the
 * connect button and swap in their own close button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class SettingUI : BaseUI
{
    public GameObject Close_Btn;
    public GameObject Setting_Connect_Btn;
    /// <summary>
    /// Assigned in OnStart, so it refers to the panel instance that started most recently.
    /// </summary>
    public static SettingUI action;

    public Scrollbar MusicScrollbar;
    public Scrollbar SoundScrollbar;

    // 中国版，不显示详情按钮
    public GameObject CloseBtnChina;

    // 开关Sprite
    public Sprite settings_btn_Sound_off;
    public Sprite settings_btn_Sound_on;
    public Sprite settings_btn_Audio_off;
    public Sprite settings_btn_Audio_on;

    // 界面文字
    public Text Setting_Music;
    public Text Setting_Sound;
    public Text Setting_Set;
    public Text Setting_On1;
    public Text Setting_Off1;
    public Text Setting_On2;
    public Text Setting_Off2;

    // facebook按钮
    public Text Setting_Connect;

    /// <summary>
    /// setMusicBtn and setSoundBtn return early while this is false, so taps before OnStart has
    /// applied both switches do nothing.
    /// </summary>
    private bool initFlag = false;			// 是否加载完成

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SettingUI;
    }

    /// <summary>
    /// 本地化界面文字字体颜色
    /// </summary>
    public void InitLanguageFont()
    {
        // Runs only when the Setting_Connect text is assigned, using the Unity object truth test.
        // Each call passes a label, two entries of DataManager.LanguageColor, 0, a localization
        // key and "Public". Both On labels share one key and one color pair, as do both Off
        // labels.
        if (Setting_Connect)
        {
            DataManager.Instance.SetLanguageFont(Setting_Set, DataManager.Instance.LanguageColor[0],
                DataManager.Instance.LanguageColor[1], 0, "Setting_Set","Public");
            DataManager.Instance.SetLanguageFont(Setting_Connect, DataManager.Instance.LanguageColor[0],
                DataManager.Instance.LanguageColor[1], 0, "Setting_Connect", "Public");
            DataManager.Instance.SetLanguageFont(Setting_Music, DataManager.Instance.LanguageColor[3],
                DataManager.Instance.LanguageColor[3], 0, "Setting_Music", "Public");
            DataManager.Instance.SetLanguageFont(Setting_Sound, DataManager.Instance.LanguageColor[3],
                DataManager.Instance.LanguageColor[3], 0, "Setting_Sound", "Public");
            DataManager.Instance.SetLanguageFont(Setting_On1, DataManager.Instance.LanguageColor[5],
                DataManager.Instance.LanguageColor[2], 0, "Setting_On", "Public");
            DataManager.Instance.SetLanguageFont(Setting_Off1, DataManager.Instance.LanguageColor[4],
                DataManager.Instance.LanguageColor[2], 0, "Setting_Off", "Public");
            DataManager.Instance.SetLanguageFont(Setting_On2, DataManager.Instance.LanguageColor[5],
                DataManager.Instance.LanguageColor[2], 0, "Setting_On", "Public");
            DataManager.Instance.SetLanguageFont(Setting_Off2, DataManager.Instance.LanguageColor[4],
                DataManager.Instance.LanguageColor[2], 0, "Setting_Off", "Public");
        }
    }

    #region 每隔1秒检测一次FacebookConn按钮状态
    /// <summary>
    /// Waits 1 s, then another second before the first check, then re-runs SwitchFacebookConnBtn
    /// every second; the loop never ends on its own, only when the component stops running
    /// coroutines.
    /// </summary>
    IEnumerator IESwitchFacebookConnBtn()
    {
        yield return new WaitForSeconds(1f);
        while (true)
        {
            yield return new WaitForSeconds(1);
            this.SwitchFacebookConnBtn();
        }
    }
    #endregion

	public override void OnStart()
    {
        action = this;
        // China builds show CloseBtnChina and hide the normal close button; other builds only hide
        // CloseBtnChina.
        if (InitGame.isChina)
        {
            // 显示中国版详情按钮
            CloseBtnChina.gameObject.SetActive(true);
            Close_Btn.gameObject.SetActive(false);
        }
        else
        {
            CloseBtnChina.gameObject.SetActive(false);
        }
        InitLanguageFont();

        // 进来后开始检查
        SwitchFacebookConnBtn();

        // The direct call just above sets the right label immediately; this coroutine keeps it in
        // step with later logins and logouts.
        StartCoroutine(IESwitchFacebookConnBtn());

        // 音效控制
        if (!DataManager.Instance.SoundSwitch)
        {
            // Scrollbar value 1 means off and 0 means on, the same mapping setSoundBtn uses, and
            // the handle's child Image gets the matching sprite. The stored switch is pushed into
            // SoundController each time the panel opens.
            SoundController.Sound.SoundOFF();
            SoundScrollbar.value = 1;

            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_off;
        }
        else
        {
            SoundController.Sound.SoundON();
            SoundScrollbar.value = 0;

            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_on;
        }

        // 音乐控制
        if (!DataManager.Instance.MusicSwitch)
        {
            // Same mapping for music: 1 with the off sprite, 0 with the on sprite, and
            // MusicController is set to match.
            MusicScrollbar.value = 1;
            MusicController.Music.MusicOFF();

            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_off;
        }
        else
        {
            MusicScrollbar.value = 0;
            MusicController.Music.MusicON();

            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_on;
        }

		// Outside China the connect button is passed to BaseUIAnimation.CreateButton with true.
		if(InitGame.isChina)
		{
			Setting_Connect_Btn.SetActive(false);
		}
		else
		{
			BaseUIAnimation.action.CreateButton(Setting_Connect_Btn.gameObject, true);
		}

        // Set only after both switches are applied, which unlocks setMusicBtn and setSoundBtn.
        initFlag = true;
    }

    public void setMusicBtn()
    {
        // 音乐未加载完成，禁止触摸
        if (!initFlag)
        {
            return;
        }

        // Chooses by the stored switch as it reads now. When on, the handle moves to 1, music
        // stops and the off sprite is shown. When off, the handle moves to 0, the button sound
        // plays, music starts and the on sprite is shown.
        if (DataManager.Instance.MusicSwitch)
        {
            MusicScrollbar.value = 1;
            MusicController.Music.MusicOFF();

            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_off;
        }
        else
        {
            MusicScrollbar.value = 0;
            SoundController.Sound.playNow("button");
            MusicController.Music.MusicON();

            Image img = MusicScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Audio_on;
        }
    }

    public void setSoundBtn()
    {
        // 音乐未加载完成，禁止触摸
        if (!initFlag)
        {
            return;
        }

        // Same flip for sound effects. The button sound is requested before SoundON, and only in
        // the turn-on branch.
        if (DataManager.Instance.SoundSwitch)
        {
            SoundScrollbar.value = 1;
            SoundController.Sound.SoundOFF();

            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_off;
        }
        else
        {
            SoundScrollbar.value = 0;
            SoundController.Sound.playNow("button");
            SoundController.Sound.SoundON();

            Image img = SoundScrollbar.handleRect.GetComponentInChildren<Image>();
            img.sprite = settings_btn_Sound_on;
        }
    }

    private void Update()
    {
        // 检查facebook按钮状态
        this.SwitchFacebookConnBtn();

        // On a primary-button press, TouchChecker finds the object under the pointer. No object
        // closes the panel; so does an object whose name does not contain "SettingUI", because
        // LastIndexOf then returns -1.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject obj = GameControllerStart.Instance.TouchChecker(Input.mousePosition);
            if (obj == null)
            {
                // 关闭此界面
                CloseUI(false);
                return;
            }

            // 点击在此界面之外时关闭此界面
            if (obj.name.LastIndexOf("SettingUI") < 0)
            {
                CloseUI(false);
            }
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    #region FaceBook Button
	
	// 根据登录状态切换修改 FB 按钮文字
	public void SwitchFacebookConnBtn ()
	{
		// Only the localization key changes with login state: Setting_ConnectOut while logged in,
		// Setting_Connect otherwise. The colors are the same ones InitLanguageFont gives this
		// label.
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			DataManager.Instance.SetLanguageFont(Setting_Connect, DataManager.Instance.LanguageColor[0], 
				DataManager.Instance.LanguageColor[1], 0, "Setting_ConnectOut","Public");
			
		}
		else
		{
			DataManager.Instance.SetLanguageFont(Setting_Connect, DataManager.Instance.LanguageColor[0], 
				DataManager.Instance.LanguageColor[1], 0, "Setting_Connect","Public");
		}
	}
    IEnumerator Call_FacebookLogin(float time)
    {
        yield return new WaitForSeconds(time);
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.LogOut();
        }
        else
        {
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            Facebook.Unity.FB.LogInWithReadPermissions(perms, LoginCallback);
        }
    }
    public void FacebookLogin()
    {
        // Calls the static method newMore on the Android Java class named here and then disposes
        // the handle; it makes no Facebook SDK call. AndroidJavaClass is only usable on Android.
        AndroidJavaClass jc_msgsent_plugin = new AndroidJavaClass("com.newversion.running.Skils");
        jc_msgsent_plugin.CallStatic("newMore");
        jc_msgsent_plugin.Dispose();
    }
    #endregion

    IEnumerator Call_SettingClose(float time)
    {
        yield return new WaitForSeconds(time); ;
        CloseUI(false);
    }

    #region 关闭界面
    public void SettingClose()
    {
        // Ignored while DataManager.bClick is false. Otherwise the close button plays its click
        // animation, and Call_SettingClose closes the panel after DataManager.btnAnimationTime
        // seconds.
        if (!DataManager.bClick)
            return;
        BaseUIAnimation.action.ClickButton(Close_Btn.gameObject);
        StartCoroutine(Call_SettingClose(DataManager.btnAnimationTime));
    }
    #endregion

    #region Facebook
    private void LoginCallback(Facebook.Unity.ILoginResult result)
    {
        if (result.Error == null)
        {
            // 登陆成功
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                Singleton<DataManager>.Instance.bFacebookSend = false;
            }
        }
    }
    #endregion
}
