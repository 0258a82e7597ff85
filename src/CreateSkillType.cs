using UnityEngine;

/// <summary>
/// 关卡文件中棋子的技能编号（obj 格子的第二段），0 为没有技能
/// </summary>
public enum CreateSkillType
{
	NONE = 0,
	H_SKILL = 1,
	V_SKILL = 2,
	L_SKILL = 3,
	T_SKILL = 4,
	C_SKILL = 5
}
