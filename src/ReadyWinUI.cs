/*
 * Shows the ready-to-win banner. Over runs after a 1.5-second timer or on the first tap, whichever
 * comes first. The bOver guard makes PassLevel.SetbReadyWinUI and ReadWinEnd run only once per
 * opening.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 过关后的结算提示：剩下的步数要变成技能棋子并引爆。横幅播完（或点一下）后通知 PassLevel
/// （SetbReadyWinUI）开始把步数变成技能棋子，界面关闭
/// </summary>
public class ReadyWinUI : BaseUI
{
	public static ReadyWinUI action;

	public GameObject ReadyWin;		//横幅（Spine）

	private bool bOver = false;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.ReadyWinUI;
	}

	public override void OnStart()
	{
		action = this;
		// The flag is reset on every open so a new banner can finish again.
		bOver = false;
		BaseUIAnimation.action.ReadWinStart();
		SoundController.Sound.playNow("ui_win_ready");
		StartCoroutine(IEOver(1.5f));
	}

	IEnumerator IEOver(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		Over();
	}

	void Update()
	{
		//点一下跳过横幅
		if (!bOver && Input.GetMouseButtonDown(0))
		{
			// A tap before the timer finishes the banner early; the timer's later call then
			// returns at the guard.
			Over();
		}
	}

	private void Over()
	{
		if (bOver)
		{
			return;
		}
		bOver = true;
		PassLevel.action.SetbReadyWinUI();
		BaseUIAnimation.action.ReadWinEnd();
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
