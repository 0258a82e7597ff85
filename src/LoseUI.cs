/*
 * Shows the defeat screen and settles a lost level. OnStart sets PassLevel.isLoseFlag, fills the
 * missing-target remark once, subtracts iCutLove from power (for example 1 when iCutLove is 1),
 * plays the lose sound and sends a level-status event. Retry and Close wait for the button
 * animation. In the China build with bLoseOpenSale set they only close this screen and record in
 * bLoseOpenSaleReplay whether a replay was chosen. Otherwise both end the level, restore the map
 * music and load LevelScene, and Retry also stores bReplay and iReplay so the map can reopen this
 * level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 失败界面：步数用完、目标没完成，这一局结束，扣掉开局的体力。
/// 重玩：回到地图再打开这一关的开始界面（体力不够时在那里买）；关闭：回到地图
/// </summary>
public class LoseUI : BaseUI
{
	public static LoseUI action;

	public GameObject Retry_Btn;
	public GameObject Close_Btn;

	public Text LoseTitle;
	public Text LoseRemark;			//还差的目标
	public Text LoseRetryBtn;
	public Image TipIcon;			//还差的目标图标

	public override EnumUIType GetUIType()
	{
		return EnumUIType.LoseUI;
	}

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(LoseTitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LoseUITitle", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(LoseRetryBtn, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[2], 0f, "LoseUIRetryBtn", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(LoseRemark, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LoseUIRemark", "Public");
	}

	public override void OnStart()
	{
		action = this;
		// RemoveControlle.IECheckStalemate reads this flag and stops its stalemate checks once the
		// level is lost.
		PassLevel.isLoseFlag = true;
		InitLanguageFont();
		// 只差一个目标时（PassLevel.CheckLoseType）提示还差几个
		if (Singleton<DataManager>.Instance.bLoseTip)
		{
			// The flag is cleared as soon as it is read, so the tip is shown on this screen only
			// once.
			Singleton<DataManager>.Instance.bLoseTip = false;
			LoseRemark.text = LoseRemark.text.Replace("%s", "" + Singleton<DataManager>.Instance.iLoseTipCount1);
			TipIcon.sprite = PassLevel.action.getNewSprite(Singleton<DataManager>.Instance.iLoseTipCount2);
		}
		else
		{
			LoseRemark.text = string.Empty;
			TipIcon.gameObject.SetActive(false);
		}
		// 输了扣掉开局的体力
		Singleton<UserManager>.Instance.addPower(-Singleton<UserManager>.Instance.iCutLove, false);
		SoundController.Sound.playNow("ui_lose");
		Singleton<DataManager>.Instance.GAEventLevelStatus(3, "" + DataManager.iSelectNowLv);
		BaseUIAnimation.action.CreateButton(Retry_Btn, true);
	}

	public void ClickRetry()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Retry_Btn);
		StartCoroutine(Call_Retry(DataManager.btnAnimationTime));
	}

	IEnumerator Call_Retry(float time)
	{
		yield return new WaitForSeconds(time);
		// 中国版失败时先弹优惠（BaseUIAnimation.End），优惠关掉后再重玩
		if (InitGame.isChina && Singleton<DataManager>.Instance.bLoseOpenSale)
		{
			// True here means a replay follows after the sale screen closes; Call_Close stores
			// false for the same path.
			Singleton<DataManager>.Instance.bLoseOpenSaleReplay = true;
			CloseUI(false);
			yield break;
		}
		PassLevel.action.overlevelGame();
		MusicController.Music.ReturnLevelMusic();
		Singleton<DataManager>.Instance.bReplay = true;
		// iReplay holds the index of the level just lost; together with bReplay it is left for the
		// map scene to read after the scene change.
		Singleton<DataManager>.Instance.iReplay = Singleton<LevelManager>.Instance.iLevelIndex;
		Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
	}

	public void ClickClose()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Close_Btn);
		StartCoroutine(Call_Close(DataManager.btnAnimationTime));
	}

	IEnumerator Call_Close(float time)
	{
		yield return new WaitForSeconds(time);
		if (InitGame.isChina && Singleton<DataManager>.Instance.bLoseOpenSale)
		{
			Singleton<DataManager>.Instance.bLoseOpenSaleReplay = false;
			CloseUI(false);
			yield break;
		}
		PassLevel.action.overlevelGame();
		MusicController.Music.ReturnLevelMusic();
		Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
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
