/*
 * Represents one top-layer object on a cell and keeps TopSpawner.TopObjArray in step with its Top
 * position. InitTopObj fills the data, parses wall flags for SZ keys and picks a sprite by its
 * type in dDataGameTop. JumpIn, DropTo and DropTo2 move the object with DOTween and keep isJump or
 * isDrop raised until the tween completes. RemoveTopBySuo frees the cell at once, before the
 * removal animation.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 格子上的顶层物体：锁（T、T2、X1、X2，下面的棋子不能动）、传送门入口 I 和出口 O、墙（SZ，
/// top1 上墙、top2 下墙、top3 左墙、top4 右墙）、冻干壳上的盖子 bgdj ...
/// </summary>
public class TopObj : MonoBehaviour
{
	public GameObject render;		//顶层图片（SpriteRenderer）

	[HideInInspector]
	public Top top;

	public bool top1;		//上墙
	public bool top2;		//下墙
	public bool top3;		//左墙
	public bool top4;		//右墙

	public bool isJump;		//正在跳进格子（狼扔过来的）
	public bool isDrop;		//正在跟着传送带移动

	/// <summary>
	/// walls 为四面墙的标记（"1010" 依次是 top1..top4），只有墙（key 含 SZ）才有
	/// </summary>
	public void InitTopObj(int row, int col, string key, int index, string walls)
	{
		top = new Top();
		top.Key = key;
		top.Index = index;
		top.Position = new Vector2(row, col);
		gameObject.name = "Top_" + row + "_" + col + "_" + key;
		if (key.Contains("SZ"))
		{
			char[] aa = walls.ToCharArray();
			// Each of the first four characters maps to one wall, so "1010" sets top1 and top3.
			top1 = aa[0].ToString() == "1";
			top2 = aa[1].ToString() == "1";
			top3 = aa[2].ToString() == "1";
			top4 = aa[3].ToString() == "1";
		}
		int type = int.Parse(Singleton<DataManager>.Instance.dDataGameTop[key]["type"]);
		SpriteRenderer sr = render.GetComponent<SpriteRenderer>();
		// The table's type is 1-based, so type 1 uses TopSprite[0].
		sr.sprite = GameController.Instance.TopSprite[type - 1];
		sr.sortingOrder = 4;
		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
	}

	/// <summary>
	/// 被狼扔到格子上：从上方跳下来，跳完之前 isJump（棋盘算作没有静止）
	/// </summary>
	public void JumpIn()
	{
		isJump = true;
		Vector3 pos = transform.localPosition;
		// Starts one cell height above its slot and bounces down into place over 0.3 s.
		transform.localPosition = pos + new Vector3(0, DataManager.CandySzie, 0);
		transform.DOLocalMove(pos, 0.3f).SetEase(Ease.OutBounce).OnComplete(() =>
		{
			isJump = false;
		});
		BaseUIAnimation.action.TopAnimation(gameObject);
	}

	/// <summary>
	/// 传送带：移到下一格，离开原来的格子
	/// </summary>
	public void DropTo(int row, int col)
	{
		int oldRow = (int)top.Position.x;
		int oldCol = (int)top.Position.y;
		// The old slot is cleared only if it still points to this object, so an object that has
		// already moved in is not wiped.
		if (TopSpawner.spawn.TopObjArray[oldRow, oldCol] == this)
		{
			TopSpawner.spawn.TopObjArray[oldRow, oldCol] = null;
		}
		TopSpawner.spawn.TopObjArray[row, col] = this;
		top.Position = new Vector2(row, col);
		isDrop = true;
		transform.DOLocalMove(Ulti.GetPositionByRowCol(row, col), 0.3f).OnComplete(() =>
		{
			isDrop = false;
		});
	}

	/// <summary>
	/// 传送带：从链的末尾回到链头（原来的格子已被传送带清掉），缩小后在新格子出现
	/// </summary>
	public void DropTo2(int row, int col)
	{
		// Unlike DropTo, this leaves the old slot alone. The array and position update at once,
		// while the sprite shrinks, jumps to the new cell and grows back over 0.3 s.
		TopSpawner.spawn.TopObjArray[row, col] = this;
		top.Position = new Vector2(row, col);
		isDrop = true;
		transform.DOScale(new Vector3(0, 0, 1), 0.15f).OnComplete(() =>
		{
			transform.localPosition = Ulti.GetPositionByRowCol(row, col);
			transform.DOScale(new Vector3(1, 1, 1), 0.15f).OnComplete(() =>
			{
				isDrop = false;
			});
		});
	}

	/// <summary>
	/// 去掉这个顶层物体（锁被消开、刷子刷掉冻干壳的盖子）：格子马上空出来，图片缩小后销毁
	/// </summary>
	public void RemoveTopBySuo()
	{
		int row = (int)top.Position.x;
		int col = (int)top.Position.y;
		if (TopSpawner.spawn.TopObjArray[row, col] == this)
		{
			TopSpawner.spawn.TopObjArray[row, col] = null;
		}
		SoundController.Sound.play("obstacle_remove", 200);
		BaseUIAnimation.action.DestroyTopAnimation2(gameObject, row, col);
	}
}
