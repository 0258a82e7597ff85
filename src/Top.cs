using UnityEngine;

/// <summary>
/// 顶层物体数据：key（dDataGameTop）、序号（传送门 I/O 的配对号）和行列
/// </summary>
public class Top
{
	public string Key;

	public int Index;

	public Vector2 Position;	//x = 行，y = 列
}
