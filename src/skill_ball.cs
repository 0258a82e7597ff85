using UnityEngine;

/// <summary>
/// 棋子上的技能球（球和底座两层图片），新手引导时要和棋子一起提升层级
/// </summary>
public class skill_ball : MonoBehaviour
{
	public GameObject ball;		//球

	public GameObject di;		//底座
}
