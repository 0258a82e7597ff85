/*
 * Level-won screen. OnStart fills the texts, hides the stars and the next button, plays the win
 * sound, passes LevelManager's star count to BaseUIAnimation's win animation and reports the level
 * result. OpenNextBtn shows the next button once the stars finish. Both buttons wait out the
 * button animation, restore the map music and load LevelScene. Next also marks the next level for
 * the map when no new level was just opened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 过关界面：星星依次出现（最后一颗出现时才能点下一关），显示分数。
/// 下一关：回到地图打开下一关的开始界面；关闭：回到地图
/// </summary>
public class WinUI : BaseUI
{
	public static WinUI action;

	public GameObject[] LGameStar;		//三颗星（Image）
	public GameObject parUI_winStar;	//星星出现的粒子
	public GameObject Next_Btn;			//下一关
	public GameObject Close_Btn;		//回到地图

	public Text WinTitle;
	public Text WinScore;				//分数
	public Text WinNextBtn;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.WinUI;
	}

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(WinTitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "WinUITitle", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(WinNextBtn, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[2], 0f, "WinUINextBtn", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(WinScore, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "WinUIScore", "Public");
		// The score fills the %s in the localized line, so "Score %s" with 1200 becomes "Score
		// 1200".
		WinScore.text = WinScore.text.Replace("%s", "" + Singleton<LevelManager>.Instance.GetScore());
	}

	public override void OnStart()
	{
		action = this;
		InitLanguageFont();
		for (int i = 0; i < LGameStar.Length; i++)
		{
			LGameStar[i].SetActive(false);
		}
		Next_Btn.SetActive(false);
		SoundController.Sound.playNow("ui_win");
		int iStar = Singleton<LevelManager>.Instance.iStarResult;
		BaseUIAnimation.action.StartAnimation_WinUI(gameObject, iStar, parUI_winStar, LGameStar);
		Singleton<DataManager>.Instance.GAEventLevelStatus(2, "" + DataManager.iSelectNowLv);
	}

	/// <summary>
	/// 星星播完：可以去下一关了
	/// </summary>
	public void OpenNextBtn()
	{
		Next_Btn.SetActive(true);
		BaseUIAnimation.action.CreateButton(Next_Btn, true);
	}

	public void ClickNext()
	{
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Next_Btn);
		StartCoroutine(Call_Next(DataManager.btnAnimationTime));
	}

	IEnumerator Call_Next(float time)
	{
		yield return new WaitForSeconds(time);
		int iNext = Singleton<LevelManager>.Instance.iLevelIndex + 1;
		// 刚通过新的一关时，地图走到下一关并打开它；重玩旧关卡时由地图直接打开下一关
		if (!Singleton<UserManager>.Instance.OpenNewLevel && iNext <= DataManager.iLevelMax)
		{
			// Marks the next level as a replay target and clears isNetLoadOver. Finishing old
			// level 5 sets 6. Past iLevelMax nothing is set and the map opens as usual.
			DataManager.iSelectNowLv = iNext;
			Singleton<LevelManager>.Instance.iLevelIndex = iNext;
			LevelManager.isNetLoadOver = false;
			Singleton<DataManager>.Instance.bReplay = true;
			Singleton<DataManager>.Instance.iReplay = iNext;
		}
		MusicController.Music.ReturnLevelMusic();
		// Both branches load LevelScene; only the flags set above change what the map does next.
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
