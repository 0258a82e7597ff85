using UnityEngine;

/// <summary>
/// 棋子数据：key、所在格子(Position.x 为行, Position.y 为列)、类型、状态与技能
/// </summary>
public class Candy
{
	public string Key;						//dDataGameObj 中的 key
	public Vector2 Position;				//x = 行(row) , y = 列(col)
	public int CandyType;					//颜色类型 1..6 , 大于6为障碍类棋子 , 100为彩色炸弹
	/// <summary>
	/// A new Candy starts NORMAL with no skill and isUseSkill true.
	/// </summary>
	public CandyState State = CandyState.NORMAL;
	public SkillType skillType = SkillType.NONE;

	public bool isSelect;					//交换时被玩家拖动的棋子
	public bool isUseSkill = true;			//消除时是否释放技能
	public bool isChangeC;					//被彩色炸弹改变过
	public bool isShake;
	public bool islaying;					//消除时铺地板
	public bool isRemoveMove;				//合成技能时移向合成点的消除
	public bool binclinedDrop;				//斜着落下
	public bool isSkillRemove;				//被技能消除
	public bool isProtect;
	public bool isCanTouchMove = true;

	/// <summary>
	/// RemovePiece waits RemoveIndex × 0.02 s before the removal animation, e.g. 10 gives 0.2 s. 0
	/// means no delay.
	/// </summary>
	public float RemoveIndex;				//技能扫过时的顺序(延时)
	public float Destroy_Drop_Time;			//消除特效的时间
}
