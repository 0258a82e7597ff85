/*
 * Shows or hides the booster icon above the board. OpenSkill and CloseSkill toggle the backing
 * plate, and ShowSkillIcon hides all five icons before activating and animating the one that
 * matches the skill type. The isPanda and bAnimation arguments are not read.
 */
using UnityEngine;

/// <summary>
/// 使用道具时棋盘上方显示的道具图标：图标带碰撞体，名字里有道具名（poon/opper/rush/xipai/cream），
/// 点它就不用这个道具了（SkillLevel._CloseSKill）
/// </summary>
public class SkillBg : MonoBehaviour
{
	public static SkillBg action;

	public GameObject bg;				//图标的底板
	public GameObject Icon_spoon;		//勺子
	public GameObject Icon_dropper;	//吸管
	public GameObject Icon_brush;		//刷子
	public GameObject Icon_xipai;		//吸片机（重新洗牌）
	public GameObject Icon_cream;		//刷皮膜（变成技能棋子）

	void Awake()
	{
		action = this;
	}

	void Start()
	{
		HideSkillIcon();
		bg.SetActive(false);
	}

	public void OpenSkill(bool isPanda)
	{
		bg.SetActive(true);
	}

	public void CloseSkill(bool bAnimation, bool isPanda)
	{
		HideSkillIcon();
		bg.SetActive(false);
	}

	private void HideSkillIcon()
	{
		Icon_spoon.SetActive(false);
		Icon_dropper.SetActive(false);
		Icon_brush.SetActive(false);
		Icon_xipai.SetActive(false);
		Icon_cream.SetActive(false);
	}

	/// <summary>
	/// 显示正在使用的道具的图标
	/// </summary>
	public void ShowSkillIcon(Put_SkillType sktype)
	{
		// Hiding first leaves only one icon active, even when a second skill is chosen without
		// closing the first.
		HideSkillIcon();
		GameObject icon = null;
		if (sktype == Put_SkillType.skill_spoon)
		{
			icon = Icon_spoon;
		}
		else if (sktype == Put_SkillType.skill_dropper)
		{
			icon = Icon_dropper;
		}
		else if (sktype == Put_SkillType.skill_brush)
		{
			icon = Icon_brush;
		}
		else if (sktype == Put_SkillType.skill_xipai)
		{
			icon = Icon_xipai;
		}
		else if (sktype == Put_SkillType.skill_cream)
		{
			icon = Icon_cream;
		}
		icon.SetActive(true);
		BaseUIAnimation.action.OpenSkillIcon(icon, null);
	}
}
