/*
 * Shows and hides the in-match overlay objects: the frozen background and the top and center black
 * masks. Awake publishes the instance through the static action, and Start hides all three so a
 * match starts without overlays. The frozen-background calls also open or close the skill state on
 * GamePanelUI. The mask calls animate through BaseUIAnimation.
 */
using UnityEngine;

/// <summary>
/// 对局场景的遮罩：熊猫技能时的冰冻背景（BgFrozen），使用道具时棋盘上下的黑色遮罩
/// </summary>
public class GameUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; callers reach the overlays through it, so the last GameUI to wake is the one
	/// used.
	/// </summary>
	public static GameUI action;

	public GameObject BgFrozen;		//冰冻背景（Image + BgFrozen 的说明文字）
	public GameObject bgTop;		//道具模式：上方黑色遮罩（Image）
	public GameObject bgCenter;		//道具模式：中间黑色遮罩（Image）

	void Awake()
	{
		action = this;
	}

	void Start()
	{
		BgFrozen.SetActive(false);
		bgTop.SetActive(false);
		bgCenter.SetActive(false);
	}

	/// <summary>
	/// 熊猫技能开启：冰冻背景淡入，底部道具栏盖上遮罩
	/// </summary>
	public void OpenBgFrozen()
	{
		BaseUIAnimation.action.OpenBgFrozen(BgFrozen);
		GamePanelUI.action.OpenSkill(true);
	}

	/// <summary>
	/// 熊猫技能结束（用完或取消）：冰冻背景去掉，bAnimation 为 true 时淡出
	/// </summary>
	public void CloseBgFrozen(bool bAnimation)
	{
		if (bAnimation)
		{
			BaseUIAnimation.action.CloseBgFrozen(BgFrozen);
		}
		else
		{
			BgFrozen.SetActive(false);
		}
		GamePanelUI.action.CloseSkill(bAnimation, true);
	}

	/// <summary>
	/// 道具模式：棋盘上下盖上黑色遮罩
	/// </summary>
	public void OpenSkill()
	{
		bgTop.SetActive(true);
		bgCenter.SetActive(true);
		BaseUIAnimation.action.OpenSkillblackBackgroundTop(bgTop);
		BaseUIAnimation.action.OpenSkillblackBackgroundCenter(bgCenter);
	}

	public void CloseSkill(bool bAnimation)
	{
		if (bAnimation)
		{
			BaseUIAnimation.action.CloseSkillblackBackgroundbgTop(bgTop);
			BaseUIAnimation.action.CloseSkillblackBackgroundCenter(bgCenter);
		}
		bgTop.SetActive(false);
		bgCenter.SetActive(false);
	}
}
