/*
 * Builds the static layers of the board from LevelManager's grids: cells, barriers, belts and ice.
 * Each piece is instantiated under CandySpawner's CandyParent and recorded in a [row, column]
 * array. GribInit visits every position once and reads the first '#' field of each layer to decide
 * what to spawn. An ice block can span several cells, so only its anchor is spawned, sized by
 * IceSize and centered over the block. Update removes that picture once LevelManager marks the
 * anchor as X.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 棋盘底层：按关卡的 sub / barrier / transfer / ice 层生成格子、障碍、传送带和冰块。
/// 数组都是 [行, 列]，第0行在最下面；没有格子（sub 为 N）的地方数组里是 null
/// </summary>
public class GribSpawner : MonoBehaviour
{
	public static GribSpawner spawn;

	public GameObject CellPrefab;		//格子（CellObj + render）
	public GameObject BarrierPrefab;	//障碍（BarrierObj + SpriteRenderer）
	public GameObject BeltPrefab;		//传送带（BeltObj + render）
	public GameObject IcePrefab;		//冰块（SpriteRenderer），一块冰可以占多格

	[HideInInspector]
	public CellObj[,] CellObjArray;
	[HideInInspector]
	public BarrierObj[,] BarrierArray;
	[HideInInspector]
	public BeltObj[,] BeltArray;

	//冰块锚点（左上格）→ 冰块图片；冰块被收集后（锚点变成 X）去掉图片
	private Dictionary<Vector2, GameObject> dIceObj = new Dictionary<Vector2, GameObject>();

	void Awake()
	{
		spawn = this;
	}

	/// <summary>
	/// 开局生成棋盘底层，要在 CandySpawner.CandyInit 之前
	/// </summary>
	public void GribInit()
	{
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		// The arrays are reallocated on every call, so entries from a previous board are dropped;
		// positions with no object of that kind stay null.
		CellObjArray = new CellObj[height, width];
		BarrierArray = new BarrierObj[height, width];
		BeltArray = new BeltObj[height, width];

		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				//地形：N 为空洞，不生成格子
				string subKey = LevelManager.GetSubKeyByID(Singleton<LevelManager>.Instance.sub[i, j]);
				if (subKey != "N")
				{
					NewCell(i, j, subKey);
				}

				//障碍：key#0#，N 为没有
				string barrierKey = Singleton<LevelManager>.Instance.barrier[i, j].Split('#')[0];
				if (barrierKey != "N")
				{
					NewBarrier(i, j, barrierKey);
				}

				//传送带/轨道：key#状态#，N 为没有
				string transferKey = Singleton<LevelManager>.Instance.transfer[i, j].Split('#')[0];
				if (transferKey != "N")
				{
					NewBelt(i, j, transferKey);
				}

				//冰块：key#序号#N#，序号0是锚点，X 为没有
				string[] ice = Singleton<LevelManager>.Instance.ice[i, j].Split('#');
				// Only the anchor part, index 0, spawns a picture; the other cells of the same
				// block are skipped, so a 2x2 block gets one image, not four.
				if (ice[0] != "X" && ice[1] == "0")
				{
					NewIce(i, j, ice[0]);
				}
			}
		}
	}

	public CellObj NewCell(int row, int col, string key)
	{
		GameObject obj = Instantiate(CellPrefab) as GameObject;
		// CandySpawner.spawn must already exist, since every board piece is parented to its
		// CandyParent.
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		CellObj script = obj.GetComponent<CellObj>();
		script.InitCellObj(row, col, key);
		CellObjArray[row, col] = script;
		return script;
	}

	/// <summary>
	/// 在格子上放一个障碍（开局的障碍，和地板关里铺的地板 PDB）
	/// </summary>
	public BarrierObj NewBarrier(int row, int col, string key)
	{
		GameObject obj = Instantiate(BarrierPrefab) as GameObject;
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		BarrierObj script = obj.GetComponent<BarrierObj>();
		script.InitBarrierObj(row, col, key);
		BarrierArray[row, col] = script;
		return script;
	}

	public BeltObj NewBelt(int row, int col, string key)
	{
		GameObject obj = Instantiate(BeltPrefab) as GameObject;
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		BeltObj script = obj.GetComponent<BeltObj>();
		script.InitBeltObj(row, col, key);
		BeltArray[row, col] = script;
		return script;
	}

	/// <summary>
	/// 冰块图片放在它所占格子的中间（锚点在左上，向下、向右展开）
	/// </summary>
	public void NewIce(int row, int col, string key)
	{
		GameObject obj = Instantiate(IcePrefab) as GameObject;
		obj.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
		obj.name = "Ice_" + row + "_" + col + "_" + key;
		int resType = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["resType"]);
		SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
		// resType is 1-based, so resType 1 uses IceSprite[0].
		sr.sprite = GameController.Instance.IceSprite[resType - 1];
		sr.sortingOrder = 1;

		int w, h;
		IceSize(key, out w, out h);
		// Shifts from the anchor cell to the block's center. For shape 6 lying flat (w 3, h 2),
		// the offset is one CandySzie right and half a CandySzie down.
		obj.transform.localPosition = Ulti.GetPositionByRowCol(row, col) + new Vector3((w - 1) * DataManager.CandySzie / 2f, -(h - 1) * DataManager.CandySzie / 2f, 0);
		dIceObj[new Vector2(row, col)] = obj;
	}

	void Update()
	{
		if (dIceObj.Count == 0)
		{
			return;
		}
		//冰块整块揭开后被收集（飞向目标），棋盘上的这块冰去掉
		List<Vector2> over = new List<Vector2>();
		foreach (KeyValuePair<Vector2, GameObject> kv in dIceObj)
		{
			if (Singleton<LevelManager>.Instance.ice[(int)kv.Key.x, (int)kv.Key.y].Split('#')[0] == "X")
			{
				over.Add(kv.Key);
			}
		}
		for (int i = 0; i < over.Count; i++)
		{
			Destroy(dIceObj[over[i]]);
			dIceObj.Remove(over[i]);
		}
	}

	/// <summary>
	/// 冰块的宽和高（格子数）：shape 为格子数，direction 1 为竖放
	/// </summary>
	public static void IceSize(string key, out int w, out int h)
	{
		int shape = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["shape"]);
		int direction = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["direction"]);
		w = 1;
		h = 1;
		// A shape not listed here keeps 1x1.
		if (shape == 2) { w = 2; h = 1; }
		else if (shape == 4) { w = 2; h = 2; }
		else if (shape == 6) { w = 3; h = 2; }
		else if (shape == 8) { w = 4; h = 2; }
		else if (shape == 12) { w = 4; h = 3; }
		//竖放
		if (direction == 1 && shape != 4)
		{
			int t = w;
			w = h;
			h = t;
		}
	}
}
