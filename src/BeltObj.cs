using UnityEngine;

/// <summary>
/// 传送带或轨道的一格（dDataGameTransfer，function 2 传送带，1 轨道），棋盘上只是显示
/// </summary>
public class BeltObj : MonoBehaviour
{
	public GameObject render;		//传送带图片（SpriteRenderer，带 move 动画）

	[HideInInspector]
	public string Key;

	public void InitBeltObj(int row, int col, string key)
	{
		Key = key;
		gameObject.name = "Belt_" + row + "_" + col + "_" + key;
		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
	}

	/// <summary>
	/// 传送带转动一格的动画
	/// </summary>
	public void PlayMove()
	{
		// render needs an Animator with a "move" trigger. It fires once for each step the belt
		// moves.
		render.GetComponent<Animator>().SetTrigger("move");
	}
}
