using UnityEngine;

/// <summary>
/// 障碍数据：key（dDataGameBarrier，CO1 饼干，PDB 地板）和行列
/// </summary>
public class Barrier
{
	public string Key;

	public Vector2 Position;	//x = 行，y = 列
}
