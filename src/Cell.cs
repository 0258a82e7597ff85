using UnityEngine;

/// <summary>
/// 格子数据：地形 key（dDataGameSub，K 为不放棋子的格子）和行列
/// </summary>
public class Cell
{
	public string Key;

	public Vector2 Position;	//x = 行，y = 列
}
