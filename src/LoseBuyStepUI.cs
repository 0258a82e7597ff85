/*
 * Offers extra moves for gold once the move counter has run out. OnStart fills the remark and icon
 * from DataManager's lose-tip values when bLoseTip is set, hides them otherwise, and shows the
 * fixed price. Buy and Close both wait for the button animation in a coroutine before acting. A
 * buy with too little gold opens the gold shop together with this screen type and closes this one.
 * A paid buy adds the moves and hands play back to PassLevel, while Close opens LoseUI instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 步数用完、目标没完成时：花金币买 5 步接着玩；金币不够先去买金币（之后回到这里）；不买就失败（LoseUI）
/// </summary>
public class LoseBuyStepUI : BaseUI
{
	public static LoseBuyStepUI action;

	public GameObject Buy_Btn;
	public GameObject Close_Btn;

	public Text BuyStepTitle;
	public Text BuyStepRemark;		//还差的目标
	public Text GoldText;			//价格
	public Image TipIcon;			//还差的目标图标

	/// <summary>
	/// The price is compared with UserManager.getGold() and then deducted; iStep is added to
	/// LevelManager.iNowMove on a successful buy.
	/// </summary>
	private int iGold = 90;			//价格
	private int iStep = 5;			//买的步数

	public override EnumUIType GetUIType()
	{
		return EnumUIType.LoseBuyStepUI;
	}

	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(BuyStepTitle, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LoseBuyStepTitle", "Public");
		Singleton<DataManager>.Instance.SetLanguageFont(BuyStepRemark, Singleton<DataManager>.Instance.LanguageColor[3], Singleton<DataManager>.Instance.LanguageColor[3], 0f, "LoseBuyStepRemark", "Public");
	}

	public override void OnStart()
	{
		action = this;
		InitLanguageFont();
		// 只差一个目标时（PassLevel.CheckLoseType）提示还差几个
		if (Singleton<DataManager>.Instance.bLoseTip)
		{
			// Every "%s" in the remark's current text is replaced with the remaining count; text
			// without the marker stays unchanged.
			BuyStepRemark.text = BuyStepRemark.text.Replace("%s", "" + Singleton<DataManager>.Instance.iLoseTipCount1);
			TipIcon.sprite = PassLevel.action.getNewSprite(Singleton<DataManager>.Instance.iLoseTipCount2);
		}
		else
		{
			BuyStepRemark.text = string.Empty;
			TipIcon.gameObject.SetActive(false);
		}
		GoldText.text = "" + iGold;
		BaseUIAnimation.action.CreateButton(Buy_Btn, true);
	}

	public void ClickBuy()
	{
		// While DataManager.bClick is false, presses are ignored, so no animation or coroutine
		// starts.
		if (!DataManager.bClick)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Buy_Btn);
		// The delay of btnAnimationTime lets the press animation play before the screen acts and
		// closes.
		StartCoroutine(Call_Buy(DataManager.btnAnimationTime));
	}

	IEnumerator Call_Buy(float time)
	{
		yield return new WaitForSeconds(time);
		// 金币不够：先买金币，关掉后回到这里
		if (Singleton<UserManager>.Instance.getGold() < iGold)
		{
			// Both screen types go to OpenUI in one array, BuyGoldUI first; yield break below ends
			// the coroutine before any gold is taken.
			EnumUIType[] uiTypes = new EnumUIType[2];
			uiTypes[0] = EnumUIType.BuyGoldUI;
			uiTypes[1] = EnumUIType.LoseBuyStepUI;
			Singleton<UIManager>.Instance.OpenUI(uiTypes);
			CloseUI(false);
			yield break;
		}
		Singleton<UserManager>.Instance.delGold(iGold);
		// The tip flag is cleared here so a later LoseUI does not show the missing-target counts
		// again.
		Singleton<DataManager>.Instance.bLoseTip = false;
		Singleton<DataManager>.Instance.GAEvent("Level:BuyMoves:Level_" + DataManager.iSelectNowLv);
		// For example, with 0 moves left a buy sets the counter to 5, and SetMovesView shows the
		// new value.
		LevelManager.iNowMove += iStep;
		GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0f);
		PassLevel.action.PlayLoseAn(true);
		CloseUI(false);
	}

	/// <summary>
	/// 不买了：这一局失败
	/// </summary>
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
		// This screen closes before LoseUI opens, so the two are not shown together.
		CloseUI(false);
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoseUI);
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
