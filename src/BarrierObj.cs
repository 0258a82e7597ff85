/*
 * Places a board obstacle from its dDataGameBarrier key and moves it along conveyor belts, keeping
 * GribSpawner.spawn.BarrierArray in step with each move; DropTo slides one cell, and DropTo2 makes
 * it reappear at the chain head.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 格子上的障碍（饼干 CO1、地板 PDB ...），图片在自身的 SpriteRenderer 上；传送带会带着它走
/// </summary>
public class BarrierObj : MonoBehaviour
{
	[HideInInspector]
	public Barrier barrier;

	public void InitBarrierObj(int row, int col, string key)
	{
		barrier = new Barrier();
		barrier.Key = key;
		barrier.Position = new Vector2(row, col);
		gameObject.name = "Barrier_" + row + "_" + col + "_" + key;
		int type = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[key]["type"]);
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		// The sprite index is the table type minus one, so type 1 uses BarrierSprite[0].
		sr.sprite = GameController.Instance.BarrierSprite[type - 1];
		sr.sortingOrder = 0;
		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
	}

	/// <summary>
	/// 传送带：移到下一格，离开原来的格子
	/// </summary>
	public void DropTo(int row, int col)
	{
		int oldRow = (int)barrier.Position.x;
		int oldCol = (int)barrier.Position.y;
		// Clears the old cell only while it still holds this barrier, since another barrier may
		// already have moved into it.
		if (GribSpawner.spawn.BarrierArray[oldRow, oldCol] == this)
		{
			GribSpawner.spawn.BarrierArray[oldRow, oldCol] = null;
		}
		GribSpawner.spawn.BarrierArray[row, col] = this;
		barrier.Position = new Vector2(row, col);
		transform.DOLocalMove(Ulti.GetPositionByRowCol(row, col), 0.3f);
	}

	/// <summary>
	/// 传送带：从链的末尾回到链头（原来的格子已被传送带清掉），缩小后在新格子出现
	/// </summary>
	public void DropTo2(int row, int col)
	{
		// The old cell is not touched here; the array entry and position change at once while the
		// shrink-and-grow plays.
		GribSpawner.spawn.BarrierArray[row, col] = this;
		barrier.Position = new Vector2(row, col);
		transform.DOScale(new Vector3(0, 0, 1), 0.15f).OnComplete(() =>
		{
			transform.localPosition = Ulti.GetPositionByRowCol(row, col);
			transform.DOScale(new Vector3(1, 1, 1), 0.15f);
		});
	}
}
