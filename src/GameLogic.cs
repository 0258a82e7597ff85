/*
 * Runs a match. Start calls StartLevel, which loads the level, centres the board, builds cells,
 * the top layer and candies, and opens the game panel. Each frame, Update tracks how long the
 * board has been idle, turns a press-and-drag into a SwapCandy call, and refreshes the score bar.
 * A swap goes ahead only when CanTouch passes and the neighbour is free, unlocked and not walled
 * off; a matching swap costs one move.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 对局流程：开局建棋盘，把玩家按住棋子并拖向相邻格子变成一次交换，计步，更新分数和星星
/// </summary>
public class GameLogic : MonoBehaviour
{
	public static GameLogic action;

	public GameState mGameState = GameState.Playering;

	/// <summary>
	/// 玩家刚走了一步（DropController 用来在棋盘静止后移动传送带）
	/// </summary>
	public bool isUserMove = false;

	public GameObject mainCameraS;

	public float BoardCenterY = -1f;	//棋盘中心的高度

	private CandyObj mPressCandy;		//按下的棋子
	private Vector3 mPressPos;			//按下的屏幕位置
	private int mLastScore = -1;
	private float mIdleTime = 0;		//棋盘静止了多久

	void Awake()
	{
		action = this;
	}

	void Start()
	{
		StartLevel();
	}

	/// <summary>
	/// 开局：读关卡，生成格子、顶层和棋子，打开对局界面
	/// </summary>
	public void StartLevel()
	{
		mGameState = GameState.Playering;
		isUserMove = false;
		Singleton<LevelManager>.Instance.LoadLevelData();
		CalcScore._iCombo = 0;

		// 棋盘大小每关不同：把棋盘放在屏幕中间偏下
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		// The centre is the midpoint of the first and last cells, and the parent is shifted by
		// minus that. For example, if the cells span (0,0) to (6,-6), the centre is (3,-3) and,
		// with BoardCenterY -1, the parent moves to (-3,2).
		Vector3 center = (Ulti.GetPositionByRowCol(0, 0) + Ulti.GetPositionByRowCol(height - 1, width - 1)) / 2f;
		CandySpawner.spawn.CandyParent.transform.localPosition = new Vector3(-center.x, -center.y + BoardCenterY, 0);

		GribSpawner.spawn.GribInit();
		TopSpawner.spawn.TopInit();

		// 随机生成可能失败（没有可交换的棋子），重新生成
		int iCount = 0;
		// CandyInit returning true means the board must be regenerated. After 20 tries the last
		// board is kept and an error is logged.
		while (CandySpawner.spawn.CandyInit())
		{
			iCount++;
			if (iCount >= 20)
			{
				Debug.LogError("CandyInit failed, level " + Singleton<LevelManager>.Instance.iLevelIndex);
				break;
			}
		}

		Singleton<UIManager>.Instance.OpenUI(EnumUIType.GamePanelUI);
	}

	void Update()
	{
		// Idle time grows only while isCanUseSkill(true) holds and no three-match is pending; any
		// other frame resets it to 0.
		if (PassLevel.action != null && CandySpawner.spawn.CandyObjArray != null
			&& PassLevel.action.isCanUseSkill(true) && !RemoveControlle.Controlle.CheckThreeRemove())
		{
			mIdleTime += Time.deltaTime;
		}
		else
		{
			mIdleTime = 0;
		}
		CandySelecter();
		UpdateScore();
	}

	#region 操作
	/// <summary>
	/// 现在能不能交换棋子
	/// </summary>
	public bool CanTouch()
	{
		// The checks run in order, and the first one that fails returns false.
		if (mGameState != GameState.Playering)
		{
			return false;
		}
		if (PassLevel.action == null || CandySpawner.spawn == null || CandySpawner.spawn.CandyObjArray == null)
		{
			return false;
		}
		if (!PassLevel.isLevelStart || !PassLevel.action.isStartGame || !PassLevel.action.CheckStartMove())
		{
			return false;
		}
		if (PassLevel.isWinFlag || PassLevel.isLoseFlag || LevelManager.iNowMove <= 0)
		{
			return false;
		}
		if (PassLevel.action.isRestChange || DataManager.bSkillIng || RemoveControlle.Controlle.isChange)
		{
			return false;
		}
		if (SkillLevel.action != null && SkillLevel.action.bskill_spoon)
		{
			return false;
		}
		// 暂停、退出确认、买道具等界面盖住棋盘时不能交换
		if (PauseUI.action || ExitUI.action || BuySkillUI.action || UnlookUI.action)
		{
			return false;
		}
		// 棋盘静止一会（没有棋子在动、没有连成线没消的、空格子已经补上）才能交换
		if (mIdleTime < 0.1f)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 按下一个棋子，拖过半个格子就和那个方向的相邻棋子交换
	/// </summary>
	void CandySelecter()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Each new press clears the old candidate; a candy is recorded only if swapping is
			// allowed at that moment.
			mPressCandy = null;
			if (CanTouch())
			{
				GameObject go = CandySpawner.spawn.CandyTouchChecker(Input.mousePosition);
				if (go != null && go.GetComponent<CandyObj>() != null)
				{
					mPressCandy = go.GetComponent<CandyObj>();
					mPressPos = Input.mousePosition;
				}
			}
		}

		// The release frame is checked as well, so a drag that ends on that frame still swaps.
		if (mPressCandy != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Vector3 w0 = Camera.main.ScreenToWorldPoint(mPressPos);
			Vector3 w1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 d = w1 - w0;
			Transform parent = CandySpawner.spawn.CandyParent.transform;
			// The threshold is half the world distance between cells (0,0) and (0,1), so it
			// follows the board's scale. With cells 1 unit apart, a 0.5-unit drag triggers a swap.
			float cell = Vector3.Distance(parent.TransformPoint(Ulti.GetPositionByRowCol(0, 0)), parent.TransformPoint(Ulti.GetPositionByRowCol(0, 1)));
			if (Mathf.Abs(d.x) >= cell * 0.5f || Mathf.Abs(d.y) >= cell * 0.5f)
			{
				CandyObj candy = mPressCandy;
				mPressCandy = null;
				// The larger axis decides the direction, and a tie goes vertical. Dragging up
				// gives dRow +1, and each press yields at most one swap.
				if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
				{
					SwapCandy(candy, 0, d.x > 0 ? 1 : -1);
				}
				else
				{
					SwapCandy(candy, d.y > 0 ? 1 : -1, 0);
				}
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			mPressCandy = null;
		}
	}

	/// <summary>
	/// 把 candy 和 (dRow, dCol) 方向的相邻棋子交换
	/// </summary>
	public void SwapCandy(CandyObj candy, int dRow, int dCol)
	{
		// The CanTouch check is repeated so that direct callers are gated like drags. The source
		// candy must be NORMAL.
		if (!CanTouch() || candy == null || candy.candy.State != CandyState.NORMAL)
		{
			return;
		}
		int row = (int)candy.candy.Position.x;
		int col = (int)candy.candy.Position.y;
		int row2 = row + dRow;
		int col2 = col + dCol;
		if (row2 < 0 || col2 < 0 || row2 >= Singleton<LevelManager>.Instance.GribVisibleSize.height || col2 >= Singleton<LevelManager>.Instance.GribVisibleSize.width)
		{
			return;
		}
		CandyObj candy2 = CandySpawner.spawn.CandyObjArray[row2, col2];

		// 对方格子没有棋子、有锁、或两格之间有墙：轻推一下表示不能交换
		if (candy2 == null || candy2.candy.State != CandyState.NORMAL
			|| RemoveControlle.Controlle.isLockMove(row, col) || RemoveControlle.Controlle.isLockMove(row2, col2)
			|| isWall(row, col, dRow, dCol))
		{
			// The nudge direction codes are: dRow>0 gives 1, dRow<0 gives 2, dCol<0 gives 3, and
			// dCol>0 gives 4. For example, a right drag gives 4.
			int type = dRow > 0 ? 1 : (dRow < 0 ? 2 : (dCol < 0 ? 3 : 4));
			candy.candyObjAnim.Exchange2(candy.transform, type, true);
			return;
		}

		CalcScore._iCombo = 0;
		PassLevel.action.ResetNowbCheckTipTime();
		if (DataManager.isPanda)
		{
			// Only the first swap after panda mode starts counts as the panda move, because
			// iPandaCount then equals 1.
			DataManager.iPandaCount++;
		}
		bool bPandaMove = DataManager.isPanda && DataManager.iPandaCount == 1;

		// 这一步引起的消除（包括交换直接连成的线）都会让地板蔓延
		RemoveControlle.Controlle.isJelly = true;
		if (CandySpawner.spawn.RuleChecker(candy.gameObject, candy2.gameObject))
		{
			LevelManager.iNowMove--;
			PassLevel.iMoveCount++;
			isUserMove = true;
			if (!CandySpawner.isSwitch)
			{
				// 技能组合的交换不经过 CandyProcess，这一步的结束在这里开始检查
				StartCoroutine(RemoveControlle.Controlle.checkAction());
			}
			GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0f);
		}
		else if (bPandaMove)
		{
			// 熊猫技能：这次交换不检测消除，也不算步数，用完关闭
			DataManager.NowPanda = false;
			DataManager.isPanda = false;
			DataManager.iPandaCount = 0;
			GameUI.action.CloseBgFrozen(false);
			StartCoroutine(RemoveControlle.Controlle.checkAction());
		}
		else
		{
			// A swap that neither matches nor is a panda move clears isJelly, so the flag set
			// above does not carry over.
			RemoveControlle.Controlle.isJelly = false;
		}
	}

	/// <summary>
	/// (row, col) 向 (dRow, dCol) 方向是否有墙挡住。top1 上墙，top2 下墙，top3 左墙，top4 右墙
	/// </summary>
	public bool isWall(int row, int col, int dRow, int dCol)
	{
		// The caller must have range-checked the neighbour. A null TopObj means no wall; for dRow
		// +1, a top1 on the source or a top2 on the target blocks the move.
		TopObj top = TopSpawner.spawn.TopObjArray[row, col];
		TopObj top2 = TopSpawner.spawn.TopObjArray[row + dRow, col + dCol];
		if (dRow > 0)
		{
			return (top && top.top1) || (top2 && top2.top2);
		}
		if (dRow < 0)
		{
			return (top && top.top2) || (top2 && top2.top1);
		}
		if (dCol < 0)
		{
			return (top && top.top3) || (top2 && top2.top4);
		}
		// The remaining case, dCol>0 (or both offsets 0), checks the source's right wall and the
		// target's left wall.
		return (top && top.top4) || (top2 && top2.top3);
	}
	#endregion

	#region 分数
	/// <summary>
	/// 分数变化时更新分数条和星星（星星分数线为 levelMasteryScore1..3）
	/// </summary>
	void UpdateScore()
	{
		if (GamePanelUI.action == null)
		{
			return;
		}
		int iScore = Singleton<LevelManager>.Instance.GetScore();
		int s1 = Singleton<LevelManager>.Instance.levelMasteryScore1;
		int s2 = Singleton<LevelManager>.Instance.levelMasteryScore2;
		int s3 = Singleton<LevelManager>.Instance.levelMasteryScore3;
		int iStar = 0;
		float fProgress = 0;
		// Progress is the fraction between the current star threshold and the next one. With
		// thresholds 1000, 2000 and 3000, a score of 2500 gives 2 stars and 0.5.
		if (iScore >= s3)
		{
			iStar = 3;
			fProgress = 1;
		}
		else if (iScore >= s2)
		{
			iStar = 2;
			fProgress = (float)(iScore - s2) / (s3 - s2);
		}
		else if (iScore >= s1)
		{
			iStar = 1;
			fProgress = (float)(iScore - s1) / (s2 - s1);
		}
		else
		{
			fProgress = (float)iScore / s1;
		}
		// The panel is updated only when the score has changed; because mLastScore starts at -1,
		// the first frame always updates.
		if (iScore == mLastScore)
		{
			return;
		}
		mLastScore = iScore;
		GamePanelUI.action.UpdateScoreprogressUI(iStar, fProgress);
	}
	#endregion
}
