/*
 * Shows the pause screen during a level. OnStart clears bOpenExitUI and bOpenReplay. Continue
 * leaves both false, Quit sets only bOpenExitUI, and Replay sets both. Every button closes the
 * screen after the button animation, and the flags carry the choice to the code that runs when it
 * closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 暂停界面（GamePanelUI.Pause）：继续，重玩或退出这一关（关闭后由 BaseUIAnimation.End 打开 ExitUI 确认）
/// </summary>
public class PauseUI : BaseUI
{
	public static PauseUI action;

	public GameObject Continue_Btn;
	public GameObject Replay_Btn;
	public GameObject Quit_Btn;

	public Text PauseTitle;
	public Text PauseContinueBtn;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.PauseUI;
	}

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(PauseTitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "PauseUITitle", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(PauseContinueBtn, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[2], 0f, "PauseUIContinueBtn", "Public");
	}

	public override void OnStart()
	{
		action = this;
		InitLanguageFont();
		// Both flags are reset on every open so a choice from an earlier pause does not carry
		// over.
		Singleton<DataManager>.Instance.bOpenExitUI = false;
		Singleton<DataManager>.Instance.bOpenReplay = false;
	}

	/// <summary>
	/// 继续
	/// </summary>
	public void ClickContinue()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Continue_Btn);
		StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
	}

	/// <summary>
	/// 重玩：确认后回到地图打开这一关
	/// </summary>
	public void ClickReplay()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Replay_Btn);
		// Replay is told apart from Quit only by bOpenReplay; both set bOpenExitUI so the confirm
		// step follows the close.
		Singleton<DataManager>.Instance.bOpenReplay = true;
		Singleton<DataManager>.Instance.bOpenExitUI = true;
		StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
	}

	/// <summary>
	/// 退出：确认后回到地图
	/// </summary>
	public void ClickQuit()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Quit_Btn);
		Singleton<DataManager>.Instance.bOpenExitUI = true;
		StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
	}

	IEnumerator Call_CloseUI(float time)
	{
		yield return new WaitForSeconds(time);
		// This only closes the screen; the next step depends on the two flags set before.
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
