/*
 * Builds the top layer. TopInit sizes TopObjArray to the visible grid and creates an object for
 * every cell whose parsed key is not @. NewTop drops a new object onto a cell, removing any
 * existing one first.
 */
using UnityEngine;

/// <summary>
/// 棋盘顶层：按关卡的 top 层（key#序号#四面墙#，@ 为没有）生成顶层物体；狼的技能往格子上扔新的顶层物体
/// </summary>
public class TopSpawner : MonoBehaviour
{
	public static TopSpawner spawn;

	public GameObject TopPrefab;		//顶层物体（TopObj + render）

	[HideInInspector]
	public TopObj[,] TopObjArray;

	void Awake()
	{
		spawn = this;
	}

	/// <summary>
	/// 开局生成顶层，要在 CandySpawner.CandyInit 之前（判断有没有可走的步要看锁）
	/// </summary>
	public void TopInit()
	{
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		TopObjArray = new TopObj[height, width];
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				string top = Singleton<LevelManager>.Instance.top[i, j];
				string key = LevelManager.GetTopKeyByID(top);
				if (key == "@")
				{
					continue;
				}
				// LevelManager splits each cell string into key, index and wall flags, and the
				// index part is parsed as an integer.
				CreateTop(i, j, key, int.Parse(LevelManager.GetTopIndexByID(top)), LevelManager.GetTopTransferByID(top));
			}
		}
	}

	public TopObj CreateTop(int row, int col, string key, int index, string walls)
	{
		GameObject obj = Instantiate(TopPrefab) as GameObject;
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		TopObj script = obj.GetComponent<TopObj>();
		script.InitTopObj(row, col, key, index, walls);
		TopObjArray[row, col] = script;
		return script;
	}

	/// <summary>
	/// 狼的技能：在格子上放一个新的顶层物体（原来有的换掉），它跳进格子
	/// </summary>
	public void NewTop(int row, int col, string key)
	{
		if (TopObjArray[row, col])
		{
			// The old object clears its own slot before CreateTop writes the new one there.
			TopObjArray[row, col].RemoveTopBySuo();
		}
		// Placed objects get index 0 and the wall string "0000".
		TopObj script = CreateTop(row, col, key, 0, "0000");
		script.JumpIn();
	}
}
