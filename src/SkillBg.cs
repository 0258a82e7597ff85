using UnityEngine;

/// <summary>
/// 使用道具时棋盘上方显示的道具图标：图标带碰撞体，名字里有道具名（poon/opper/rush/xipai/cream），
/// 点它就不用这个道具了（SkillLevel._CloseSKill）
/// </summary>
public class SkillBg : MonoBehaviour
{
	public static SkillBg action;

	public GameObject bg;				//图标的底板
	public GameObject skill_spoon;		//勺子
	public GameObject skill_dropper;	//吸管
	public GameObject skill_brush;		//刷子
	public GameObject skill_xipai;		//吸片机（重新洗牌）
	public GameObject skill_cream;		//刷皮膜（变成技能棋子）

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
		skill_spoon.SetActive(false);
		skill_dropper.SetActive(false);
		skill_brush.SetActive(false);
		skill_xipai.SetActive(false);
		skill_cream.SetActive(false);
	}

	/// <summary>
	/// 显示正在使用的道具的图标
	/// </summary>
	public void ShowSkillIcon(Put_SkillType sktype)
	{
		HideSkillIcon();
		GameObject icon = null;
		if (sktype == Put_SkillType.skill_spoon)
		{
			icon = skill_spoon;
		}
		else if (sktype == Put_SkillType.skill_dropper)
		{
			icon = skill_dropper;
		}
		else if (sktype == Put_SkillType.skill_brush)
		{
			icon = skill_brush;
		}
		else if (sktype == Put_SkillType.skill_xipai)
		{
			icon = skill_xipai;
		}
		else if (sktype == Put_SkillType.skill_cream)
		{
			icon = skill_cream;
		}
		icon.SetActive(true);
		BaseUIAnimation.action.OpenSkillIcon(icon, null);
	}
}
