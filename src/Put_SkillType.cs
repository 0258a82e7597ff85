/*
 * Lists the skill kinds, numbered 0 to 7 in order; these differ from the reward numbers in
 * PayManager, where reward 4 is skill_dropper (value 1).
 */
using UnityEngine;

public enum Put_SkillType
{
	skill_spoon = 0,
	skill_dropper,
	skill_brush,
	skill_xipai,
	skill_cream,
	play1,
	play2,
	play3
}
