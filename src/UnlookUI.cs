/*
 * Popup for an item unlocked on passing a level. On start it reads the item number from
 * DataManager.FreeDropsID and fills the title and numbered description. It then shows the matching
 * icon, plays the unlock sound and has GamePanelUI unlock that item's button. Closing waits out
 * the button animation, closes this popup and then opens WinUI, so the win screen comes after it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 过关时解锁了新道具（PassLevel.open_skill 清掉 DB_SkillOpen_n，FreeDropsID 为道具图标号）：
/// 展示新道具，对局界面上的道具按钮解锁；关闭后打开过关界面
/// </summary>
public class UnlookUI : BaseUI
{
	public static UnlookUI action;

	public GameObject Close_Btn;
	public Image SkillIcon;			//新道具的图标

	public Text UnlookTitle;
	public Text UnlookRemark;		//新道具的说明

	public override EnumUIType GetUIType()
	{
		return EnumUIType.UnlookUI;
	}

	public void InitLanguageFont()
	{
		int id = Singleton<DataManager>.Instance.FreeDropsID;
		Singleton<DataManager>.Instance.SetLanguageFont(UnlookTitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "UnlookUITitle", "Public");
		// The description key has the item number appended, so item 3 reads the text under
		// UnlookUIRemark3.
		Singleton<DataManager>.Instance.SetLanguageFont(UnlookRemark, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "UnlookUIRemark" + id, "Public");
	}

	public override void OnStart()
	{
		action = this;
		int id = Singleton<DataManager>.Instance.FreeDropsID;
		InitLanguageFont();
		SkillIcon.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + id, 284, 200);
		SoundController.Sound.playNow("ui_unlock");
		GamePanelUI.action.unSkill(id);
		BaseUIAnimation.action.CreateButton(Close_Btn, true);
	}

	public void ClickClose()
	{
		// While DataManager.bClick is false, taps are ignored, so no second close coroutine can
		// start.
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Close_Btn);
		StartCoroutine(Call_CloseUI(DataManager.btnAnimationTime));
	}

	IEnumerator Call_CloseUI(float time)
	{
		yield return new WaitForSeconds(time);
		CloseUI(false);
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.WinUI);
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
