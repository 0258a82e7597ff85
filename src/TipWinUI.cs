/*
 * Win banner screen. On start it plays the tip sound, starts PassLevel's win animation, marks
 * LevelManager.isPlayTipWinUI and closes itself after 1.5 s. Update shrinks the banner the first
 * frame bbClose is seen, with bHide making that happen once.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 过关提示：目标都完成时弹出的横幅，熊猫和彩带出场。打开后 PassLevel.Win 开始引爆剩下的技能棋子，
/// 1.5 秒后关闭（关闭时 BaseUIAnimation.End 置 bbClose，再过 1.5 秒销毁），之后进 ReadyWinUI
/// </summary>
public class TipWinUI : BaseUI
{
	public static TipWinUI action;

	public GameObject TipWin;		//横幅

	public bool bbClose = false;	//正在关闭（横幅收起）

	private bool bHide = false;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.TipWinUI;
	}

	public override void OnStart()
	{
		action = this;
		bbClose = false;
		SoundController.Sound.playNow("ui_win_tip");
		PassLevel.action.PlayAnimationWin();
		Singleton<LevelManager>.Instance.isPlayTipWinUI = true;
		StartCoroutine(IEClose());
	}

	IEnumerator IEClose()
	{
		yield return new WaitForSeconds(1.5f);
		CloseUI(false);
	}

	void Update()
	{
		if (bbClose && !bHide)
		{
			bHide = true;
			// Shrinks x and y to zero over 0.3 s with an InBack ease, leaving z at 1.
			TipWin.transform.DOScale(new Vector3(0, 0, 1), 0.3f).SetEase(Ease.InBack);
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
}
