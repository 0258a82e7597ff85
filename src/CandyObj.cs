/*
 * Drives one piece on the board. InitCandyObj builds its Candy data and registers it in
 * CandySpawner.spawn.CandyObjArray. The move methods update that array at once and start tweens
 * whose callbacks set the state back to NORMAL and turn the collider on. Destroy decides how a hit
 * is spent: on a lock layer, the clear-screen block, the piece's skill or a plain removal.
 * RemovePiece reports the removal and plays the effect, whose end callback frees the array cell
 * and destroys the object. Update renames the object when its position changes and removes pieces
 * marked REMOVE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 棋盘上的一个棋子。数据在 candy 中，动画由子物体上的 CandyObjAnim 播放，
/// 根物体带 Collider2D 供点击检测。
/// </summary>
public class CandyObj : MonoBehaviour
{
	public Candy candy;

	public GameObject render;				//显示用的子物体 "render"
	public CandyObjAnim candyObjAnim;		//动画脚本（在子物体上）
	public GameObject skill_ballObj;

	public bool[] isQingpingList = new bool[4];	//清屏棋子各格本次是否已被击中
	public bool isUseQP;					//清屏效果进行中
	public bool isFSQShooting;
	public bool issuoding;					//被锁定
	public int PicIndex;					//多格棋子中的序号，0为锚点

	private bool bTips;
	/// <summary>
	/// Position the object name was last built from; Update compares against it.
	/// </summary>
	private Vector2 mNamePosition;

	/// <summary>
	/// 初始化棋子：key、格子、类型；iCreateSkillType 大于0时生成技能棋子
	/// </summary>
	public void InitCandyObj(int row, int col, string key, int iCreateSkillType = -1, string index = "0")
	{
		candy = new Candy();
		candy.Key = key;
		candy.Position = new Vector2(row, col);
		// Throws if the key has no row in dDataGameObj or if its type is not an integer.
		candy.CandyType = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
		candy.State = CandyState.NORMAL;
		candy.skillType = SkillType.NONE;
		PicIndex = int.Parse(index);

		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
		CandySpawner.spawn.CandyObjArray[row, col] = this;
		SetName();
		SetSprite();

		// The default -1, or 0, makes a plain piece; a skill made here has no animation, sound or
		// effect.
		if (iCreateSkillType > 0)
		{
			ChangeToSkill(GetSkillByCreateType(iCreateSkillType), false, false, false);
		}
	}

	/// <summary>
	/// 关卡文件里的技能编号：1横 2竖 3L 4T 5彩色
	/// </summary>
	SkillType GetSkillByCreateType(int iCreateSkillType)
	{
		switch (iCreateSkillType)
		{
		case 1: return SkillType.H_SKILL;
		case 2: return SkillType.V_SKILL;
		case 3: return SkillType.L_SKILL;
		case 4: return SkillType.T_SKILL;
		case 5: return SkillType.C_SKILL;
		}
		// Any other number gives NONE, so a value such as 6 leaves the piece plain.
		return SkillType.NONE;
	}

	void SetName()
	{
		mNamePosition = candy.Position;
		gameObject.name = candy.Key + "_" + (int)candy.Position.x + "_" + (int)candy.Position.y;
	}

	void SetSprite()
	{
		SpriteRenderer sr = render.GetComponent<SpriteRenderer>();
		int type = candy.CandyType;
		// Skill sprites are picked by colour: an H skill on type 3 uses Skill_H[2].
		switch (candy.skillType)
		{
		case SkillType.H_SKILL:
			sr.sprite = GameController.Instance.Skill_H[type - 1];
			break;
		case SkillType.V_SKILL:
			sr.sprite = GameController.Instance.Skill_V[type - 1];
			break;
		case SkillType.L_SKILL:
			sr.sprite = GameController.Instance.Skill_L[type - 1];
			break;
		case SkillType.T_SKILL:
			sr.sprite = GameController.Instance.Skill_T[type - 1];
			break;
		case SkillType.C_SKILL:
		case SkillType.C_5_SKILL:
			sr.sprite = GameController.Instance.Skill_C;
			break;
		default:
			// Types outside the sprite array, such as obstacle types, keep whatever sprite the
			// renderer already has.
			if (type >= 1 && type <= GameController.Instance.CandySprite.Length)
			{
				sr.sprite = GameController.Instance.CandySprite[type - 1];
			}
			break;
		}
	}

	#region 移动
	/// <summary>
	/// 把棋子在 CandyObjArray 中从旧格子移到新格子，并更新 Position
	/// </summary>
	void SetCell(int row, int col)
	{
		int oldRow = (int)candy.Position.x;
		int oldCol = (int)candy.Position.y;
		// Frees the old cell only while it still holds this piece, because another piece may
		// already have been moved into it.
		if (CandySpawner.spawn.CandyObjArray[oldRow, oldCol] == this)
		{
			CandySpawner.spawn.CandyObjArray[oldRow, oldCol] = null;
		}
		candy.Position = new Vector2(row, col);
		CandySpawner.spawn.CandyObjArray[row, col] = this;
		SetName();
	}

	/// <summary>
	/// 下落到 (row, col)：数组立即更新，动画结束后回到 NORMAL
	/// </summary>
	public void DropTo(int row, int col)
	{
		HideTips();
		SetCell(row, col);
		candy.State = CandyState.MOVE;
		// The array and position change before the fall animation starts, so code reading the
		// array finds the piece at its target during the fall.
		StartCoroutine(candyObjAnim.IEDrop(candy.Position));
	}

	/// <summary>
	/// 传送带：移到下一个格子
	/// </summary>
	public void DropTo2(int row, int col)
	{
		HideTips();
		SetCell(row, col);
		candy.State = CandyState.MOVE;
		GetComponent<Collider2D>().enabled = false;
		// If the state changed while moving, for example to REMOVING, the callback leaves the
		// state and the disabled collider as they are.
		transform.DOLocalMove(Ulti.GetPositionByRowCol(row, col), 0.3f).SetEase(Ease.Linear).OnComplete(() => DropEndAnimChangeState(true));
	}

	/// <summary>
	/// 传送带：末端的棋子被移到链的起点（它已被移出数组）
	/// </summary>
	public void DropTo3(int row, int col)
	{
		HideTips();
		// The previous cell is left untouched here; only the new cell is written.
		candy.Position = new Vector2(row, col);
		CandySpawner.spawn.CandyObjArray[row, col] = this;
		SetName();
		candy.State = CandyState.MOVE;
		GetComponent<Collider2D>().enabled = false;
		transform.localPosition = Ulti.GetPositionByRowCol(row, col);
		// The picture grows from zero over 0.3 seconds at the chain head.
		render.transform.localScale = new Vector3(0, 0, 1);
		render.transform.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(() => DropEndAnimChangeState(true));
	}

	/// <summary>
	/// 轨道：沿着路径移到 target，corners 为路径上的拐点，iCount 为走过的格子数
	/// </summary>
	public void DropTo5(Vector2 target, List<Vector2> corners, int iCount)
	{
		HideTips();
		// The start point is taken before SetCell, so the animation begins from where the piece is
		// drawn now.
		Vector2 oldPos = transform.localPosition;
		SetCell((int)target.x, (int)target.y);
		candy.State = CandyState.MOVE;
		GetComponent<Collider2D>().enabled = false;

		// One point per corner plus the target last, so two corners give three points.
		Vector3[] vPos = new Vector3[corners.Count + 1];
		for (int i = 0; i < corners.Count; i++)
		{
			vPos[i] = Ulti.GetPositionByRowCol((int)corners[i].x, (int)corners[i].y);
		}
		vPos[corners.Count] = Ulti.GetPositionByRowCol((int)target.x, (int)target.y);
		StartCoroutine(candyObjAnim.IEDrop2(oldPos, vPos, iCount));
	}

	/// <summary>
	/// 交换时移动到新位置（逻辑位置由 CandySpawner.SwapCandyPosition 改）
	/// </summary>
	public void MoveTo(Vector3 NewPos)
	{
		HideTips();
		candyObjAnim.MoveTo(NewPos);
	}

	/// <summary>
	/// 交换失败：移到对方位置再回来
	/// </summary>
	public void SetBackAnimation(GameObject obj)
	{
		HideTips();
		candy.State = CandyState.MOVE;
		candyObjAnim.Exchange(transform, obj.transform, candy.isSelect);
	}
	#endregion

	#region 动画回调
	public void MoveEnd()
	{
		if (candy.State == CandyState.MOVE)
		{
			candy.State = CandyState.NORMAL;
		}
		GetComponent<Collider2D>().enabled = true;
		// Snaps the object onto its cell, dropping any offset the tween left.
		transform.localPosition = Ulti.GetPositionByRowCol((int)candy.Position.x, (int)candy.Position.y);
	}

	public void DropEnd()
	{
		candy.binclinedDrop = false;
		candyObjAnim.PlayMoveEnd();
	}

	public void DropEndAnimChangeState(bool movestate)
	{
		// MOVING always goes back to NORMAL; MOVE does so only when movestate is true.
		if (candy.State == CandyState.MOVING || (movestate && candy.State == CandyState.MOVE))
		{
			candy.State = CandyState.NORMAL;
			GetComponent<Collider2D>().enabled = true;
		}
	}

	public void SwithOutEnd()
	{
		if (candy.State == CandyState.MOVE)
		{
			candy.State = CandyState.NORMAL;
		}
		GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// 合成技能时移向合成点结束，移除自己
	/// </summary>
	public void SkillCompoundMoveEnd()
	{
		candyObjAnim.PlayRemove();
	}

	/// <summary>
	/// 消除动画结束：移出数组并销毁
	/// </summary>
	public void RemoveAnimEnd()
	{
		// Marked REMOVEEND first, so a later Destroy call returns at once.
		candy.State = CandyState.REMOVEEND;
		int row = (int)candy.Position.x;
		int col = (int)candy.Position.y;
		if (CandySpawner.spawn.CandyObjArray[row, col] == this)
		{
			CandySpawner.spawn.CandyObjArray[row, col] = null;
		}
		Destroy(gameObject);
	}
	#endregion

	#region 消除
	/// <summary>
	/// 状态被标记为 REMOVE 的棋子（如过关时 PassLevel._KillSkill 标记的技能棋子）在这里被消除
	/// </summary>
	void Update()
	{
		// Candy is null until InitCandyObj runs.
		if (candy == null)
		{
			return;
		}
		// 交换（CandySpawner.SwapCandyPosition）、洗牌会直接改 Position，名字跟着格子走
		if (candy.Position != mNamePosition)
		{
			SetName();
		}
		// While the clear-screen effect runs, a piece marked REMOVE waits for it.
		if (candy.State == CandyState.REMOVE && !isUseQP)
		{
			Destroy();
		}
	}

	/// <summary>
	/// 消除这个棋子：被锁住时先消掉顶层的锁，带技能时释放技能，否则直接移除
	/// </summary>
	public void Destroy()
	{
		// Pieces already being removed ignore further hits, so a piece is counted once.
		if (candy.State == CandyState.REMOVING || candy.State == CandyState.REMOVEEND)
		{
			return;
		}
		// When HitTop returns true, the hit is spent on that cell and the piece stays.
		if (RemoveControlle.Controlle.HitTop((int)candy.Position.x, (int)candy.Position.y))
		{
			return;
		}
		if (candy.Key == "QP")
		{
			// 清屏棋子：整块只由锚点播放一次效果，之后 SkillController.PDestroyQP 清屏并移除整块
			CandyObj anchor = RemoveControlle.Controlle.HitQP(this);
			// Without an anchor nothing plays, and the piece stays either way.
			if (anchor)
			{
				anchor.isUseQP = true;
				GameObject top = new GameObject("QPTop");
				top.transform.SetParent(anchor.transform, false);
				anchor.candyObjAnim.QPDouble(top);
			}
			return;
		}
		// A skill piece with isUseSkill false falls through to a plain removal.
		if (candy.skillType != SkillType.NONE && candy.isUseSkill)
		{
			RemoveControlle.Controlle.UseSkill(this);
			return;
		}
		RemovePiece();
	}

	/// <summary>
	/// 移除棋子：计入目标，播放消除动画
	/// </summary>
	public void RemovePiece()
	{
		HideTips();
		// REMOVING is set before any reporting, so Destroy calls made in the meantime return
		// early.
		candy.State = CandyState.REMOVING;
		GetComponent<Collider2D>().enabled = false;
		// A positive Destroy_Drop_Time overrides the effect length on the animation.
		if (candy.Destroy_Drop_Time > 0)
		{
			candyObjAnim.RemvoeEffectTime = candy.Destroy_Drop_Time;
		}
		int row = (int)candy.Position.x;
		int col = (int)candy.Position.y;
		RemoveControlle.Controlle.OnCandyRemove(this);
		PassLevel.action.ClearType(Vector3.zero, row, col, candy.Key, gameObject);
		// Each RemoveIndex step delays the effect by 0.02 s, so index 5 starts after 0.1 s; zero
		// or less plays at once.
		if (candy.RemoveIndex > 0)
		{
			StartCoroutine(IEPlayRemove(candy.RemoveIndex * 0.02f));
		}
		else
		{
			candyObjAnim.PlayRemove();
		}
	}

	IEnumerator IEPlayRemove(float time)
	{
		yield return new WaitForSeconds(time);
		candyObjAnim.PlayRemove();
	}

	/// <summary>
	/// 合成技能：移向合成点后移除
	/// </summary>
	public void RemoveByCompound(Vector3 pos)
	{
		// Unlike RemovePiece, this leaves the collider on and uses no delay; the removal effect is
		// played later by SkillCompoundMoveEnd.
		HideTips();
		candy.isRemoveMove = true;
		int row = (int)candy.Position.x;
		int col = (int)candy.Position.y;
		candyObjAnim.MoveToBySkillCompound(pos);
		candy.State = CandyState.REMOVING;
		RemoveControlle.Controlle.OnCandyRemove(this);
		PassLevel.action.ClearType(Vector3.zero, row, col, candy.Key, gameObject);
	}
	#endregion

	#region 技能
	/// <summary>
	/// 变成技能棋子
	/// </summary>
	public void ChangeToSkill(SkillType skill, bool bAnimation = true, bool bSound = true, bool bEffect = true)
	{
		candy.skillType = skill;
		candy.isUseSkill = true;
		// Colour bombs switch CandyType to 100; other skills keep the piece's colour, which
		// SetSprite uses to pick the sprite.
		if (skill == SkillType.C_SKILL || skill == SkillType.C_5_SKILL)
		{
			candy.CandyType = 100;
		}
		SetSprite();
		if (bAnimation)
		{
			candyObjAnim.Compose();
		}
		if (bSound)
		{
			SoundController.Sound.playNow("skill_create");
		}
		if (bEffect)
		{
			EffectSpawner.spawn.PlayParticularParticle("Compose", (int)candy.Position.x, (int)candy.Position.y, 1f);
		}
	}

	/// <summary>
	/// 道具（奶油刷）把棋子变成技能棋子
	/// </summary>
	public void ChangeToSkill_daoju(SkillType skill, bool bAnimation)
	{
		ChangeToSkill(skill, bAnimation, false, true);
	}
	#endregion

	#region 同色检测
	/// <summary>
	/// pos 所在行中与 pos 相连、类型为 type 的棋子（不含 pos 和自己）
	/// </summary>
	public List<CandyObj> GetRow(Vector2 pos, int type)
	{
		// For example, types 1,1,?,1,2 in columns 0 to 4, with pos at column 2 and type 1, give
		// column 3, then columns 1 and 0.
		List<CandyObj> list = new List<CandyObj>();
		int row = (int)pos.x;
		int col = (int)pos.y;
		// Scans right, then left, stopping at the first mismatch, at this piece or at the visible
		// edge; the pos cell itself is never read.
		for (int j = col + 1; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
		{
			CandyObj obj = CandySpawner.spawn.CandyObjArray[row, j];
			if (!RemoveControlle.Controlle.IsSameType(obj, type) || obj == this) break;
			list.Add(obj);
		}
		for (int j = col - 1; j >= 0; j--)
		{
			CandyObj obj = CandySpawner.spawn.CandyObjArray[row, j];
			if (!RemoveControlle.Controlle.IsSameType(obj, type) || obj == this) break;
			list.Add(obj);
		}
		return list;
	}

	/// <summary>
	/// pos 所在列中与 pos 相连、类型为 type 的棋子（不含 pos 和自己）
	/// </summary>
	public List<CandyObj> GetCollumn(Vector2 pos, int type)
	{
		List<CandyObj> list = new List<CandyObj>();
		int row = (int)pos.x;
		int col = (int)pos.y;
		// Same scan along the column, bounded by the visible height.
		for (int i = row + 1; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
		{
			CandyObj obj = CandySpawner.spawn.CandyObjArray[i, col];
			if (!RemoveControlle.Controlle.IsSameType(obj, type) || obj == this) break;
			list.Add(obj);
		}
		for (int i = row - 1; i >= 0; i--)
		{
			CandyObj obj = CandySpawner.spawn.CandyObjArray[i, col];
			if (!RemoveControlle.Controlle.IsSameType(obj, type) || obj == this) break;
			list.Add(obj);
		}
		return list;
	}
	#endregion

	#region 提示
	/// <summary>
	/// 道具（勺子）选中时的提示
	/// </summary>
	public void ShowTips()
	{
		// Only the render child is scaled, so the root object keeps its size.
		render.transform.localScale = new Vector3(1.2f, 1.2f, 1);
	}

	public void HideTips()
	{
		// The shake is stopped only for a running hint; the scale reset always happens, which also
		// undoes ShowTips.
		if (bTips)
		{
			bTips = false;
			candyObjAnim.IsFouronShaking = false;
		}
		render.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// 道具（刷子、吸管）影响到的格子提示
	/// </summary>
	public void ShowCellTips()
	{
		ChangeCandySwitchHigh(true, 5);
	}

	public void HideCellTips()
	{
		// The 2 is unused: a false bHigh always restores order 2.
		ChangeCandySwitchHigh(false, 2);
	}

	/// <summary>
	/// 可以交换的提示：抖动一会
	/// </summary>
	public void PlayTips()
	{
		if (bTips)
		{
			return;
		}
		// A hint already running is not restarted; HideTips ends it after 1.5 s.
		bTips = true;
		candyObjAnim.FourShake();
		StartCoroutine(IEStopTips());
	}

	IEnumerator IEStopTips()
	{
		yield return new WaitForSeconds(1.5f);
		HideTips();
	}
	#endregion

	/// <summary>
	/// 提高/恢复显示层级
	/// </summary>
	public void ChangeCandySwitchHigh(bool bHigh, int iOrder)
	{
		render.GetComponent<SpriteRenderer>().sortingOrder = bHigh ? iOrder : 2;
	}

	/// <summary>
	/// 目标收集时的效果
	/// </summary>
	public void PlayMachineAdd()
	{
		// Scales up over 0.1 s; nothing here scales it back.
		render.transform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.1f);
	}
}
