using UnityEngine;

/// <summary>
/// 游戏场景（和关卡编辑器）里各种棋子的图片，按类型编号（从1开始）取
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public Sprite[] CandySprite;		//普通棋子 dDataGameObj.type
	public Sprite[] Skill_H;			//横向条纹 按颜色
	public Sprite[] Skill_V;			//纵向条纹 按颜色
	public Sprite[] Skill_L;			//L 炸弹 按颜色
	public Sprite[] Skill_T;			//T 炸弹 按颜色
	public Sprite Skill_C;				//彩色炸弹
	public Sprite[] IceSprite;			//冰块 dDataIce.resType
	public Sprite[] BarrierSprite;		//障碍 dDataGameBarrier.type
	public Sprite[] TopSprite;			//顶层 dDataGameTop.type

	public bool IsEditor = false;		//关卡编辑器中

	void Awake()
	{
		// The last Awake wins. Each scene's controller replaces the static, and nothing clears it
		// on destroy.
		Instance = this;
	}
}
