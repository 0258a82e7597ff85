/*
 * Initialises one board cell: it creates the Cell data from row, column and key, names and places
 * the object by grid coordinates, and draws its sprite at sorting order 0.
 */
using UnityEngine;

/// <summary>
/// 棋盘上的一个格子（地形层）。没有格子的地方是空洞，棋子不会停在那里
/// </summary>
public class CellObj : MonoBehaviour
{
	public GameObject render;		//格子图片（SpriteRenderer）

	[HideInInspector]
	public Cell cell;

	public void InitCellObj(int row, int col, string key)
	{
		cell = new Cell();
		cell.Key = key;
		cell.Position = new Vector2(row, col);
		gameObject.name = "Cell_" + row + "_" + col + "_" + key;
		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
		render.GetComponent<SpriteRenderer>().sortingOrder = 0;
	}
}
