/*
 * Applies the match rules to the board, running from Update while the board is ready and no
 * reshuffle is in progress. GetTypes turns the board into a grid of colours 1 to 6, where 0 cannot
 * match. FindLines finds runs of three or more, GroupLines joins runs that share cells, and
 * RemoveGroup scores each group, creates a special piece and removes the members and nearby
 * obstacles. UseSkill turns a special piece into a set of cells that HitCells clears, and HitCell
 * removes barriers and tracks when each ice block is fully uncovered. checkAction and
 * IECheckStalemate use CheckStalemate to find possible swaps and ask PassLevel for a reshuffle
 * when none remain. isChange, isJelly, addDangao and IceOpen carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 消除规则：三消、四消、五消、L/T 形，合成技能，技能与技能组合的消除范围，
/// 连消（下落后的再次消除），死局检测与提示。
/// 格子坐标 [row, col]，row 0 为最下面一行。
/// </summary>
public class RemoveControlle : MonoBehaviour
{
	public static RemoveControlle Controlle;

	/// <summary>
	/// 玩家交换成功到 CandySpawner.CandyProcess 处理完交换的棋子之间为 true，
	/// 这段时间里的消除由 CheckObj 处理（技能生成在交换的棋子上）。
	/// </summary>
	public bool isChange = false;

	/// <summary>
	/// 玩家交换后为 true，到这一步的连消结束为止；这期间地板（果酱）会随消除蔓延。
	/// </summary>
	public bool isJelly = false;

	/// <summary>
	/// 需要从上方生成的蛋糕数量
	/// </summary>
	public int addDangao = 0;

	//冰块（雪糕）被揭开的格子
	private bool[,] IceOpen;

	void Awake()
	{
		// Each Awake overwrites the static field, so the newest instance becomes Controlle.
		Controlle = this;
	}

	void Update()
	{
		// All null and state checks happen before anything reads the board arrays.
		if (!isBoardReady())
		{
			return;
		}
		if (PassLevel.action.isRestChange)
		{
			return;
		}
		// The whole board is scanned every frame that passes the checks.
		_CheckRemove();
	}

	bool isBoardReady()
	{
		// While b_CandyObjArray is set the board is still being generated, so nothing is removed.
		if (CandySpawner.spawn == null || CandySpawner.spawn.CandyObjArray == null || CandySpawner.spawn.b_CandyObjArray)
		{
			return false;
		}
		if (PassLevel.action == null || GameLogic.action == null)
		{
			return false;
		}
		if (GameLogic.action.mGameState != GameState.Playering)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The size is read from LevelManager on every access, so it follows a level change without
	/// caching.
	/// </summary>
	int Height
	{
		get { return Singleton<LevelManager>.Instance.GribVisibleSize.height; }
	}

	int Width
	{
		get { return Singleton<LevelManager>.Instance.GribVisibleSize.width; }
	}

	#region 类型
	/// <summary>
	/// 是否为同色(1..6)且没有在消除中的棋子
	/// </summary>
	public bool IsSameType(CandyObj obj, int type)
	{
		if (obj == null)
		{
			return false;
		}
		// Only colours 1 to 6 can match; special or obstacle types fail here.
		if (type < 1 || type > 6)
		{
			return false;
		}
		if (obj.candy.CandyType != type)
		{
			return false;
		}
		if (isRemoving(obj))
		{
			return false;
		}
		return true;
	}

	bool isRemoving(CandyObj obj)
	{
		// A piece moving away to be removed (isRemoveMove) counts the same as one in a removal
		// state.
		return obj.candy.State == CandyState.REMOVING || obj.candy.State == CandyState.REMOVE || obj.candy.State == CandyState.REMOVEEND || obj.candy.isRemoveMove;
	}

	/// <summary>
	/// 格子上用于消除判断的颜色类型(1..6)，0 表示不能参与消除。
	/// 生成棋盘时（b_CandyObjArray）读计划中的 key。
	/// </summary>
	int GetCellType(int row, int col, bool bOnlyNormal = false)
	{
		// Out-of-range cells give 0, so callers can look at neighbours without their own bounds
		// checks.
		if (row < 0 || col < 0 || row >= Height || col >= Width)
		{
			return 0;
		}
		// During generation the colour comes from the planned key through dDataGameObj's "type"
		// column.
		if (CandySpawner.spawn.b_CandyObjArray)
		{
			if (CandySpawner.spawn._CandyObjArray[row, col] == null)
			{
				return 0;
			}
			return GetKeyType(CandySpawner.spawn.GetMapKey(row, col));
		}
		CandyObj obj = CandySpawner.spawn.CandyObjArray[row, col];
		if (obj == null || isRemoving(obj))
		{
			return 0;
		}
		// With bOnlyNormal, pieces not in NORMAL state give 0, so _CheckRemove matches only
		// settled pieces.
		if (bOnlyNormal && obj.candy.State != CandyState.NORMAL)
		{
			return 0;
		}
		int type = obj.candy.CandyType;
		if (type < 1 || type > 6)
		{
			return 0;
		}
		return type;
	}

	int GetKeyType(string key)
	{
		if (!Singleton<DataManager>.Instance.dDataGameObj.ContainsKey(key))
		{
			return 0;
		}
		// int.Parse throws when the row lacks a numeric "type".
		int type = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
		if (type < 1 || type > 6)
		{
			return 0;
		}
		return type;
	}

	/// <summary>
	/// 该格子的棋子不能被交换移动：顶层有锁（downmove 不为 Y），或棋子本身 move 不为 Y
	/// </summary>
	public bool isLockMove(int row, int col)
	{
		// With no top layer array the cell counts as unlocked at this step.
		if (TopSpawner.spawn.TopObjArray != null && TopSpawner.spawn.TopObjArray[row, col])
		{
			string topKey = TopSpawner.spawn.TopObjArray[row, col].top.Key;
			if (Singleton<DataManager>.Instance.dDataGameTop[topKey]["downmove"] != "Y")
			{
				return true;
			}
		}
		string key = null;
		if (CandySpawner.spawn.b_CandyObjArray)
		{
			key = CandySpawner.spawn._CandyObjArray[row, col];
		}
		else if (CandySpawner.spawn.CandyObjArray[row, col])
		{
			key = CandySpawner.spawn.CandyObjArray[row, col].candy.Key;
		}
		// An empty cell counts as locked, so isMoveCell never offers it as a swap.
		if (key == null)
		{
			return true;
		}
		// The dDataGameObj indexer throws for a key that is not in the table.
		if (Singleton<DataManager>.Instance.dDataGameObj[key]["move"] != "Y")
		{
			return true;
		}
		return false;
	}
	#endregion

	#region 连线
	/// <summary>
	/// 一条横向或纵向的同色线（3个及以上）
	/// </summary>
	class Line
	{
		/// <summary>
		/// Each cell is stored as (row, col).
		/// </summary>
		public List<Vector2> cells = new List<Vector2>();
		public bool bRow;
	}

	/// <summary>
	/// 找出 types 中所有长度不少于3的横线和竖线
	/// </summary>
	List<Line> FindLines(int[,] types)
	{
		List<Line> lines = new List<Line>();
		for (int i = 0; i < Height; i++)
		{
			int j = 0;
			while (j < Width)
			{
				int t = types[i, j];
				// k runs forward while the type repeats; a 0 never starts a run.
				int k = j + 1;
				while (t != 0 && k < Width && types[i, k] == t) k++;
				if (t != 0 && k - j >= 3)
				{
					Line line = new Line();
					line.bRow = true;
					for (int m = j; m < k; m++) line.cells.Add(new Vector2(i, m));
					lines.Add(line);
				}
				// The scan jumps past a whole run: for row types 2 2 2 2 5, j = 0 gives k = 4 and
				// one line of 4, then j = 4 gives a run of 1 and the scan ends.
				j = (t != 0) ? k : j + 1;
			}
		}
		// Columns are scanned the same way with the roles of row and column swapped.
		for (int j = 0; j < Width; j++)
		{
			int i = 0;
			while (i < Height)
			{
				int t = types[i, j];
				int k = i + 1;
				while (t != 0 && k < Height && types[k, j] == t) k++;
				if (t != 0 && k - i >= 3)
				{
					Line line = new Line();
					line.bRow = false;
					for (int m = i; m < k; m++) line.cells.Add(new Vector2(m, j));
					lines.Add(line);
				}
				i = (t != 0) ? k : i + 1;
			}
		}
		return lines;
	}

	int[,] GetTypes(bool bOnlyNormal)
	{
		int[,] types = new int[Height, Width];
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				types[i, j] = GetCellType(i, j, bOnlyNormal);
			}
		}
		return types;
	}

	/// <summary>
	/// 把有公共格子的线合成一组（L/T 形）
	/// </summary>
	List<List<Line>> GroupLines(List<Line> lines)
	{
		List<List<Line>> groups = new List<List<Line>>();
		// used puts each line into exactly one group.
		bool[] used = new bool[lines.Count];
		for (int a = 0; a < lines.Count; a++)
		{
			if (used[a]) continue;
			used[a] = true;
			List<Line> group = new List<Line>();
			group.Add(lines[a]);
			// The group grows while it is walked, so joins pass through: if A crosses B and B
			// crosses C, all three form one group even when A and C share no cell.
			for (int g = 0; g < group.Count; g++)
			{
				for (int b = 0; b < lines.Count; b++)
				{
					if (used[b]) continue;
					if (isCross(group[g], lines[b]))
					{
						used[b] = true;
						group.Add(lines[b]);
					}
				}
			}
			groups.Add(group);
		}
		return groups;
	}

	bool isCross(Line a, Line b)
	{
		for (int i = 0; i < a.cells.Count; i++)
		{
			// Cells are whole-number Vector2 values, so Contains finds equal cells exactly.
			if (b.cells.Contains(a.cells[i])) return true;
		}
		return false;
	}

	/// <summary>
	/// 有没有已经连成三个的同色棋子（洗牌后检测用）
	/// </summary>
	public bool CheckThreeRemove()
	{
		// Moving pieces count too, since bOnlyNormal is false.
		return FindLines(GetTypes(false)).Count > 0;
	}

	/// <summary>
	/// 四消检测：c 现在所在的格子上是否连成线，返回线上的棋子（不足三个时为空）
	/// </summary>
	public List<CandyObj> RuleCheckerFour(CandyObj c)
	{
		List<CandyObj> list = new List<CandyObj>();
		int row = (int)c.candy.Position.x;
		int col = (int)c.candy.Position.y;
		List<CandyObj> rowList = c.GetRow(c.candy.Position, c.candy.CandyType);
		List<CandyObj> colList = c.GetCollumn(c.candy.Position, c.candy.CandyType);
		// A direction counts only when its list has at least two pieces; c is added once at the
		// end, after both directions.
		if (rowList.Count >= 2)
		{
			list.AddRange(rowList);
		}
		if (colList.Count >= 2)
		{
			list.AddRange(colList);
		}
		if (list.Count > 0)
		{
			list.Add(c);
		}
		return list;
	}
	#endregion

	#region 消除
	/// <summary>
	/// 交换后检测 c 所在位置的连线并消除，技能生成在 c 上
	/// </summary>
	public void CheckObj(CandyObj c)
	{
		if (c == null || isRemoving(c))
		{
			return;
		}
		int type = c.candy.CandyType;
		if (type < 1 || type > 6)
		{
			return;
		}
		// Moving pieces count here because the swapped piece itself may not be in NORMAL state
		// yet.
		int[,] types = GetTypes(false);
		List<Line> lines = FindLines(types);
		List<Line> group = new List<Line>();
		for (int i = 0; i < lines.Count; i++)
		{
			if (lines[i].cells.Contains(c.candy.Position))
			{
				group.Add(lines[i]);
			}
		}
		if (group.Count == 0)
		{
			return;
		}
		// 与经过 c 的线相交的线也算在同一组
		List<List<Line>> groups = GroupLines(lines);
		for (int i = 0; i < groups.Count; i++)
		{
			// Any line through c is enough to find its group, since lines crossing at c always end
			// up in the same group.
			if (groups[i].Contains(group[0]))
			{
				RemoveGroup(groups[i], c);
				return;
			}
		}
	}

	/// <summary>
	/// 检测并消除棋盘上所有静止棋子连成的线（连消）
	/// </summary>
	public void _CheckRemove()
	{
		// 交换后到 CandyProcess 处理交换的棋子之前不检测，留给 CheckObj（技能生成在交换的棋子上）
		if (!isBoardReady() || isChange)
		{
			return;
		}
		List<Line> lines = FindLines(GetTypes(true));
		if (lines.Count == 0)
		{
			return;
		}
		List<List<Line>> groups = GroupLines(lines);
		for (int i = 0; i < groups.Count; i++)
		{
			// No hint is given, so each special piece appears at the middle of its longest line or
			// at the crossing cell.
			RemoveGroup(groups[i], null);
		}
	}

	/// <summary>
	/// 消除一组连线：五连成彩色炸弹，横竖相交成 L/T，四连成横/竖条纹，其余直接消除
	/// </summary>
	void RemoveGroup(List<Line> group, CandyObj pivotHint)
	{
		List<CandyObj> members = new List<CandyObj>();
		int maxLen = 0;
		Line longest = null;
		Line rowLine = null;
		Line colLine = null;
		for (int i = 0; i < group.Count; i++)
		{
			Line line = group[i];
			// With strict >, the first of two equally long lines stays the longest.
			if (line.cells.Count > maxLen)
			{
				maxLen = line.cells.Count;
				longest = line;
			}
			if (line.bRow && rowLine == null) rowLine = line;
			if (!line.bRow && colLine == null) colLine = line;
			for (int k = 0; k < line.cells.Count; k++)
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[(int)line.cells[k].x, (int)line.cells[k].y];
				// A crossing cell lies on two lines but is added once.
				if (obj && !members.Contains(obj))
				{
					members.Add(obj);
				}
			}
		}
		if (members.Count == 0)
		{
			return;
		}

		SkillType skill = SkillType.NONE;
		// The middle index: a line of 4 gives index 2, the third cell; a line of 5 gives its
		// centre.
		Vector2 pivotPos = longest.cells[longest.cells.Count / 2];
		// Five or more in a line wins over an L or T shape in the same group.
		if (maxLen >= 5)
		{
			skill = SkillType.C_SKILL;
		}
		else if (rowLine != null && colLine != null)
		{
			// If the lines share more than one cell, the last shared cell in the row wins.
			Vector2 cross = rowLine.cells[0];
			for (int k = 0; k < rowLine.cells.Count; k++)
			{
				if (colLine.cells.Contains(rowLine.cells[k]))
				{
					cross = rowLine.cells[k];
				}
			}
			pivotPos = cross;
			// The crossing at an end of both lines makes an L; anywhere else makes a T. Row
			// (3,0)-(3,2) with column (3,2)-(5,2) meets at (3,2), an end of both, so L; row
			// (3,0)-(3,2) with column (1,1)-(3,1) meets mid-row, so T.
			bool bEndRow = (cross == rowLine.cells[0] || cross == rowLine.cells[rowLine.cells.Count - 1]);
			bool bEndCol = (cross == colLine.cells[0] || cross == colLine.cells[colLine.cells.Count - 1]);
			skill = (bEndRow && bEndCol) ? SkillType.L_SKILL : SkillType.T_SKILL;
		}
		else if (maxLen == 4)
		{
			// A straight four makes a horizontal or vertical striped piece according to the line's
			// direction.
			skill = longest.bRow ? SkillType.H_SKILL : SkillType.V_SKILL;
		}

		CandyObj pivot = null;
		if (skill != SkillType.NONE)
		{
			// The new special piece goes on the hint first, then the cell at pivotPos, then the
			// first member without a skill, so an existing special piece is never replaced.
			if (pivotHint != null && members.Contains(pivotHint) && pivotHint.candy.skillType == SkillType.NONE)
			{
				pivot = pivotHint;
			}
			else
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[(int)pivotPos.x, (int)pivotPos.y];
				if (obj && members.Contains(obj) && obj.candy.skillType == SkillType.NONE)
				{
					pivot = obj;
				}
				else
				{
					for (int i = 0; i < members.Count; i++)
					{
						if (members[i].candy.skillType == SkillType.NONE)
						{
							pivot = members[i];
							break;
						}
					}
				}
			}
			if (pivot == null)
			{
				// When every member already has a skill, the group is removed without creating a
				// new one.
				skill = SkillType.NONE;
			}
		}

		// 分数与连击
		CalcScore._iCombo++;
		// The score depends only on how many members the group has, and the combo counter rises
		// once per group until checkAction resets it.
		int iScore = CalcScore.Instance.GetRemoveScore(members.Count);
		CandyObj scoreObj = pivot != null ? pivot : members[members.Count / 2];
		EffectSpawner.spawn.CreateScoreBubble((int)scoreObj.candy.Position.x, (int)scoreObj.candy.Position.y, iScore, scoreObj.candy.CandyType);
		SoundController.Sound.playNow("candy_remove");

		// 地板关：玩家这一步引起的消除中，有一格已铺地板，整组都铺上
		bool bLaying = false;
		// Floor spreads only during a player's move, when isJelly is true.
		if (isJelly)
		{
			for (int i = 0; i < members.Count; i++)
			{
				if (isFloor((int)members[i].candy.Position.x, (int)members[i].candy.Position.y))
				{
					bLaying = true;
				}
			}
		}

		// Nearby obstacles are gathered before any member is destroyed.
		List<CandyObj> neighbours = GetNeighbours(members);

		for (int i = 0; i < members.Count; i++)
		{
			CandyObj obj = members[i];
			if (bLaying)
			{
				obj.candy.islaying = true;
			}
			// The pivot is kept and turned into the special piece below.
			if (obj == pivot)
			{
				continue;
			}
			if (obj.candy.skillType != SkillType.NONE)
			{
				// Members that already have a skill are destroyed in place and never merged into
				// the pivot.
				obj.Destroy();
			}
			else if (skill != SkillType.NONE && !isLock((int)obj.candy.Position.x, (int)obj.candy.Position.y))
			{
				// Unlocked members move into the pivot; locked ones fall to the Destroy branch
				// below.
				obj.RemoveByCompound(pivot.transform.localPosition);
			}
			else
			{
				obj.Destroy();
			}
		}
		if (pivot != null)
		{
			if (bLaying)
			{
				LayFloor((int)pivot.candy.Position.x, (int)pivot.candy.Position.y);
			}
			// The pivot is never destroyed, so its cell is hit here to clear its barrier and
			// uncover its ice.
			HitCell((int)pivot.candy.Position.x, (int)pivot.candy.Position.y);
			pivot.ChangeToSkill(skill);
		}
		for (int i = 0; i < neighbours.Count; i++)
		{
			neighbours[i].Destroy();
		}
	}

	/// <summary>
	/// 与消除的棋子相邻的障碍类棋子（类型大于6）会被一起消掉
	/// </summary>
	List<CandyObj> GetNeighbours(List<CandyObj> members)
	{
		List<CandyObj> list = new List<CandyObj>();
		// The four orthogonal neighbours: up, down, right and left.
		int[] dr = { 1, -1, 0, 0 };
		int[] dc = { 0, 0, 1, -1 };
		for (int i = 0; i < members.Count; i++)
		{
			for (int d = 0; d < 4; d++)
			{
				int row = (int)members[i].candy.Position.x + dr[d];
				int col = (int)members[i].candy.Position.y + dc[d];
				if (row < 0 || col < 0 || row >= Height || col >= Width) continue;
				CandyObj obj = CandySpawner.spawn.CandyObjArray[row, col];
				if (obj == null || members.Contains(obj) || list.Contains(obj) || isRemoving(obj)) continue;
				if (isObstacle(obj))
				{
					list.Add(obj);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// 障碍类棋子：类型大于6，不是技能棋子
	/// </summary>
	bool isObstacle(CandyObj obj)
	{
		// Type 100 is left out explicitly, along with any piece that has a skill.
		return obj.candy.CandyType > 6 && obj.candy.CandyType != 100 && obj.candy.skillType == SkillType.NONE;
	}

	bool isLock(int row, int col)
	{
		// A cell is locked when its top layer's downmove column is not "Y".
		if (TopSpawner.spawn.TopObjArray[row, col])
		{
			string topKey = TopSpawner.spawn.TopObjArray[row, col].top.Key;
			return Singleton<DataManager>.Instance.dDataGameTop[topKey]["downmove"] != "Y";
		}
		return false;
	}

	/// <summary>
	/// 棋子受到消除时，先消掉格子上的锁（顶层 downmove 不为 Y），棋子保留。
	/// 返回 true 表示这次消除被锁挡住了。
	/// </summary>
	public bool HitTop(int row, int col)
	{
		if (!isLock(row, col))
		{
			return false;
		}
		TopObj top = TopSpawner.spawn.TopObjArray[row, col];
		// The key is read before the top is removed, so ClearType receives the right key.
		string key = top.top.Key;
		top.RemoveTopBySuo();
		PassLevel.action.ClearType(Vector3.zero, row, col, key, null);
		return true;
	}

	/// <summary>
	/// 棋子被移除时：揭开格子上的冰块，地板关铺地板
	/// </summary>
	public void OnCandyRemove(CandyObj obj)
	{
		int row = (int)obj.candy.Position.x;
		int col = (int)obj.candy.Position.y;
		// islaying is set by RemoveGroup or IEChangeColorToSkill when the piece should leave floor
		// behind.
		if (obj.candy.islaying)
		{
			LayFloor(row, col);
		}
		HitCell(row, col);
	}

	/// <summary>
	/// 清屏棋子（QP）一格被击中：记在整块每一格的 isQingpingList 上（CandySpawner.RuleChecker 每次交换前清掉）。
	/// 整块只释放一次：这块本次第一次被击中、且没有在释放中时返回锚点（PicIndex 0），否则返回 null。
	/// </summary>
	public CandyObj HitQP(CandyObj obj)
	{
		List<CandyObj> cells = GetQPCells(obj);
		bool bFirst = true;
		for (int i = 0; i < cells.Count; i++)
		{
			// Any cell of the block already in use, or already hit in this move, means it was
			// released before.
			if (cells[i].isUseQP || System.Array.IndexOf(cells[i].isQingpingList, true) >= 0)
			{
				bFirst = false;
			}
			// The hit is recorded on every cell of the block, whether or not this call releases
			// it.
			cells[i].isQingpingList[obj.PicIndex] = true;
		}
		return bFirst ? cells[0] : null;
	}

	/// <summary>
	/// 一块 QP 的各格，按 PicIndex 排列。QP 为 2x2（LevelEditor.SaveLevel 从左上的锚点展开）：
	/// 0 1 在上一行，2 3 在下一行。
	/// </summary>
	public List<CandyObj> GetQPCells(CandyObj obj)
	{
		List<CandyObj> cells = new List<CandyObj>();
		// From PicIndex back to the anchor: PicIndex 3 at (4,6) gives anchor (5,5), and the loop
		// then visits (5,5), (5,6), (4,5) and (4,6) for indexes 0 to 3.
		int row = (int)obj.candy.Position.x + obj.PicIndex / 2;
		int col = (int)obj.candy.Position.y - obj.PicIndex % 2;
		for (int k = 0; k < 4; k++)
		{
			int r = row - k / 2;
			int c = col + k % 2;
			CandyObj cell = CandySpawner.spawn.CandyObjArray[r, c];
			// Only cells with the QP key and the expected index are kept, so a partly removed
			// block gives fewer than four.
			if (cell && cell.candy.Key == "QP" && cell.PicIndex == k)
			{
				cells.Add(cell);
			}
		}
		return cells;
	}
	#endregion

	#region 冰块与地板
	/// <summary>
	/// 揭开格子上的冰块；一块冰（可能占多格）全部揭开时收集它
	/// </summary>
	void HitCell(int row, int col)
	{
		// 格子上的障碍（饼干等，地板除外）被消掉
		BarrierObj barrier = GribSpawner.spawn.BarrierArray[row, col];
		// Floor (PDB) stays; any other barrier is removed from the grid, destroyed and counted for
		// the targets.
		if (barrier && barrier.barrier.Key != "PDB")
		{
			string barrierKey = barrier.barrier.Key;
			GribSpawner.spawn.BarrierArray[row, col] = null;
			Destroy(barrier.gameObject);
			PassLevel.action.ClearType(Vector3.zero, row, col, barrierKey, null);
		}

		string[,] ice = Singleton<LevelManager>.Instance.ice;
		if (ice == null)
		{
			return;
		}
		// The grid is rebuilt only when the board size changes.
		if (IceOpen == null || IceOpen.GetLength(0) != Height || IceOpen.GetLength(1) != Width)
		{
			IceOpen = new bool[Height, Width];
		}
		// An ice entry is '#'-separated with the block key first; "X" means no ice.
		string key = ice[row, col].Split('#')[0];
		if (key == "X" || IceOpen[row, col])
		{
			return;
		}
		IceOpen[row, col] = true;

		// 找到盖住这一格的冰块锚点（锚点在左上，形状向下、向右展开）
		for (int i = Height - 1; i >= 0; i--)
		{
			for (int j = 0; j < Width; j++)
			{
				string[] cell = ice[i, j].Split('#');
				// Only anchors of the same key count; their second field is "0".
				if (cell[0] != key || cell[1] != "0")
				{
					continue;
				}
				List<Vector2> cells = GetIceCells(i, j, key);
				if (!cells.Contains(new Vector2(row, col)))
				{
					continue;
				}
				for (int k = 0; k < cells.Count; k++)
				{
					// The block is collected only when its last cell is uncovered; until then this
					// returns.
					if (!IceOpen[(int)cells[k].x, (int)cells[k].y])
					{
						return;
					}
				}
				// 整块冰都揭开了，避免重复收集，把锚点标记掉
				ice[i, j] = "X#0#N#";
				PassLevel.action.ClearType(Vector3.zero, i, j, key, null);
				return;
			}
		}
	}

	/// <summary>
	/// 冰块占的格子
	/// </summary>
	List<Vector2> GetIceCells(int row, int col, string key)
	{
		int w, h;
		// Cells spread down and right from the anchor: a 2x2 block at (5,3) covers (5,3), (5,4),
		// (4,3) and (4,4), with parts outside the board dropped.
		GribSpawner.IceSize(key, out w, out h);
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < h; i++)
		{
			for (int j = 0; j < w; j++)
			{
				if (row - i >= 0 && col + j < Width)
				{
					list.Add(new Vector2(row - i, col + j));
				}
			}
		}
		return list;
	}

	bool isFloor(int row, int col)
	{
		BarrierObj barrier = GribSpawner.spawn.BarrierArray[row, col];
		return barrier && barrier.barrier.Key == "PDB";
	}

	/// <summary>
	/// 在格子上铺地板（PDB）
	/// </summary>
	void LayFloor(int row, int col)
	{
		// Holes with no cell object and cells already floored are skipped, so each floor is laid
		// and counted once.
		if (GribSpawner.spawn.CellObjArray[row, col] == null || isFloor(row, col))
		{
			return;
		}
		GribSpawner.spawn.NewBarrier(row, col, "PDB");
		if (CandySpawner.spawn.CandyObjArray[row, col])
		{
			SkillLevel.action.Createpar_jam(CandySpawner.spawn.CandyObjArray[row, col]);
		}
		// Each newly laid floor is reported as one PDB to the targets.
		PassLevel.action.ClearType(Vector3.zero, row, col, "PDB", null);
	}
	#endregion

	#region 技能
	/// <summary>
	/// 释放技能棋子的技能，之后移除它
	/// </summary>
	public void UseSkill(CandyObj c)
	{
		SkillType skill = c.candy.skillType;
		int row = (int)c.candy.Position.x;
		int col = (int)c.candy.Position.y;
		int color = c.candy.CandyType;
		// The skill is cleared before anything else, so later checks on this piece see it as
		// plain.
		c.candy.skillType = SkillType.NONE;
		// Floor is laid either when the piece carries the flag or when a player's move fires it
		// while it stands on floor.
		bool bLaying = c.candy.islaying || (isJelly && isFloor(row, col));

		List<Vector2> cells = new List<Vector2>();
		switch (skill)
		{
		case SkillType.H_SKILL:
			AddRow(cells, row);
			SoundController.Sound.playNow("skill_line");
			break;
		case SkillType.V_SKILL:
			AddCol(cells, col);
			SoundController.Sound.playNow("skill_line");
			break;
		case SkillType.L_SKILL:
			// An L clears a 3x3 area (r = 1) and a T a 5x5 area (r = 2), cut off at the board
			// edges.
			AddArea(cells, row, col, 1);
			SoundController.Sound.playNow("skill_bomb");
			break;
		case SkillType.T_SKILL:
			AddArea(cells, row, col, 2);
			SoundController.Sound.playNow("skill_bomb");
			break;
		case SkillType.CROSS_SKILL:
			AddRow(cells, row);
			AddCol(cells, col);
			break;
		case SkillType.CROSS_H3_SKILL:
			// k from -1 to 1 gives three rows and three columns centred on the piece.
			for (int k = -1; k <= 1; k++)
			{
				AddRow(cells, row + k);
				AddCol(cells, col + k);
			}
			break;
		case SkillType.H3_SKILL:
			for (int k = -1; k <= 1; k++)
			{
				AddRow(cells, row + k);
			}
			break;
		case SkillType.V3_SKILL:
			for (int k = -1; k <= 1; k++)
			{
				AddCol(cells, col + k);
			}
			break;
		case SkillType.METER_SKILL:
			AddRow(cells, row);
			AddCol(cells, col);
			// A range of max(Height, Width) covers both full diagonals; AddCell drops cells off
			// the board.
			for (int k = -Mathf.Max(Height, Width); k <= Mathf.Max(Height, Width); k++)
			{
				AddCell(cells, row + k, col + k);
				AddCell(cells, row + k, col - k);
			}
			break;
		case SkillType.C_SKILL:
		case SkillType.C_5_SKILL:
			// A colour bomb whose own type is not a colour uses the most common colour on the
			// board.
			if (color < 1 || color > 6)
			{
				color = GetMostType();
			}
			AddType(cells, color);
			SoundController.Sound.playNow("skill_c");
			break;
		case SkillType.C_C_SKILL:
			// Adding every row covers the whole board.
			for (int i = 0; i < Height; i++)
			{
				AddRow(cells, i);
			}
			break;
		case SkillType.T_C_SKILL:
		case SkillType.L_C_SKILL:
		case SkillType.RANDOM_C_H_V_SKILL:
			if (color < 1 || color > 6)
			{
				color = GetMostType();
			}
			// These combos return early; the coroutine turns the matching pieces into special
			// pieces and fires them.
			c.RemovePiece();
			StartCoroutine(IEChangeColorToSkill(skill, color, bLaying));
			return;
		}

		// The piece's own cell is taken out so HitCells does not destroy it again after
		// RemovePiece.
		cells.Remove(new Vector2(row, col));
		c.RemovePiece();
		HitCells(cells, bLaying);
	}

	/// <summary>
	/// 技能范围内的格子：棋子被消除（带技能的会连锁释放），空格子上的冰块被揭开
	/// </summary>
	void HitCells(List<Vector2> cells, bool bLaying)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			int row = (int)cells[i].x;
			int col = (int)cells[i].y;
			// Holes are skipped; cells without a piece still have their ice uncovered.
			if (GribSpawner.spawn.CellObjArray[row, col] == null)
			{
				continue;
			}
			CandyObj obj = CandySpawner.spawn.CandyObjArray[row, col];
			if (bLaying)
			{
				LayFloor(row, col);
			}
			if (obj == null)
			{
				HitCell(row, col);
				continue;
			}
			if (isRemoving(obj))
			{
				continue;
			}
			CalcScore.Instance.AddScore(CalcScore.Instance.iCandyBase);
			// The flag is set before Destroy so the removal knows a skill caused it.
			obj.candy.isSkillRemove = true;
			obj.Destroy();
		}
	}

	/// <summary>
	/// 彩色炸弹与 T/L/条纹组合：同色的棋子都变成对应技能，再依次释放
	/// </summary>
	IEnumerator IEChangeColorToSkill(SkillType skill, int color, bool bLaying)
	{
		List<CandyObj> list = new List<CandyObj>();
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[i, j];
				if (obj && !isRemoving(obj) && obj.candy.CandyType == color)
				{
					SkillType s = SkillType.T_SKILL;
					if (skill == SkillType.L_C_SKILL)
					{
						s = SkillType.L_SKILL;
					}
					else if (skill == SkillType.RANDOM_C_H_V_SKILL)
					{
						s = Random.Range(0, 100) < 50 ? SkillType.H_SKILL : SkillType.V_SKILL;
					}
					obj.ChangeToSkill(s, true, false, false);
					// WAIT is not NORMAL, so _CheckRemove ignores these pieces while they wait to
					// fire.
					obj.candy.State = CandyState.WAIT;
					obj.candy.islaying = bLaying;
					list.Add(obj);
				}
			}
		}
		// After a 0.5 s pause the pieces fire one by one every 0.1 s: eight pieces take about 1.3
		// s in total.
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < list.Count; i++)
		{
			// Pieces already removed by an earlier blast in the chain are skipped.
			if (list[i] && !isRemoving(list[i]))
			{
				list[i].Destroy();
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	void AddCell(List<Vector2> cells, int row, int col)
	{
		if (row < 0 || col < 0 || row >= Height || col >= Width)
		{
			return;
		}
		Vector2 v = new Vector2(row, col);
		// Duplicates are dropped, so overlapping rows, columns and areas list each cell once.
		if (!cells.Contains(v))
		{
			cells.Add(v);
		}
	}

	void AddRow(List<Vector2> cells, int row)
	{
		for (int j = 0; j < Width; j++)
		{
			AddCell(cells, row, j);
		}
	}

	void AddCol(List<Vector2> cells, int col)
	{
		for (int i = 0; i < Height; i++)
		{
			AddCell(cells, i, col);
		}
	}

	void AddArea(List<Vector2> cells, int row, int col, int r)
	{
		for (int i = -r; i <= r; i++)
		{
			for (int j = -r; j <= r; j++)
			{
				AddCell(cells, row + i, col + j);
			}
		}
	}

	void AddType(List<Vector2> cells, int type)
	{
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[i, j];
				if (obj && obj.candy.CandyType == type)
				{
					AddCell(cells, i, j);
				}
			}
		}
	}

	/// <summary>
	/// 棋盘上最多的颜色
	/// </summary>
	int GetMostType()
	{
		// Index 0 collects cells that are not colours and is never chosen.
		int[] count = new int[7];
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				int t = GetCellType(i, j);
				count[t]++;
			}
		}
		// Ties keep the lower colour, and an empty board gives colour 1.
		int best = 1;
		for (int t = 1; t <= 6; t++)
		{
			if (count[t] > count[best])
			{
				best = t;
			}
		}
		return best;
	}
	#endregion

	#region 一步结束
	/// <summary>
	/// 玩家交换成功后启动：等棋盘静止、没有连消后，这一步结束，检查死局
	/// </summary>
	public IEnumerator checkAction()
	{
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			// Polled every 0.1 s until skills can be used, no swap is pending, no line remains and
			// the board is full.
			if (PassLevel.action.isCanUseSkill(true) && !isChange && FindLines(GetTypes(false)).Count == 0 && isBoardFull())
			{
				break;
			}
		}
		isJelly = false;
		// The combo count starts again for the next move.
		CalcScore._iCombo = 0;
		if (!PassLevel.isWinFlag && LevelManager.iNowMove > 0 && !PassLevel.action.isRestChange)
		{
			Dictionary<Vector2, OrientationType> dic = CheckStalemate();
			if (dic == null || dic.Count == 1)
			{
				PassLevel.action.StartCheckStalemate(true);
			}
		}
	}
	#endregion

	#region 死局
	/// <summary>
	/// 找出所有能消除的交换：key 为棋子所在格子，value 为交换方向（两颗棋子各一条）。
	/// 没有可交换的返回 null。
	/// bTips：在一组可交换的棋子上播放提示；bSkill：技能棋子之间的交换也算；bRandom：随机挑一组提示。
	/// </summary>
	public Dictionary<Vector2, OrientationType> CheckStalemate(bool bTips = false, bool bSkill = true, bool bRandom = false)
	{
		Dictionary<Vector2, OrientationType> dic = new Dictionary<Vector2, OrientationType>();
		List<Vector2> moves = new List<Vector2>();
		int[,] types = GetTypes(false);
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				// Only cells that hold a piece and can move are tested.
				if (!isMoveCell(i, j)) continue;
				// 只向上、向右检查，避免重复
				if (i + 1 < Height && isMoveCell(i + 1, j) && !GameLogic.action.isWall(i, j, 1, 0) && isSwapRemove(types, i, j, i + 1, j, bSkill))
				{
					// Each cell keeps one direction, and later writes replace earlier ones; moves
					// keeps the starting cells.
					dic[new Vector2(i, j)] = OrientationType.UP;
					dic[new Vector2(i + 1, j)] = OrientationType.DOWN;
					moves.Add(new Vector2(i, j));
				}
				if (j + 1 < Width && isMoveCell(i, j + 1) && !GameLogic.action.isWall(i, j, 0, 1) && isSwapRemove(types, i, j, i, j + 1, bSkill))
				{
					dic[new Vector2(i, j)] = OrientationType.RIGHT;
					dic[new Vector2(i, j + 1)] = OrientationType.LEFT;
					moves.Add(new Vector2(i, j));
				}
			}
		}
		if (moves.Count == 0)
		{
			return null;
		}
		// No hint is played while the board is still being generated.
		if (bTips && !CandySpawner.spawn.b_CandyObjArray)
		{
			Vector2 v = moves[bRandom ? Random.Range(0, moves.Count) : 0];
			OrientationType o = dic[v];
			// A starting cell's own write comes after any write from the cells below or to its
			// left, so o is UP or RIGHT and v2 is the cell above or to the right.
			Vector2 v2 = v + ((o == OrientationType.UP) ? new Vector2(1, 0) : new Vector2(0, 1));
			CandyObj obj1 = CandySpawner.spawn.CandyObjArray[(int)v.x, (int)v.y];
			CandyObj obj2 = CandySpawner.spawn.CandyObjArray[(int)v2.x, (int)v2.y];
			if (obj1) obj1.PlayTips();
			if (obj2) obj2.PlayTips();
		}
		return dic;
	}

	bool isMoveCell(int row, int col)
	{
		if (CandySpawner.spawn.b_CandyObjArray)
		{
			if (CandySpawner.spawn._CandyObjArray[row, col] == null)
			{
				return false;
			}
		}
		else
		{
			CandyObj obj = CandySpawner.spawn.CandyObjArray[row, col];
			if (obj == null || isRemoving(obj))
			{
				return false;
			}
		}
		return !isLockMove(row, col);
	}

	/// <summary>
	/// 交换 (r1,c1) 和 (r2,c2) 后能否消除
	/// </summary>
	bool isSwapRemove(int[,] types, int r1, int c1, int r2, int c2, bool bSkill)
	{
		if (bSkill && !CandySpawner.spawn.b_CandyObjArray)
		{
			CandyObj obj1 = CandySpawner.spawn.CandyObjArray[r1, c1];
			CandyObj obj2 = CandySpawner.spawn.CandyObjArray[r2, c2];
			bool bSkill1 = obj1.candy.skillType != SkillType.NONE;
			bool bSkill2 = obj2.candy.skillType != SkillType.NONE;
			if (bSkill1 && bSkill2)
			{
				return true;
			}
			// A colour bomb swapped with any piece of type 6 or less counts as a move.
			if ((obj1.candy.skillType == SkillType.C_SKILL && obj2.candy.CandyType <= 6) || (obj2.candy.skillType == SkillType.C_SKILL && obj1.candy.CandyType <= 6))
			{
				return true;
			}
		}
		int t1 = types[r1, c1];
		int t2 = types[r2, c2];
		// Swapping two cells of the same type, including two 0s, changes nothing.
		if (t1 == t2)
		{
			return false;
		}
		// The shared grid is swapped only for the test and restored before returning, so later
		// tests see the original board.
		types[r1, c1] = t2;
		types[r2, c2] = t1;
		bool b = isLineAt(types, r1, c1) || isLineAt(types, r2, c2);
		types[r1, c1] = t1;
		types[r2, c2] = t2;
		return b;
	}

	bool isLineAt(int[,] types, int row, int col)
	{
		int t = types[row, col];
		if (t == 0)
		{
			return false;
		}
		int n = 1;
		// Runs are counted on both sides of the cell: a cell placed between two matching cells, or
		// after two of them, gives n = 3.
		for (int j = col + 1; j < Width && types[row, j] == t; j++) n++;
		for (int j = col - 1; j >= 0 && types[row, j] == t; j--) n++;
		if (n >= 3)
		{
			return true;
		}
		n = 1;
		for (int i = row + 1; i < Height && types[i, col] == t; i++) n++;
		for (int i = row - 1; i >= 0 && types[i, col] == t; i--) n++;
		return n >= 3;
	}

	/// <summary>
	/// 定时检查（PassLevel.CandyTipUpdate）：棋盘静止时，没有可交换的就洗牌，有就提示
	/// </summary>
	public void CheckStalemateGoIEnumerator()
	{
		StartCoroutine(IECheckStalemate());
	}

	IEnumerator IECheckStalemate()
	{
		yield return null;
		// Nothing is checked before the level starts, after a win or loss, or during a reshuffle.
		if (!PassLevel.isLevelStart || PassLevel.isWinFlag || PassLevel.isLoseFlag || PassLevel.action.isRestChange)
		{
			yield break;
		}
		if (!PassLevel.action.isCanUseSkill(true) || DataManager.bSkillIng || LevelManager.iNowMove <= 0 || !isBoardFull())
		{
			yield break;
		}
		Dictionary<Vector2, OrientationType> dic = CheckStalemate(true, true, true);
		if (dic == null || dic.Count == 1)
		{
			PassLevel.action.StartCheckStalemate(true);
		}
	}

	/// <summary>
	/// 能放棋子的格子（不是 K）都有棋子。消除之后到下落补满之前（如 QP 清屏后）有空格，
	/// 这时 isCanUseSkill 已为 true，但还不能判断死局、洗牌。
	/// </summary>
	bool isBoardFull()
	{
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				// Cells keyed "K" and positions without a cell object do not count as empty.
				if (GribSpawner.spawn.CellObjArray[i, j] && GribSpawner.spawn.CellObjArray[i, j].cell.Key != "K" && CandySpawner.spawn.CandyObjArray[i, j] == null)
				{
					return false;
				}
			}
		}
		return true;
	}
	#endregion

	#region 蛋糕
	/// <summary>
	/// 目标里还需要蛋糕（DG）而棋盘上没有时，让上方生成一个
	/// </summary>
	public IEnumerator checkAddDangao()
	{
		yield return null;
		if (PassLevel.action.NowTarget == null)
		{
			yield break;
		}
		int iNeed = 0;
		for (int i = 0; i < PassLevel.action.NowTarget.Count; i++)
		{
			if (PassLevel.action.NowTarget[i].key == "DG")
			{
				iNeed += PassLevel.action.NowTarget[i].value;
			}
		}
		int iHave = 0;
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				CandyObj obj = CandySpawner.spawn.CandyObjArray[i, j];
				if (obj && obj.candy.Key == "DG" && !isRemoving(obj))
				{
					iHave++;
				}
			}
		}
		// A cake is queued only when cakes are still needed, none is on the board and none is
		// already queued: need 2 with 0 on board sets addDangao to 1, while one cake on the board
		// leaves it unchanged.
		if (iNeed > 0 && iHave + addDangao == 0)
		{
			addDangao = 1;
		}
	}
	#endregion
}
