using UnityEngine;

/// <summary>
/// 计分：每个棋子的基础分，连消加分
/// </summary>
public class CalcScore : Singleton<CalcScore>
{
	public int iCandyBase = 20;			//每个棋子的基础分
	public int iCandyCombo = 40;		//每多一次连消，一组消除多加的分

	/// <summary>
	/// 这一步中第几次消除（1为交换直接引起的消除，之后每次连消加1）
	/// </summary>
	public static int _iCombo = 0;

	/// <summary>
	/// 一组 iCount 个棋子的分数
	/// </summary>
	public int GetRemoveScore(int iCount)
	{
		int iCombo = _iCombo > 1 ? _iCombo - 1 : 0;
		return iCount * iCandyBase + iCombo * iCandyCombo;
	}

	public void AddScore(int iScore)
	{
		Singleton<LevelManager>.Instance.AddScore(iScore);
	}
}
