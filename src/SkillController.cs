/*
 * Runs the board-clearing effect of a QP piece as a coroutine. Every live non-QP piece in the
 * visible grid is destroyed and scored, one bubble shows the total at the QP cell, and after 0.2 s
 * every cell of the QP block is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 清屏棋子（QP）的效果
/// </summary>
public class SkillController : MonoBehaviour
{
	public static SkillController Controlle;

	void Awake()
	{
		Controlle = this;
	}

	/// <summary>
	/// 清屏：(row, col) 上的 QP（锚点）释放，消除棋盘上其它所有棋子，然后移除整块 QP。
	/// bUseSkill 为 true 时被消除的技能棋子也释放技能。
	/// </summary>
	public IEnumerator PDestroyQP(int row, int col, bool bUseSkill)
	{
		CandyObj qp = CandySpawner.spawn.CandyObjArray[row, col];
		int iScore = 0;
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[i, j];
				// Other QP pieces and pieces already being removed are skipped, so they are
				// neither destroyed again nor scored.
				if (obj == null || obj == qp || obj.candy.Key == "QP")
				{
					continue;
				}
				if (obj.candy.State == CandyState.REMOVING || obj.candy.State == CandyState.REMOVE || obj.candy.State == CandyState.REMOVEEND)
				{
					continue;
				}
				obj.candy.isUseSkill = bUseSkill;
				obj.Destroy();
				// Each destroyed piece adds iCandyBase, so 40 pieces at a base of 60 give a bubble
				// of 2400.
				iScore += CalcScore.Instance.iCandyBase;
			}
		}
		EffectSpawner.spawn.CreateScoreBubble(row, col, iScore, 0);
		yield return new WaitForSeconds(0.2f);
		if (qp)
		{
			List<CandyObj> cells = RemoveControlle.Controlle.GetQPCells(qp);
			for (int i = 0; i < cells.Count; i++)
			{
				cells[i].isUseQP = false;
				cells[i].RemovePiece();
			}
		}
	}
}
