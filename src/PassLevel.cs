/*
 * Runs one level's goals and end sequences on top of the board spawners. It loads the level's
 * targets, walks the goal characters or a single boss onto the screen, counts cleared pieces
 * against the targets, reshuffles a board that has no move left, and plays the win and lose flows.
 * Update does the setup once GamePanelUI exists, and _SpriteCreate places the characters 1.2
 * seconds later. Cleared pieces arrive through ClearType, which routes by level type. A finished
 * level starts Win, which detonates skill pieces, turns leftover moves into skills in
 * OverGameCalc, and lets KillSkill open the result UI. Board arrays are indexed [row, col].
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PassLevel : MonoBehaviour
{
	/// <summary>
	/// Instance set in Awake. Other components reach this class through it, and CandyTipUpdate
	/// reads isRestChange through it too.
	/// </summary>
	public static PassLevel action;

	/// <summary>
	/// Latched true by CheckStartMove once every character has arrived; nothing in this class sets
	/// it back to false.
	/// </summary>
	private bool bStarMove;

	/// <summary>
	/// Set at the end of SpriteInRoom, so CheckStartMove reports false until the characters exist.
	/// </summary>
	private bool bSpriteInRoom;

	/// <summary>
	/// Instance of the wolfUI prefab, created only for WOLF levels and parented under CenterBG.
	/// </summary>
	private GameObject SpriteTmpBox;

	/// <summary>
	/// Index in AllTarget of the next goal to bring on screen; TargetRemaining reads
	/// AllTarget[LeveNum] and then advances it. With five goals it starts at 3, and after the first
	/// replacement it becomes 4.
	/// </summary>
	private int LeveNum = 3;

	/// <summary>
	/// Most goals shown at once: 1 for a single goal or TIGER, otherwise min(3, goal count).
	/// </summary>
	private int LeveNumOnline = 3;

	public GameObject[] RoleSprite;

	public GameObject[] RoleBossSprite;

	public GameObject Level_Parent;

	/// <summary>
	/// Characters now on screen in COMMON levels, rebuilt by SpriteInRoom. A character leaves the
	/// list when its goal reaches zero.
	/// </summary>
	public List<Sprite_cow> lSprite_cow;

	/// <summary>
	/// The one character used by TIGER and WOLF levels; clears and wolf skills fly toward its
	/// MyPosTo.
	/// </summary>
	public Sprite_cow Sprite_boss;

	/// <summary>
	/// Full goal list for the level, taken straight from LevelManager, so it is the same List
	/// object LevelManager holds.
	/// </summary>
	public List<LevelManager.LevelObject> AllTarget;

	/// <summary>
	/// Goals now in play, whose value counts down as pieces are cleared. In WOLF levels it holds
	/// LevelManager.ObjWolfSkill instead, which _WolfSkill reads as key and piece count.
	/// </summary>
	public List<LevelManager.LevelObject> NowTarget;

	/// <summary>
	/// Remaining wolf health; ClearWolf subtracts a goal's value per matching clear, and CheckPass
	/// treats zero or below as passed.
	/// </summary>
	private float wolfHp;

	/// <summary>
	/// Starting health, kept so the health bar can show wolfHp / wolfHpAll.
	/// </summary>
	private float wolfHpAll;

	/// <summary>
	/// Move interval between wolf skills; WolfSkill takes iMoveCount modulo this value, so it must
	/// be non-zero.
	/// </summary>
	private int wolfbout;

	/// <summary>
	/// Goals not yet finished. Each finished goal lowers it by one, and reaching 0 starts Win.
	/// </summary>
	public int iAllTarget;

	/// <summary>
	/// Starting goal count, kept for the display while iAllTarget counts down.
	/// </summary>
	public int _ShowiAllTarget;

	public static bool isWinFlag;

	public static bool isLoseFlag;

	public bool isUpdate = true;

	public GameObject player_panda;

	public GameObject parUI_ribbon;

	public static bool isLevelStart;

	public GameObject wolfUI;

	public WolfUI wolfui;

	public GameObject CenterBG;

	public GameObject GCandyIco;

	public GameObject CandyParent;

	/// <summary>
	/// Reset to 0 by LoadPassLevellData and compared with wolfbout and SkillList to time wolf
	/// skills.
	/// </summary>
	public static int iMoveCount;

	/// <summary>
	/// Move counts at which the wolf skill already fired, so one move count cannot fire it twice.
	/// </summary>
	public List<int> SkillList;

	private int RoleIndex;

	/// <summary>
	/// Set by SetbReadyWinUI; PrepareKillSkill polls it before starting OverGameCalc.
	/// </summary>
	private static bool bReadyWinUI;

	/// <summary>
	/// Seconds between leftover moves turning into skill pieces in OverGameCalc; KillSkill's delay
	/// is scaled by it.
	/// </summary>
	private float winDelayTime = 0.2f;

	/// <summary>
	/// Idle ticks of 0.1 seconds before a stalemate check, so 50 gives about five seconds.
	/// </summary>
	public int bCheckTipTime = 50;

	/// <summary>
	/// Idle tick counter advanced by CandyTipUpdate; ResetNowbCheckTipTime zeroes it whenever a
	/// shuffle touches the board.
	/// </summary>
	public int iNowbCheckTipTime;

	/// <summary>
	/// True while a shuffle is running. CandyTipUpdate postpones its check and IEWolfSkill waits
	/// while it is set.
	/// </summary>
	public bool isRestChange;

	public bool isStartGame;

	public Sprite[] lSpecialSprite;

	/// <summary>
	/// Pieces lifted off the board by CandyShuffle and waiting to be dealt back into empty cells.
	/// </summary>
	private List<CandyObj> DealList = new List<CandyObj>();

	/// <summary>
	/// Order in which the trial deal placed pieces, so the animated final deal can repeat the same
	/// layout.
	/// </summary>
	private List<CandyObj> DealListOver = new List<CandyObj>();

	public bool isWolfSkill;

	/// <summary>
	/// Cells emptied by CandyShuffle, with x holding the row and y the column.
	/// </summary>
	private List<Vector2> ShuffleOldPos;

	public Dictionary<string, int> dRemoveTime;

	/// <summary>
	/// Start positions of COMMON characters whose goal finished; this list and the next two run in
	/// parallel, and TargetRemaining takes entries from the front.
	/// </summary>
	public List<Vector3> _ltmpMyPos;

	public List<Vector3> _ltmpMyPosTo;

	public List<int> _ltmpMyPosIndex;

	/// <summary>
	/// Vertical position computed by InitSpritePos_Y from the grid height and the screen shape.
	/// </summary>
	public static float fSpriteY = 7.3f;

	public static bool isLevelSwitch = true;

	public static bool isScenceSprite = true;

	/// <summary>
	/// Last cell count pushed to the GD goals in bDIBAN levels; NoIEClearType returns early while
	/// the count is unchanged.
	/// </summary>
	public int olddibancount;

	/// <summary>
	/// Guard that lets OpenBuySetupUI act once per lose sequence; PlayLoseAn clears it before each
	/// sequence.
	/// </summary>
	public bool bOpenBuySetupUI;

	private void Awake()
	{
		// Must run before Start and Update, because later calls in this class read the static
		// action.
		action = this;
		dRemoveTime = new Dictionary<string, int>();
	}

	/// <summary>
	/// With moves left it starts the shuffle. With none it clears DataManager.bSkillIng and opens
	/// the result UI instead of shuffling.
	/// </summary>
	public void StartCheckStalemate(bool bauto = false)
	{
		if (LevelManager.iNowMove != 0)
		{
			StartCoroutine(_StartCheckStalemate(bauto));
		}
		else
		{
			DataManager.bSkillIng = false;
			StartCoroutine(GamePanelUI.action.OpenResultUI());
		}
	}

	/// <summary>
	/// Reports whether play may start: false until SpriteInRoom ran, then true once the boss
	/// (TIGER, WOLF) or every COMMON character has isMoveing set. The first true is latched in
	/// bStarMove, so later calls skip the checks. An empty lSprite_cow list passes the COMMON loop
	/// and returns true.
	/// </summary>
	public bool CheckStartMove()
	{
		if (!bSpriteInRoom)
		{
			return false;
		}
		if (bStarMove)
		{
			return true;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER || Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			if (!Sprite_boss.isMoveing)
			{
				return false;
			}
		}
		else
		{
			for (int i = 0; i < lSprite_cow.Count; i++)
			{
				Sprite_cow sprite_cow = lSprite_cow[i];
				if (!sprite_cow.isMoveing)
				{
					return false;
				}
			}
		}
		bStarMove = true;
		return true;
	}

	/// <summary>
	/// Reshuffles the board. In a trial loop, CandyDeal scatters the lifted pieces at random,
	/// ReadCandyDeal tests the layout, and CandyShuffle lifts them again after a failed test. After
	/// a passing test the pieces are lifted once more, and CandyDeal(true) replays the recorded
	/// order with animation. After 7000 failed trials it opens LoseUI instead.
	/// </summary>
	public IEnumerator _StartCheckStalemate(bool bauto = false)
	{
		// Raised first so the idle tip loop and wolf skills hold off during the shuffle.
		isRestChange = true;
		// A top piece that is still jumping means the board has not settled yet.
		for (int col2 = 0; col2 < Singleton<LevelManager>.Instance.GribVisibleSize.width; col2++)
		{
			for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
			{
				// A top piece still jumping means the board is settling, so the shuffle is
				// abandoned rather than run on a moving board, and the board is let go again.
				if ((bool)TopSpawner.spawn.TopObjArray[row, col2] && TopSpawner.spawn.TopObjArray[row, col2].isJump)
				{
					// Both flags are released on this early exit; otherwise the tip loop and
					// skills would stay blocked.
					isRestChange = false;
					DataManager.bSkillIng = false;
					yield break;
				}
			}
		}
		// bauto selects the automatic shuffle sound and skips the shuffle banner and its wait.
		if (bauto)
		{
			SoundController.Sound.playNow("candy_shuffling");
		}
		else
		{
			SoundController.Sound.playNow("candy_shuffle");
		}
		// After a win the board is left alone and only the flag is released.
		if (!isWinFlag)
		{
			int maxX = Singleton<LevelManager>.Instance.GribVisibleSize.width;
			int maxY = Singleton<LevelManager>.Instance.GribVisibleSize.height;
			// Centre of the grid at 0.76 units per cell; a 9 by 9 grid gives (3.04, 3.04).
			Vector3 CenterPos = new Vector3((float)(maxX - 1) * 0.76f / 2f, (float)(maxY - 1) * 0.76f / 2f, 0f);
			if (!bauto)
			{
				CandyShuffleParent.action.ShowImgShuffle();
				CandyShuffleParent.action.UpdateImgPos(CenterPos);
				// Waits for the banner to report candy_in before lifting any piece.
				while (!CandyShuffleParent.action.candy_in)
				{
					yield return new WaitForSeconds(0.001f);
				}
			}
			// The first lift flies the pieces to the gather point; later lifts in the loop are
			// instant.
			CandyShuffle(true, bauto);
			for (int j = 0; j < 8000; j++)
			{
				// Gives up after 7000 layouts that fail ReadCandyDeal, releases the flags and
				// opens LoseUI.
				if (j >= 7000)
				{
					DataManager.bSkillIng = false;
					isRestChange = false;
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoseUI);
					break;
				}
				// Random trial deal; it also records the placement order in DealListOver.
				CandyDeal();
				if (ReadCandyDeal())
				{
					if (!bauto)
					{
						// The manual shuffle waits for the banner's candy_out before dealing the
						// pieces back; the automatic one waits a fixed 0.2 seconds.
						while (!CandyShuffleParent.action.candy_out)
						{
							yield return new WaitForSeconds(0.01f);
						}
					}
					else
					{
						yield return new WaitForSeconds(0.2f);
					}
					// Empties the cells again so the animated deal below can refill them in the
					// recorded order.
					CandyShuffle(false, bauto);
					CandyDeal(true, bauto);
					// isRestChange stays set for 2.6 more seconds while the deal animation plays.
					StartCoroutine(ResisRestChange());
					break;
				}
				// Failed layout: the pieces go back into DealList for the next random trial.
				CandyShuffle(false, bauto);
			}
		}
		else
		{
			isRestChange = false;
		}
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Lifts the plain pieces into DealList and nulls their cells so CandyDeal sees them as empty.
	/// A piece is kept on the board if it has a skill, is locked by RemoveControlle, lacks "Y" in
	/// its "shuffle" data field, or has CandyType above 6. Both lists are rebuilt on each call, so
	/// ShuffleOldPos holds only the cells emptied by this lift.
	/// </summary>
	public void CandyShuffle(bool bFly = true, bool bauto = false)
	{
		ShuffleOldPos = new List<Vector2>();
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		float num = -0.96f;
		// Gather point under the board's horizontal centre at y = -0.96; width 9 gives x = 3.04.
		Vector3 targetPos = new Vector3(((float)width - 1f) * 0.76f / 2f, num, 0f);
		// Board changes reset the idle counter so no stalemate tip fires during the shuffle.
		ResetNowbCheckTipTime();
		DealList = new List<CandyObj>();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				// The outer loop runs over columns and the inner one over rows, so cells are
				// recorded column by column.
				CandyObj candyObj = CandySpawner.spawn.CandyObjArray[j, i];
				if (!candyObj || candyObj.candy.skillType != 0)
				{
                    continue;
				}
				if (RemoveControlle.Controlle.isLockMove(j, i))
                {
                    continue;
                }
				if (Singleton<DataManager>.Instance.dDataGameObj[candyObj.candy.Key]["shuffle"] != "Y")
                {
                    continue;
                }
                if (candyObj.candy.CandyType <= 6)
				{
					DealList.Add(candyObj);
					ShuffleOldPos.Add(new Vector2((float)j, (float)i));
					// Paired with ChangeCandySwitchHigh(false, 10) in CandyMoveDealEnd after the
					// deal finishes.
					CandySpawner.spawn.CandyObjArray[j, i].ChangeCandySwitchHigh(true, 10);
					CandySpawner.spawn.CandyObjArray[j, i] = null;
					if (bFly)
					{
						BaseUIAnimation.action.CandyShuffle(candyObj.gameObject, targetPos, 0.67f, j, i, bauto);
					}
				}
            }
		}
		ResetNowbCheckTipTime();
	}

	/// <summary>
	/// Accepts a dealt layout only when it holds no ready three-match and CheckStalemate returns a
	/// dictionary that is not null and does not have exactly one entry.
	/// </summary>
	public bool ReadCandyDeal()
	{
		if (RemoveControlle.Controlle.CheckThreeRemove())
		{
			return false;
		}
		Dictionary<Vector2, OrientationType> dictionary = RemoveControlle.Controlle.CheckStalemate();
		if (dictionary == null || dictionary.Count == 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Refills each cell in ShuffleOldPos that is empty and has a grid cell while pieces remain. In
	/// trial mode it takes a random piece from DealList and appends it to DealListOver. In fly mode
	/// it points DealList at DealListOver, so both fields share one list, and it takes pieces from
	/// the front in the trial order. Each cell therefore gets the piece it had in the accepted
	/// trial.
	/// </summary>
	public void CandyDeal(bool bFly = false, bool bauto = false)
	{
		if (bFly)
		{
			DealList = DealListOver;
		}
		else
		{
			DealListOver = new List<CandyObj>();
		}
		ResetNowbCheckTipTime();
		for (int i = 0; i < ShuffleOldPos.Count; i++)
		{
			int num = (int)ShuffleOldPos[i].x;
			int num2 = (int)ShuffleOldPos[i].y;
			CandyObj candyObj = CandySpawner.spawn.CandyObjArray[num, num2];
			// Cells already filled, cells without a grid cell, and cells left after DealList runs
			// out are skipped.
			if (candyObj == null && GribSpawner.spawn.CellObjArray[num, num2] != null && DealList.Count != 0)
			{
				int index = 0;
				CandyObj candyObj2;
				if (bFly)
				{
					candyObj2 = DealList[index];
				}
				else
				{
					// Random.Range with int bounds excludes the upper bound, so the index is
					// always within DealList.
					index = UnityEngine.Random.Range(0, DealList.Count);
					DealListOver.Add(DealList[index]);
					candyObj2 = DealList[index];
				}
				// The piece's logical position is written with x as the row and y as the column,
				// matching the array index.
				CandySpawner.spawn.CandyObjArray[num, num2] = candyObj2;
				CandySpawner.spawn.CandyObjArray[num, num2].candy.Position.x = num;
				CandySpawner.spawn.CandyObjArray[num, num2].candy.Position.y = num2;
				// Local position puts the column on x and the row on y at 0.76 per cell; row 2,
				// column 3 gives (2.28, 1.52).
				Vector3 targetPos = new Vector3((float)num2 * 0.76f, (float)num * 0.76f, candyObj2.transform.localPosition.z);
				CandyObj candyObj3 = CandySpawner.spawn.CandyObjArray[num, num2];
				if ((bool)candyObj3)
				{
					if (bFly)
					{
						BaseUIAnimation.action.CandyShuffleOut(candyObj3.gameObject, targetPos, 0.67f, num, num2, bauto);
						// About 1.58 seconds after the fly-in starts, the piece is lowered again
						// and DataManager.bSkillIng is cleared.
						StartCoroutine(IECandyMoveDealEnd(candyObj3));
					}
					// Removing the used piece here lets the next cell take index 0 again in fly
					// mode.
					DealList.RemoveAt(index);
				}
			}
		}
	}

	/// <summary>
	/// Holds isRestChange set for 2.6 seconds after the final deal starts.
	/// </summary>
	public IEnumerator ResisRestChange()
	{
		yield return new WaitForSeconds(2.6f);
		isRestChange = false;
	}

	public IEnumerator IECandyMoveDealEnd(CandyObj Obj)
	{
		yield return new WaitForSeconds(1.58f);
		CandyMoveDealEnd(Obj);
	}

	/// <summary>
	/// A piece destroyed during the delay is skipped, and in that case bSkillIng is not cleared by
	/// this call.
	/// </summary>
	public void CandyMoveDealEnd(CandyObj Obj)
	{
		if ((bool)Obj)
		{
			Obj.ChangeCandySwitchHigh(false, 10);
			DataManager.bSkillIng = false;
		}
	}

	/// <summary>
	/// Idle loop running until a win or loss, one tick every 0.1 seconds. When the counter reaches
	/// bCheckTipTime it asks RemoveControlle for a stalemate check. While a shuffle is running it
	/// moves the counter back 20 ticks instead: at 50 it drops to 30, so the check is retried about
	/// two seconds later.
	/// </summary>
	public IEnumerator CandyTipUpdate()
	{
		while (true)
		{
			if (isWinFlag)
			{
				break;
			}
			if (isLoseFlag)
			{
				break;
			}
			yield return new WaitForSeconds(0.1f);
			iNowbCheckTipTime++;
			// Passing the limit wraps the counter to 0 and starts a new wait.
			if (iNowbCheckTipTime > bCheckTipTime)
			{
				iNowbCheckTipTime = 0;
			}
			if (iNowbCheckTipTime == bCheckTipTime)
			{
				if (action.isRestChange)
				{
					iNowbCheckTipTime -= 20;
				}
				else
				{
					RemoveControlle.Controlle.CheckStalemateGoIEnumerator();
				}
			}
		}
	}

	public void ResetNowbCheckTipTime()
	{
		iNowbCheckTipTime = 0;
	}

	/// <summary>
	/// The static flags outlive this instance, so they are reset here for the new level before the
	/// ready banner and the tip loop start. The analytics event carries the selected level number.
	/// </summary>
	private void Start()
	{
		isLoseFlag = false;
		isStartGame = false;
		isScenceSprite = true;
		isUpdate = true;
		isWinFlag = false;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.ReadyGoUI);
		ResetNowbCheckTipTime();
		StartCoroutine(CandyTipUpdate());
		Umeng.Analytics.Event("level_info", "Level" + DataManager.iSelectNowLv);
	}

	/// <summary>
	/// Runs once, on the first frame after GamePanelUI.action exists. LoadPassLevellData must come
	/// before SetSprite_Num, because it fills _ShowiAllTarget.
	/// </summary>
	private void Update()
	{
		if (isUpdate && GamePanelUI.action != null)
		{
			isUpdate = false;
			GamePanelUI.action.SetMovesView(LevelManager.iNowMove, 0f);
			LoadPassLevellData();
			InitSpritePos_Y();
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
			{
				GamePanelUI.action.SetSprite_Num(_ShowiAllTarget, 0f);
			}
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
			{
				GamePanelUI.action.SetSprite_Num(_ShowiAllTarget, 0f);
			}
			GamePanelUI.action._Start();
			StartCoroutine(_SpriteCreate());
		}
	}

	/// <summary>
	/// Computes how high the characters stand from the grid height. In both branches the first two
	/// steps come to -0.38 per row below 8, whatever the scale. On tall screens or with an ad, a
	/// height-7 grid gives fSpriteY = 6.94 - 0.38 = 6.56. Otherwise fSpriteY also loses 0.19 /
	/// baseScale. SpriteInRoom later overwrites DataManager.fSpriteYResolution with 2.78 for
	/// COMMON, TIGER and WOLF levels.
	/// </summary>
	private void InitSpritePos_Y()
	{
		if (DataManager.isShowAD || (float)Screen.width / (float)Screen.height <= 0.59f)
		{
			DataManager.fSpriteYResolution = -2.5f + (8 - Singleton<LevelManager>.Instance.GribVisibleSize.height) * 0.38f * DataManager.CandySzie;
			DataManager.fSpriteYResolution = (-2.5f - DataManager.fSpriteYResolution) / DataManager.CandySzie;
			fSpriteY = 6.94f + DataManager.fSpriteYResolution;
			DataManager.fSpriteYResolution = fSpriteY;
			if ((float)Screen.width / (float)Screen.height <= 0.56f)
			{
				// Ratios at or below 0.56 get 0.5 more; with no ad the next block adds 0.3, so
				// height 8 ends at 6.94 + 0.5 + 0.3 = 7.74.
				DataManager.fSpriteYResolution = fSpriteY + 0.5f;
			}
			Debug.Log("DataManager.fSpriteYResolution 11=" + DataManager.fSpriteYResolution);
		}
		else
		{
			DataManager.fSpriteYResolution = -3f + (8 - Singleton<LevelManager>.Instance.GribVisibleSize.height) * 0.38f * DataManager.baseScale;
			DataManager.fSpriteYResolution = (-3f - DataManager.fSpriteYResolution) / DataManager.baseScale;
			fSpriteY = 6.94f - 0.19f / DataManager.baseScale + DataManager.fSpriteYResolution;
			DataManager.fSpriteYResolution = fSpriteY;
			Debug.Log("DataManager.fSpriteYResolution 22=" + DataManager.fSpriteYResolution);
		}
		if (DataManager.isShowAD || (float)Screen.width / (float)Screen.height <= 0.59f)
		{
			if (!DataManager.isShowAD)
			{
				DataManager.fSpriteYResolution += 0.3f;
			}
			Debug.Log("DataManager.fSpriteYResolution 33=" + DataManager.fSpriteYResolution);
		}
		Debug.Log("DataManager.fSpriteYResolution 1=" + DataManager.fSpriteYResolution);
	}

	public IEnumerator _SpriteCreate()
	{
		yield return new WaitForSeconds(1.2f);
		SpriteInRoom();
		isStartGame = true;
	}

	/// <summary>
	/// Copies the level's goals from LevelManager by level type and fills NowTarget with the first
	/// LeveNum goals. WOLF levels instead set up health, the skill list and the wolf panel, whose
	/// icons show each goal's sprite.
	/// </summary>
	public void LoadPassLevellData()
	{
		iMoveCount = 0;
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			AllTarget = Singleton<LevelManager>.Instance.ObjTarget;
			// One collection target shows a single character. Otherwise up to three are on screen
			// at once, and later targets queue behind them in AllTarget.
			if (AllTarget.Count == 1)
			{
				LeveNum = 1;
				LeveNumOnline = 1;
			}
			else
			{
				LeveNum = Mathf.Min(3, AllTarget.Count);
				LeveNumOnline = Mathf.Min(3, AllTarget.Count);
			}
			iAllTarget = Singleton<LevelManager>.Instance.iAllTarget;
			_ShowiAllTarget = iAllTarget;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			AllTarget = Singleton<LevelManager>.Instance.ObjTarget;
			// TIGER counts each goal as one step of iAllTarget and shows one goal at a time on the
			// boss.
			iAllTarget = AllTarget.Count;
			_ShowiAllTarget = iAllTarget;
			LeveNum = 1;
			LeveNumOnline = 1;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			AllTarget = Singleton<LevelManager>.Instance.ObjWolfTarget;
			NowTarget = Singleton<LevelManager>.Instance.ObjWolfSkill;
			SkillList = new List<int>();
			wolfHp = Singleton<LevelManager>.Instance.wolfHp;
			wolfHpAll = wolfHp;
			wolfbout = Singleton<LevelManager>.Instance.wolfbout;
			SpriteTmpBox = UnityEngine.Object.Instantiate(wolfUI);
			SpriteTmpBox.transform.SetParent(CenterBG.transform, false);
			SpriteTmpBox.transform.localPosition = new Vector3(198f, 74.6f, 0f);
			wolfui = SpriteTmpBox.GetComponent<WolfUI>();
			int num = 0;
			// lWolf slots are filled in goal order, so the panel needs at least as many slots as
			// AllTarget has goals.
			for (int i = 0; i < AllTarget.Count; i++)
			{
				LevelManager.LevelObject levelObject = AllTarget[i];
				Sprite newSprite = getNewSprite(levelObject.key);
				wolfui.lWolf[num].gameObject.GetComponent<SpriteRenderer>().sprite = newSprite;
				// Sprites wider than 80 pixels get a fixed 30 by 30 scale on their icon.
				if (newSprite.rect.width > 80f)
				{
					wolfui.lWolf[num].gameObject.transform.localScale = new Vector3(30f, 30f, 0f);
				}
				num++;
			}
		}
		else
		{
			// With five COMMON goals and LeveNum 3, NowTarget starts with goals 0 to 2, and
			// TargetRemaining queues the rest.
			NowTarget = new List<LevelManager.LevelObject>();
			for (int j = 0; j < LeveNum; j++)
			{
				NowTarget.Add(AllTarget[j]);
			}
		}
	}

	/// <summary>
	/// Tells whether a candy type counts toward a goal. Types above 6 never do. COMMON and TIGER
	/// match only active goals with value left whose key is a game object with that "type". Other
	/// level types match any goal in AllTarget, whatever its value.
	/// </summary>
	public bool isTargetCandy(int iCandyType)
	{
		if (iCandyType > 6)
		{
			return false;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON || Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			for (int i = 0; i < NowTarget.Count; i++)
			{
				LevelManager.LevelObject levelObject = NowTarget[i];
				if (levelObject.value > 0)
				{
					if ((dDataType)Singleton<DataManager>.Instance.htDataCache[levelObject.key] != dDataType.dDataGameObj)
					{
						continue;
					}
					if (int.Parse(Singleton<DataManager>.Instance.dDataGameObj[levelObject.key]["type"]) == iCandyType)
					{
						return true;
					}
				}
			}
			return false;
		}
		for (int j = 0; j < AllTarget.Count; j++)
		{
			LevelManager.LevelObject levelObject2 = AllTarget[j];
			if ((dDataType)Singleton<DataManager>.Instance.htDataCache[levelObject2.key] != dDataType.dDataGameObj)
			{
				continue;
			}
			if (int.Parse(Singleton<DataManager>.Instance.dDataGameObj[levelObject2.key]["type"]) == iCandyType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Records a finished character's start, destination and slot index so TargetRemaining can put
	/// the next character in the same slot.
	/// </summary>
	public void SetTargetRemaining(Sprite_cow sprite_cow)
	{
		_ltmpMyPos.Add(sprite_cow.MyPos);
		_ltmpMyPosTo.Add(sprite_cow.MyPosToCreate);
		_ltmpMyPosIndex.Add(sprite_cow.iIndexLocal);
	}

	/// <summary>
	/// Brings in the next queued goal when fewer than LeveNumOnline active goals still have value
	/// left and AllTarget has goals not yet in NowTarget. Example: five goals, three shown, one
	/// finished: two are left, three is below five, so AllTarget[3] is added and LeveNum becomes 4.
	/// </summary>
	public void TargetRemaining()
	{
		List<LevelManager.LevelObject> list = new List<LevelManager.LevelObject>();
		for (int i = 0; i < NowTarget.Count; i++)
		{
			LevelManager.LevelObject item = NowTarget[i];
			if (item.value > 0)
			{
				list.Add(item);
			}
		}
		if (list.Count >= LeveNumOnline || NowTarget.Count >= AllTarget.Count)
		{
            return;
        }
		list.Add(AllTarget[LeveNum]);
		NowTarget.Add(AllTarget[LeveNum]);
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			// The new character reuses the slot freed first, which SetTargetRemaining recorded.
			Sprite_cow sprite_cow = CreateSprite(_ltmpMyPos[0], _ltmpMyPosTo[0], AllTarget[LeveNum].key, 0f, AllTarget[LeveNum].value, _ltmpMyPosIndex[0]);
			_ltmpMyPos.Remove(_ltmpMyPos[0]);
			_ltmpMyPosTo.Remove(_ltmpMyPosTo[0]);
			_ltmpMyPosIndex.Remove(_ltmpMyPosIndex[0]);
			lSprite_cow.Add(sprite_cow);
		}
		else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			// TIGER keeps its single boss and gives it the new key and count.
			SetBox_Bubble(AllTarget[LeveNum].key, AllTarget[LeveNum].value);
		}
		LeveNum++;
	}

	/// <summary>
	/// Repeats drop and remove passes every 0.01 seconds until isCanUseSkill reports a settled
	/// board. Then, unless the level is won, it waits out any shuffle and lets WolfSkill decide
	/// whether to act. isLevelSwitch is raised on exit either way.
	/// </summary>
	public IEnumerator IEWolfSkill(int row, int col, string key)
	{
		yield return new WaitForSeconds(0.01f);
		while (true)
		{
			yield return new WaitForSeconds(0.01f);
			DropController.Controlle._DropAndSpawn();
			RemoveControlle.Controlle._CheckRemove();
			bool isuseskill = isCanUseSkill(true);
			if (isuseskill)
			{
				if (!isWinFlag)
				{
					while (action.isRestChange)
					{
						yield return new WaitForSeconds(0.01f);
					}
					WolfSkill(row, col, key);
				}
				yield return new WaitForSeconds(0.1f);
				isLevelSwitch = true;
				break;
			}
		}
	}

	/// <summary>
	/// With wolfbout 3, move 3 fires the skill, while move 5 plays the ready animation because 5 +
	/// 1 is a multiple of 3. Moves 0 and 1 never trigger either branch.
	/// </summary>
	public void WolfSkill(int row, int col, string key)
	{
		if (iMoveCount % wolfbout == 0 && iMoveCount >= 2)
		{
			_WolfSkill(row, col, key);
		}
		else if ((iMoveCount + 1) % wolfbout == 0 && iMoveCount >= 2)
		{
			Sprite_boss.PlayAnimationForReady_Wolf();
		}
	}

	/// <summary>
	/// True when a cell cannot take a wolf skill icon: no piece, no grid cell, or a piece whose key
	/// is one of the five listed. _WolfSkill draws again on true.
	/// </summary>
	private bool bCheckLangSkill(int x, int y)
	{
		if (CandySpawner.spawn.CandyObjArray[x, y] == null)
		{
			return true;
		}
		if (GribSpawner.spawn.CellObjArray[x, y] == null)
		{
			return true;
		}
		string key = CandySpawner.spawn.CandyObjArray[x, y].candy.Key;
		if (key == "G" || key == "PIE2" || key == "PIE3" || key == "PIE4" || key == "PIE1")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fires at most once per move count, tracked in SkillList. It collects cells free of top
	/// objects that hold a piece other than "FM" or "QP". Then for each skill entry it sends value
	/// icons from above the boss to distinct random cells, drawing again on cells that
	/// bCheckLangSkill rejects.
	/// </summary>
	public void _WolfSkill(int row, int col, string key)
	{
		bool flag = true;
		for (int i = 0; i < SkillList.Count; i++)
		{
			int num = SkillList[i];
			if (iMoveCount == num)
			{
				flag = false;
			}
		}
		if (!flag)
		{
            return;
		}
		isWolfSkill = true;
		Sprite_boss.PlayAnimationForSkill_Wolf();
		StartCoroutine(Sprite_boss.LangSkill());
		SkillList.Add(iMoveCount);
		List<Vector2> list = new List<Vector2>();
		for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
		{
			for (int k = 0; k < Singleton<LevelManager>.Instance.GribVisibleSize.width; k++)
			{
				if (TopSpawner.spawn.TopObjArray[j, k] != null || CandySpawner.spawn.CandyObjArray[j, k] == null || GribSpawner.spawn.CellObjArray[j, k] == null)
				{
                    continue;
				}
				string key2 = CandySpawner.spawn.CandyObjArray[j, k].candy.Key;
				if (!(key2 == "FM") && !(key2 == "QP"))
				{
					Vector2 item = new Vector2(j, k);
					list.Add(item);
				}
            }
		}
		for (int l = 0; l < NowTarget.Count; l++)
		{
			int value = NowTarget[l].value;
			string text = NowTarget[l].key;
			for (int m = 0; m < value; m++)
			{
				Vector2 vector = list[UnityEngine.Random.Range(0, list.Count)];
				while (bCheckLangSkill(int.Parse(vector.x.ToString()), int.Parse(vector.y.ToString())))
				{
					vector = list[UnityEngine.Random.Range(0, list.Count)];
				}
				// Each chosen cell is removed from the pool, so one skill cannot hit the same cell
				// twice.
				list.Remove(vector);
				Sprite newSprite = getNewSprite(text);
				GameObject gameObject = UnityEngine.Object.Instantiate(GCandyIco);
				gameObject.SetActive(false);
				CandyIco component = gameObject.GetComponent<CandyIco>();
				component.SetSprite(newSprite);
				gameObject.transform.SetParent(CandyParent.transform, false);
				// Icons start 2 units right of and 1.2 above the boss's MyPosTo, at z -2 in front
				// of the board.
				float x = Sprite_boss.MyPosTo.x + 2f;
				float y = Sprite_boss.MyPosTo.y;
				Vector3 pos = new Vector3(x, y + 1.2f, -2f);
				gameObject.transform.localPosition = pos;
				StartCoroutine(component.DotweenSkill(gameObject, vector, text));
			}
		}
	}

	/// <summary>
	/// Starts IEWolfSkill for every cleared piece, before the key is checked. A piece whose key
	/// matches a goal flies to the boss and subtracts that goal's value from wolfHp: at 30 health,
	/// a value of 2 leaves 28 and a bar of 28/30. At zero or below the level is won. Both return
	/// statements yield false.
	/// </summary>
	public bool ClearWolf(Vector3 pos, int row, int col, string key)
	{
		StartCoroutine(IEWolfSkill(row, col, key));
		for (int i = 0; i < AllTarget.Count; i++)
		{
			LevelManager.LevelObject levelObject = AllTarget[i];
			if (!(key == levelObject.key))
            {
                continue;
            }
			ClearCreateFly(pos, row, col, key, Sprite_boss, false);
			wolfHp -= (float)levelObject.value;
			if (wolfHp > 0f)
			{
				wolfui.SetBlood((int)wolfHp, wolfHp / wolfHpAll);
			}
			if (wolfHp <= 0f)
			{
				wolfui.SetBlood((int)wolfHp, 0f);
				isWinFlag = true;
				StartCoroutine(Win());
			}
			return false;
        }
		return false;
	}

	public void UpdateBlood()
	{
		wolfui.UpdateBlood();
	}

	public void Sprite_boss_finishSpriteNumberLang()
	{
		Sprite_boss.finishSpriteNumberLang(0f);
	}

	/// <summary>
	/// Credits a clear to the first COMMON character whose key matches, or that accepts it through
	/// the ice or cookie rule. It returns false as soon as an earlier character in the list has not
	/// arrived yet. _index is the NowTarget slot matched by ClearCommonAndTarget. A goal that
	/// reaches zero removes its character and, unless the level is done, frees its slot for the
	/// next goal.
	/// </summary>
	public bool ClearCommon(Vector3 pos, int _index, int row, int col, string key, GameObject _obj = null)
	{
		bool result = false;
		for (int i = 0; i < lSprite_cow.Count; i++)
		{
			Sprite_cow sprite_cow = lSprite_cow[i];
			if (!sprite_cow.isMoveing)
			{
				return false;
			}
			if (key == sprite_cow.sBoxKey || IsICESprite(sprite_cow.sBoxKey, key) || IsCookieSprite(sprite_cow.sBoxKey, key))
			{
				result = true;
				// A matching clear restarts that character's timer.
				sprite_cow.ResetTheTimer();
				bool isCandy = false;
				DeductNowTarget(_index);
				Sprite_cow sprite_cow2 = null;
				if (NowTarget[_index].value <= 0)
				{
					// isCandy tells the flying icon it carries the piece that finished this goal.
					isCandy = true;
					iAllTarget--;
					sprite_cow2 = sprite_cow;
					// The last finished goal marks the character as over and starts Win.
					if (iAllTarget == 0)
					{
						isWinFlag = true;
						sprite_cow.isOverSprite = true;
						StartCoroutine(Win());
					}
					lSprite_cow.Remove(sprite_cow2);
					if (iAllTarget > 0)
					{
						// The slot is recorded only while goals remain, because TargetRemaining
						// fills it with the next goal.
						SetTargetRemaining(sprite_cow2);
					}
				}
				else
				{
					isCandy = false;
				}
				// The cleared piece's own object, when one is given, plays its collect effect.
				if (_obj != null)
				{
					_obj.GetComponent<CandyObj>().PlayMachineAdd();
				}
				ClearCreateFly(pos, row, col, key, sprite_cow, isCandy);
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Stores a new LevelObject with value one lower in place of the old one, then starts
	/// RemoveControlle.checkAddDangao. SetDeductNowTarget does the same with an absolute value.
	/// </summary>
	public void DeductNowTarget(int _index)
	{
		LevelManager.LevelObject levelObject = new LevelManager.LevelObject();
		levelObject.key = NowTarget[_index].key;
		levelObject.value = NowTarget[_index].value - 1;
		NowTarget[_index] = levelObject;
		StartCoroutine(RemoveControlle.Controlle.checkAddDangao());
	}

	public void SetDeductNowTarget(int _index, int _V)
	{
		LevelManager.LevelObject levelObject = new LevelManager.LevelObject();
		levelObject.key = NowTarget[_index].key;
		levelObject.value = _V;
		NowTarget[_index] = levelObject;
		StartCoroutine(RemoveControlle.Controlle.checkAddDangao());
	}

	/// <summary>
	/// TIGER version of ClearCommon: a matching key lowers the goal, and the icon always flies to
	/// the boss. Only a goal that drops to exactly 0 on its own key, not through the ice or cookie
	/// rule, counts as finished; it stops the boss's isMoveing and may start Win.
	/// </summary>
	public bool ClearTarget(Vector3 pos, int _index, int row, int col, string key)
	{
		bool result = false;
		if (!Sprite_boss.isMoveing)
		{
			result = false;
		}
		if (key == Sprite_boss.sBoxKey || IsICESprite(Sprite_boss.sBoxKey, key) || IsCookieSprite(Sprite_boss.sBoxKey, key))
		{
			result = true;
			DeductNowTarget(_index);
			bool isCandy = false;
			if (NowTarget[_index].value == 0)
			{
				isCandy = true;
				if (key == Sprite_boss.sBoxKey)
				{
					iAllTarget--;
					Sprite_boss.isMoveing = false;
					if (iAllTarget == 0)
					{
						isWinFlag = true;
						StartCoroutine(Win());
					}
				}
			}
			ClearCreateFly(pos, row, col, key, Sprite_boss, isCandy);
		}
		return result;
	}

	/// <summary>
	/// Tries the active goals in order, skipping those with no value left. Any of the six "CHO_"
	/// keys is folded into "CHO" before matching. The first goal that accepts the clear ends the
	/// loop; if ClearCommon or ClearTarget refuses, the next goal with a matching key is tried.
	/// </summary>
	public void ClearCommonAndTarget(Vector3 pos, int row, int col, string key, GameObject _obj = null)
	{
		for (int i = 0; i < NowTarget.Count; i++)
		{
			LevelManager.LevelObject levelObject = NowTarget[i];
			if (levelObject.value <= 0)
            {
                continue;
            }
			if (key == "CHO_ZI" || key == "CHO_LV" || key == "CHO_LAN" || key == "CHO_HUANG" || key == "CHO_HONG" || key == "CHO_CHENG")
			{
				key = "CHO";
			}
			if (!(key == levelObject.key) && !IsICESprite(levelObject.key, key) && !IsCookieSprite(levelObject.key, key))
            {
                continue;
            }
			bool flag = true;
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
			{
				flag = ClearCommon(pos, i, row, col, key, _obj);
				if (flag)
				{
					break;
				}
			}
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
			{
				flag = ClearTarget(pos, i, row, col, key);
				if (flag)
				{
					break;
				}
			}
        }
	}

	/// <summary>
	/// Matches any key in NowTarget, including goals already brought to zero.
	/// </summary>
	public bool isTarget(string key)
	{
		for (int i = 0; i < NowTarget.Count; i++)
		{
			if (key == NowTarget[i].key)
			{
				return true;
			}
		}
		return false;
	}

	public void ClearType(Vector3 pos, int row, int col, string key, GameObject _obj = null, float ftime = 0.1f)
	{
		NoIEClearType(pos, row, col, key, _obj, ftime);
	}

	/// <summary>
	/// Entry point for every cleared piece. Until CheckPass reports the level done, it routes by
	/// level type: WOLF to ClearWolf, bDIBAN levels to the cell count below, others to
	/// ClearCommonAndTarget. Afterwards, for a piece with an object and a key, it plays the cake or
	/// pie effect named by the key's "special" data field.
	/// </summary>
	public void NoIEClearType(Vector3 pos, int row, int col, string key, GameObject _obj = null, float ftime = 0.1f)
	{
		// NowTarget is null until LoadPassLevellData runs, so clears before setup are ignored.
		if (NowTarget == null)
		{
			return;
		}
		if (!CheckPass())
		{
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
			{
				ClearWolf(pos, row, col, key);
			}
			else if (Singleton<LevelManager>.Instance.bDIBAN)
			{
				// Counts grid cells that do not hold an "FSQ", "GDFSQ" or "FM" piece.
				int num = 0;
				for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
				{
					for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
					{
						if (GribSpawner.spawn.CellObjArray[i, j] == null)
                        {
                            continue;
                        }
						if ((bool)CandySpawner.spawn.CandyObjArray[i, j] && (CandySpawner.spawn.CandyObjArray[i, j].candy.Key == "FSQ" || CandySpawner.spawn.CandyObjArray[i, j].candy.Key == "GDFSQ" || CandySpawner.spawn.CandyObjArray[i, j].candy.Key == "FM"))
                        {
                            continue;
                        }
						num++;
					}
				}
				// Subtracts the cells whose barrier key is "PDB"; 40 cells, 3 with "FSQ" and 10
				// "PDB" barriers leave 27.
				int num2 = 0;
				for (int k = 0; k < Singleton<LevelManager>.Instance.GribVisibleSize.height; k++)
				{
					for (int l = 0; l < Singleton<LevelManager>.Instance.GribVisibleSize.width; l++)
					{
						if ((bool)GribSpawner.spawn.BarrierArray[k, l] && GribSpawner.spawn.BarrierArray[k, l].barrier.Key == "PDB")
						{
							num2++;
						}
					}
				}
				// An unchanged count returns at once, which also skips the cake and pie effects at
				// the end of this method.
				if (olddibancount == num - num2)
				{
					return;
				}
				olddibancount = num - num2;
				// Every active "GD" goal and every character bubble is set to the new count rather
				// than lowered by one.
				for (int m = 0; m < NowTarget.Count; m++)
				{
					LevelManager.LevelObject levelObject = NowTarget[m];
					if (levelObject.value > 0 && "GD" == levelObject.key)
					{
						SetDeductNowTarget(m, num - num2);
					}
				}
				for (int n = 0; n < lSprite_cow.Count; n++)
				{
					Sprite_cow sprite_cow = lSprite_cow[n];
					sprite_cow.SetBubbleNumber(num - num2);
				}
				// A count of zero wins the level and sends the COMMON characters off screen.
				if (olddibancount == 0)
				{
					Debug.Log("Win~~~");
					isWinFlag = true;
					Singleton<UIManager>.Instance.OpenUI(EnumUIType.TipWinUI);
					StartCoroutine(Win());
					if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
					{
						for (int num3 = 0; num3 < lSprite_cow.Count; num3++)
						{
							Sprite_cow sprite_cow2 = lSprite_cow[num3];
							sprite_cow2.isOverSprite = true;
							sprite_cow2.SpriteMove_Out();
						}
					}
				}
			}
			else
			{
				ClearCommonAndTarget(pos, row, col, key, _obj);
			}
		}
		if (!_obj)
        {
            return;
        }
		if (key == string.Empty)
        {
            return;
        }
		string text = Singleton<DataManager>.Instance.dDataGameObj[key]["special"];
		if (text == "Y")
		{
			EffectSpawner.spawn.CakeAnimation(_obj, row, col);
		}
		if (text == "A")
		{
			int type = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["specialtype"]);
			EffectSpawner.spawn.PieAnimation(_obj, row, col, type);
		}
	}

	/// <summary>
	/// Counts the grid cells that exist; GetRemainSkill uses it to tell large boards from small
	/// ones.
	/// </summary>
	public int GetGridNumber()
	{
		int num = 0;
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				if (GribSpawner.spawn.CellObjArray != null && GribSpawner.spawn.CellObjArray[j, i] != null)
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Picks the skill a leftover move becomes. Boards over 50 cells give C_5_SKILL for five or
	/// more moves or a score above mastery 1, otherwise H or V. Smaller boards reverse that, using
	/// mastery 2. Example: 81 cells, 3 moves and a low score give H or V.
	/// </summary>
	public SkillType GetRemainSkill(int iScore, int iMove)
	{
		if (GetGridNumber() > 50)
		{
			if (iMove >= 5 || iScore > Singleton<LevelManager>.Instance.levelMasteryScore1)
			{
				return SkillType.C_5_SKILL;
			}
			return GetRandomHV();
		}
		if (iMove >= 5 || iScore > Singleton<LevelManager>.Instance.levelMasteryScore2)
		{
			return GetRandomHV();
		}
		return SkillType.C_5_SKILL;
	}

	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, so V and H each have 50 chances in 100.
	/// </summary>
	public SkillType GetRandomHV()
	{
		int num = UnityEngine.Random.Range(0, 100);
		if (num < 50)
		{
			return SkillType.V_SKILL;
		}
		return SkillType.H_SKILL;
	}

	/// <summary>
	/// Creates a flying icon under CandyParent. A zero pos places it on the grid cell, at col ×
	/// CandySzie and row × CandySzie plus the icon's per-key offset; with CandySzie 0.76, row 1,
	/// column 2 gives (1.52, 0.76) before the offset. Any other pos is used as given. z is -2 in
	/// both cases.
	/// </summary>
	public GameObject _RCandylInstantiate(Vector3 pos, int row, int col, string key)
	{
		Sprite newSprite = getNewSprite(key);
		GameObject gameObject = UnityEngine.Object.Instantiate(GCandyIco);
		CandyIco component = gameObject.GetComponent<CandyIco>();
		component.SetSprite(newSprite);
		Vector3 vector = component.GetPos(key);
		gameObject.transform.SetParent(CandyParent.transform, false);
		if (pos.x == 0f && pos.y == 0f && pos.z == 0f)
		{
			gameObject.transform.localPosition = new Vector3((float)col * DataManager.CandySzie, (float)row * DataManager.CandySzie, -2f) + vector;
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(pos.x, pos.y, -2f);
		}
		return gameObject;
	}

	/// <summary>
	/// Sends an icon to the character's MyPosTo with crossVal true and an empty key.
	/// </summary>
	public void Fly(GameObject gameObj, Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut, bool isCandy = true)
	{
		float x = sprite_cow.MyPosTo.x;
		float y = sprite_cow.MyPosTo.y;
		Vector3 targetPos = new Vector3(x, y, -2f);
		CandyIco component = gameObj.GetComponent<CandyIco>();
		StartCoroutine(component.ClearRemoveDotween(true, targetPos, sprite_cow, flagOut, isCandy, string.Empty, 0.001f));
	}

	/// <summary>
	/// Creates the icon for a cleared piece, hides its ico renderer, and picks the animation by
	/// level type. COMMON sends ice goals to GatherIceAnimation, pieces with "specialfly" "Y" to
	/// the cake gather, and others straight to the character. WOLF aims 1.2 above the boss, and
	/// TIGER works like COMMON without the ice branch.
	/// </summary>
	public void ClearCreateFly(Vector3 pos, int row, int col, string key, Sprite_cow sprite_cow, bool flagOut)
	{
		bool crossVal = false;
		GameObject gameObject = _RCandylInstantiate(pos, row, col, key);
		if ((bool)gameObject.GetComponent<CandyIco>())
		{
			gameObject.GetComponent<CandyIco>().ico.GetComponent<SpriteRenderer>().enabled = false;
		}
		// Integer division: a 9-wide grid gives 9 / 2 = 4, so columns 5 to 8 set crossVal.
		if (col > Singleton<LevelManager>.Instance.GribVisibleSize.width / 2)
		{
			crossVal = true;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			if ((dDataType)Singleton<DataManager>.Instance.htDataCache[key] == dDataType.dDataIce)
			{
				SoundController.Sound.play("obstacle_appear", 300);
				BaseUIAnimation.action.GatherIceAnimation(gameObject, pos, row, col, key, sprite_cow, flagOut);
				return;
			}
			// "specialfly" is read only for game object keys; other keys keep the empty string and
			// fall through to the direct flight.
			bool flag = IsCandySprite(key);
			string text = string.Empty;
			if (flag)
			{
				text = Singleton<DataManager>.Instance.dDataGameObj[key]["specialfly"];
			}
			if (text == "Y")
			{
				EffectSpawner.spawn.GatherCakeAnimation(gameObject, row, col);
				BaseUIAnimation.action.GatherCakeAnimation(gameObject, pos, row, col, key, sprite_cow, flagOut);
				return;
			}
			float x = sprite_cow.MyPosTo.x;
			float y = sprite_cow.MyPosTo.y;
			Vector3 targetPos = new Vector3(x, y, -2f);
			CandyIco component = gameObject.GetComponent<CandyIco>();
			StartCoroutine(component.ClearRemoveDotween(crossVal, targetPos, sprite_cow, flagOut, true, key, 0.001f));
		}
		else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			float x2 = Sprite_boss.MyPosTo.x;
			float y2 = Sprite_boss.MyPosTo.y;
			Vector3 targetPos2 = new Vector3(x2, y2 + 1.2f, -2f);
			CandyIco component2 = gameObject.GetComponent<CandyIco>();
			StartCoroutine(component2.ClearRemoveDotween(crossVal, targetPos2, sprite_cow, flagOut, true, string.Empty, 0.001f));
		}
		else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			bool flag2 = IsCandySprite(key);
			string text2 = string.Empty;
			if (flag2)
			{
				text2 = Singleton<DataManager>.Instance.dDataGameObj[key]["specialfly"];
			}
			if (text2 == "Y")
			{
				EffectSpawner.spawn.GatherCakeAnimation(gameObject, row, col);
				BaseUIAnimation.action.GatherCakeAnimation(gameObject, pos, row, col, key, sprite_cow, flagOut);
			}
			else
			{
				float x3 = Sprite_boss.MyPosTo.x;
				float y3 = Sprite_boss.MyPosTo.y;
				Vector3 targetPos3 = new Vector3(x3, y3, -2f);
				CandyIco component3 = gameObject.GetComponent<CandyIco>();
				StartCoroutine(component3.ClearRemoveDotween(crossVal, targetPos3, sprite_cow, flagOut, true, string.Empty, 0.001f));
			}
		}
	}

	/// <summary>
	/// Sets each active "GD" goal and each "GD" character's bubble to num, the same update as the
	/// bDIBAN branch of NoIEClearType.
	/// </summary>
	public void refreshTarget(int num)
	{
		for (int i = 0; i < NowTarget.Count; i++)
		{
			LevelManager.LevelObject levelObject = NowTarget[i];
			if (levelObject.value > 0 && "GD" == levelObject.key)
			{
				SetDeductNowTarget(i, num);
			}
		}
		for (int j = 0; j < lSprite_cow.Count; j++)
		{
			Sprite_cow sprite_cow = lSprite_cow[j];
			if (sprite_cow.sBoxKey == "GD")
			{
				sprite_cow.SetBubbleNumber(num);
			}
		}
	}

	/// <summary>
	/// Looks up which data table a key belongs to and turns its 1-based "type" field into an index
	/// in the matching sprite array: type "3" gives CandySprite[2]. Special game objects use
	/// "specialtype" into lSpecialSprite. Keys of any other table type return null.
	/// </summary>
	public Sprite getNewSprite(string key)
	{
		switch ((dDataType)Singleton<DataManager>.Instance.htDataCache[key])
		{
		case dDataType.dDataGameObj:
		{
			string text = Singleton<DataManager>.Instance.dDataGameObj[key]["special"];
			int num2 = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
			if (text == "Y")
			{
				num2 = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["specialtype"]);
				return lSpecialSprite[num2 - 1];
			}
			return GameController.Instance.CandySprite[num2 - 1];
		}
		case dDataType.dDataGameBarrier:
		{
			int num = int.Parse(Singleton<DataManager>.Instance.dDataGameBarrier[key]["type"]);
			return GameController.Instance.BarrierSprite[num - 1];
		}
		case dDataType.dDataIce:
		{
			int num3 = int.Parse(Singleton<DataManager>.Instance.dDataIce[key]["resType"]);
			return GameController.Instance.IceSprite[num3 - 1];
		}
		case dDataType.dDataGameTop:
		{
			int num4 = int.Parse(Singleton<DataManager>.Instance.dDataGameTop[key]["type"]);
			return GameController.Instance.TopSprite[num4 - 1];
		}
		default:
			return null;
		}
	}

	/// <summary>
	/// True only when both keys are ice, so any ice piece counts toward any ice goal.
	/// </summary>
	public bool IsICESprite(string key, string _key)
	{
		dDataType dataType = (dDataType)Singleton<DataManager>.Instance.htDataCache[key];
		if (dataType != dDataType.dDataIce)
		{
			return false;
		}
		dataType = (dDataType)Singleton<DataManager>.Instance.htDataCache[_key];
		if (dataType != dDataType.dDataIce)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only when both keys are barriers with "gather" set to "Y" and the cleared key is "CO1";
	/// the goal key may be any such barrier.
	/// </summary>
	public bool IsCookieSprite(string key, string _key)
	{
		dDataType dataType = (dDataType)Singleton<DataManager>.Instance.htDataCache[key];
		if (dataType != dDataType.dDataGameBarrier)
		{
			return false;
		}
		dataType = (dDataType)Singleton<DataManager>.Instance.htDataCache[_key];
		if (dataType != dDataType.dDataGameBarrier)
		{
			return false;
		}
		string text = Singleton<DataManager>.Instance.dDataGameBarrier[key]["gather"];
		if (text != "Y")
		{
			return false;
		}
		text = Singleton<DataManager>.Instance.dDataGameBarrier[_key]["gather"];
		if (text != "Y")
		{
			return false;
		}
		// _key is the cleared piece and key the goal, as called from the Clear methods.
		if (_key != "CO1")
		{
			return false;
		}
		return true;
	}

	public bool IsCandySprite(string key)
	{
		if ((dDataType)Singleton<DataManager>.Instance.htDataCache[key] == dDataType.dDataGameObj)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Win phase. Each pass advances drops and removes. While the board is settled and skill pieces
	/// remain, it starts Fase_detonate every 0.1 seconds; it leaves once the board is settled with
	/// no skill piece left. It then waits for TipWinUI to close, opens ReadyWinUI, and starts
	/// OverGameCalc after SetbReadyWinUI.
	/// </summary>
	public IEnumerator PrepareKillSkill()
	{
		bool bWhileBreak = true;
		while (bWhileBreak)
		{
			bWhileBreak = true;
			// The loop itself drives drops and removes, so the board keeps settling while this
			// coroutine waits.
			DropController.Controlle._DropAndSpawn();
			RemoveControlle.Controlle._CheckRemove();
			bool isuseskill = isCanUseSkill(true);
			bool ishaveskill = haveSkill();
			if (isuseskill && ishaveskill)
			{
				StartCoroutine(Fase_detonate());
				yield return new WaitForSeconds(0.1f);
			}
			else if (ishaveskill)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else if (isuseskill)
			{
				// This branch is reached only when haveSkill was false, so the check repeats that
				// result and ends the loop.
				ishaveskill = haveSkill();
				if (!ishaveskill)
				{
					bWhileBreak = false;
				}
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		bReadyWinUI = false;
		// TipWinUI must close before ReadyWinUI opens.
		while ((bool)TipWinUI.action)
		{
			yield return new WaitForSeconds(0.1f);
		}
		bReadyWinUI = false;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.ReadyWinUI);
		int iCount = 0;
		while (true)
		{
			iCount++;
			yield return new WaitForSeconds(0.1f);
			// Polled every 0.1 seconds; the flag is cleared so a later win waits again.
			if (bReadyWinUI)
			{
				bReadyWinUI = false;
				StartCoroutine(OverGameCalc());
				break;
			}
		}
		yield return new WaitForSeconds(0.01f);
	}

	/// <summary>
	/// Walks the board column by column and destroys each skill piece except C_SKILL, 0.8 seconds
	/// apart. The combo and sound level are reset before each one so each blast scores and sounds
	/// like the first in a chain.
	/// </summary>
	public IEnumerator Fase_detonate_()
	{
		yield return new WaitForSeconds(0.001f);
		for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
		{
			for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[row, col] && CandySpawner.spawn.CandyObjArray[row, col].candy.skillType != 0 && CandySpawner.spawn.CandyObjArray[row, col].candy.skillType != SkillType.C_SKILL)
				{
					CalcScore._iCombo = 1;
					SoundController.iSonudLv = 1;
					CandySpawner.spawn.CandyObjArray[row, col].Destroy();
					yield return new WaitForSeconds(0.8f);
				}
			}
		}
	}

	/// <summary>
	/// Same walk as Fase_detonate_ but includes C_SKILL pieces and waits 0.2 seconds between
	/// blasts.
	/// </summary>
	public IEnumerator Fase_detonate()
	{
		yield return new WaitForSeconds(0.001f);
		for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
		{
			for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[row, col] && CandySpawner.spawn.CandyObjArray[row, col].candy.skillType != 0)
				{
					CalcScore._iCombo = 1;
					SoundController.iSonudLv = 1;
					CandySpawner.spawn.CandyObjArray[row, col].Destroy();
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
	}

	/// <summary>
	/// Counts skill pieces other than C_SKILL; Get_DetonateCount below counts them all.
	/// </summary>
	public int Get_DetonateCount_()
	{
		int num = 0;
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.skillType != 0 && CandySpawner.spawn.CandyObjArray[j, i].candy.skillType != SkillType.C_SKILL)
				{
					num++;
				}
			}
		}
		return num;
	}

	public int Get_DetonateCount()
	{
		int num = 0;
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.skillType != 0)
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Tells whether the board is settled. It is not settled while any piece is in a remove, move
	/// or wait state, is high-shaking, is remove-moving, or cannot be touch-moved. With
	/// isCheckShake, a shaking piece also counts, as does any top object that is jumping or
	/// dropping. The whole grid is scanned without an early exit.
	/// </summary>
	public bool isCanUseSkill(bool isCheckShake = false)
	{
		bool result = true;
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i])
				{
					if (CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.REMOVE || CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.REMOVING || CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.MOVE || CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.MOVING || CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.WAIT || CandySpawner.spawn.CandyObjArray[j, i].candy.State == CandyState.WAITREMOVE || CandySpawner.spawn.CandyObjArray[j, i].candyObjAnim.IsHighShaking || CandySpawner.spawn.CandyObjArray[j, i].candy.isRemoveMove || !CandySpawner.spawn.CandyObjArray[j, i].candy.isCanTouchMove)
					{
						result = false;
						continue;
					}
				}
				// A piece already rejected above skips this check through continue; the result is
				// false either way.
				if (isCheckShake && ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.isShake))
				{
					result = false;
				}
			}
		}
		for (int k = 0; k < Singleton<LevelManager>.Instance.GribVisibleSize.width; k++)
		{
			for (int l = 0; l < Singleton<LevelManager>.Instance.GribVisibleSize.height; l++)
			{
				if ((bool)TopSpawner.spawn.TopObjArray[l, k])
				{
					if (TopSpawner.spawn.TopObjArray[l, k].isJump)
					{
						result = false;
					}
					if (TopSpawner.spawn.TopObjArray[l, k].isDrop)
					{
						result = false;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// True when any piece on the board has isFSQShooting set.
	/// </summary>
	public bool isFsqShooting()
	{
		bool result = false;
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].isFSQShooting)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Marks only the first skill piece found, column by column, for removal and returns.
	/// </summary>
	public void _KillSkill()
	{
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.skillType != 0)
				{
					CalcScore._iCombo = 1;
					SoundController.iSonudLv = 1;
					CandySpawner.spawn.CandyObjArray[j, i].candy.State = CandyState.REMOVE;
					return;
				}
			}
		}
	}

	public bool haveSkill()
	{
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.width; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.height; j++)
			{
				if ((bool)CandySpawner.spawn.CandyObjArray[j, i] && CandySpawner.spawn.CandyObjArray[j, i].candy.skillType != 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same settle loop as PrepareKillSkill, but each pass also marks one skill piece for removal.
	/// Once the board is settled and clear of skills, it saves stars and score and opens UnlookUI
	/// when open_skill unlocks one, or WinUI otherwise. OverGameCalc delays it so every conversion
	/// is done first.
	/// </summary>
	public IEnumerator KillSkill(float time)
	{
		yield return new WaitForSeconds(time);
		bool bWhileBreak = true;
		while (bWhileBreak)
		{
			bWhileBreak = true;
			DropController.Controlle._DropAndSpawn();
			RemoveControlle.Controlle._CheckRemove();
			bool isuseskill = isCanUseSkill(true);
			bool ishaveskill = haveSkill();
			if (isuseskill && ishaveskill)
			{
				StartCoroutine(Fase_detonate());
				_KillSkill();
				yield return new WaitForSeconds(0.1f);
			}
			else if (ishaveskill)
			{
				yield return new WaitForSeconds(0.1f);
			}
			else if (isuseskill)
			{
				bWhileBreak = false;
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		Singleton<UserManager>.Instance.SetLevelStarAndScore(Singleton<LevelManager>.Instance.iLevelIndex, Singleton<LevelManager>.Instance.iStarResult, Singleton<LevelManager>.Instance.GetScore());
		yield return new WaitForSeconds(0.01f);
		if (open_skill())
		{
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.UnlookUI);
		}
		else
		{
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.WinUI);
		}
	}

	/// <summary>
	/// Maps the passed level ID to a skill number: 3→1, 5→4, 8→3, 11→2, 14→5, and 7, 13, 17 to 9,
	/// 10, 11. Numbers above 5 return false. When "DB_SkillOpen_" plus the number is stored as 1,
	/// it is set to 0, so the unlock shows once. FreeDropsID then gets the number with 2 and 4
	/// swapped: level 11 gives 4.
	/// </summary>
	public bool open_skill()
	{
		int iNowPassLevelID = Singleton<UserManager>.Instance.iNowPassLevelID;
		if (iNowPassLevelID == 3 || iNowPassLevelID == 5 || iNowPassLevelID == 8 || iNowPassLevelID == 11 || iNowPassLevelID == 14 || iNowPassLevelID == 7 || iNowPassLevelID == 13 || iNowPassLevelID == 17)
		{
			int num = 1;
			if (iNowPassLevelID == 3)
			{
				num = 1;
			}
			if (iNowPassLevelID == 5)
			{
				num = 4;
			}
			if (iNowPassLevelID == 8)
			{
				num = 3;
			}
			if (iNowPassLevelID == 11)
			{
				num = 2;
			}
			if (iNowPassLevelID == 14)
			{
				num = 5;
			}
			if (iNowPassLevelID == 7)
			{
				num = 9;
			}
			if (iNowPassLevelID == 13)
			{
				num = 10;
			}
			if (iNowPassLevelID == 17)
			{
				num = 11;
			}
			if (num > 5)
			{
				return false;
			}
			int dBKey = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_" + num);
			if (dBKey == 1)
			{
				Singleton<DataManager>.Instance.SaveDBKey("DB_SkillOpen_" + num, 0);
				if (num == 4)
				{
					num = 2;
				}
				else if (num == 2)
				{
					num = 4;
				}
				Singleton<DataManager>.Instance.FreeDropsID = num;
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Drops the win character at x 0.2 on the character line and a ribbon at y 5.62, both under
	/// Level_Parent.
	/// </summary>
	public void PlayAnimationWin()
	{
		GamePanelUI.action.DescMoves_Img();
		GameObject gameObject = UnityEngine.Object.Instantiate(player_panda);
		gameObject.transform.SetParent(Level_Parent.transform, false);
		gameObject.transform.localPosition = new Vector3(0.2f, DataManager.fSpriteYResolution, 0f);
		gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		GameObject gameObject2 = UnityEngine.Object.Instantiate(parUI_ribbon);
		gameObject2.transform.SetParent(Level_Parent.transform, false);
		gameObject2.transform.localPosition = new Vector3(0f, 5.62f, 0f);
		gameObject2.SetActive(true);
	}

	/// <summary>
	/// Callers set isWinFlag first. This coroutine only polls every 0.1 seconds for LevelManager's
	/// isPlayTipWinUI before handing over to PrepareKillSkill.
	/// </summary>
	public IEnumerator Win()
	{
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (Singleton<LevelManager>.Instance.isPlayTipWinUI)
			{
				StartCoroutine(PrepareKillSkill());
				break;
			}
		}
	}

	/// <summary>
	/// Releases the final wait in PrepareKillSkill.
	/// </summary>
	public void SetbReadyWinUI()
	{
		bReadyWinUI = true;
	}

	/// <summary>
	/// Cells holding a plain piece of type 6 or below with no top object; OverGameCalc draws
	/// leftover-move conversions from this list. Each listed piece's key must be in dDataGameObj,
	/// because its "type" field is parsed.
	/// </summary>
	public List<Vector2> GetSwitchSkillPos_White_List()
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
			{
				if (CandySpawner.spawn.CandyObjArray[i, j] == null)
				{
					continue;
				}
				if (CandySpawner.spawn.CandyObjArray[i, j].candy.skillType != 0)
				{
					continue;
				}
				if (TopSpawner.spawn.TopObjArray[i, j] != null)
				{
					continue;
				}
				string key = CandySpawner.spawn.CandyObjArray[i, j].candy.Key;
				int num = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
				if (num > 6)
				{
					continue;
				}
				if (TopSpawner.spawn.TopObjArray[i, j])
				{
					continue;
				}
				list.Add(new Vector2(i, j));
			}
		}
		return list;
	}

	/// <summary>
	/// Like GetSwitchSkillPos_White_List3 but also leaves out key "B"; neither of them checks top
	/// objects, but both drop pieces with issuoding set.
	/// </summary>
	public List<Vector2> GetSwitchSkillPos_White_List2()
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
			{
				if (CandySpawner.spawn.CandyObjArray[i, j] == null)
				{
					continue;
				}
				if (CandySpawner.spawn.CandyObjArray[i, j].candy.skillType != 0)
				{
					continue;
				}
				string key = CandySpawner.spawn.CandyObjArray[i, j].candy.Key;
				if (key == "B")
				{
					continue;
				}
				int num = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
				if (num > 6)
				{
					continue;
				}
				if (CandySpawner.spawn.CandyObjArray[i, j].issuoding)
				{
					continue;
				}
				list.Add(new Vector2(i, j));
			}
		}
		return list;
	}

	public List<Vector2> GetSwitchSkillPos_White_List3()
	{
		List<Vector2> list = new List<Vector2>();
		for (int i = 0; i < Singleton<LevelManager>.Instance.GribVisibleSize.height; i++)
		{
			for (int j = 0; j < Singleton<LevelManager>.Instance.GribVisibleSize.width; j++)
			{
				if (CandySpawner.spawn.CandyObjArray[i, j] == null)
				{
					continue;
				}
				if (CandySpawner.spawn.CandyObjArray[i, j].candy.skillType != 0)
				{
					continue;
				}
				string key = CandySpawner.spawn.CandyObjArray[i, j].candy.Key;
				int num = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
				if (num > 6)
				{
					continue;
				}
				if (CandySpawner.spawn.CandyObjArray[i, j].issuoding)
				{
					continue;
				}
				list.Add(new Vector2(i, j));
			}
		}
		return list;
	}

	/// <summary>
	/// Converts leftover moves into skill pieces. Score and moves are read once, so every
	/// conversion uses the same rule. Move i shows on the counter and turns a random distinct cell
	/// into a skill after i × 0.2 seconds. With 4 moves the conversions come at 0, 0.2, 0.4 and 0.6
	/// seconds, and KillSkill starts after 4 × 0.2 + 0.5 = 1.3 seconds.
	/// </summary>
	public IEnumerator OverGameCalc()
	{
		yield return new WaitForSeconds(0.5f);
		int iSwitch_iScore = Singleton<LevelManager>.Instance.GetScore();
		int iSwitch_Move = LevelManager.iNowMove;
		List<Vector2> lWhite_List = GetSwitchSkillPos_White_List();
		for (int i = 0; i < LevelManager.iNowMove; i++)
		{
			GamePanelUI.action.SetMovesView(LevelManager.iNowMove - (i + 1), 0.2f * (float)i);
			// Stops early when no eligible cell is left; the remaining moves are not converted.
			if (lWhite_List.Count == 0)
			{
				break;
			}
			int index = UnityEngine.Random.Range(0, lWhite_List.Count);
			Vector2 pos = lWhite_List[index];
			lWhite_List.Remove(pos);
			SkillType skill = GetRemainSkill(iSwitch_iScore, iSwitch_Move);
			StartCoroutine(WinChangeToSkill((int)pos.x, (int)pos.y, skill, i));
		}
		StartCoroutine(KillSkill((float)LevelManager.iNowMove * winDelayTime + 0.5f));
	}

	public IEnumerator WinChangeToSkill(int row, int col, SkillType skill, int index)
	{
		yield return new WaitForSeconds((float)index * winDelayTime);
		CandySpawner.spawn.CandyObjArray[row, col].ChangeToSkill(skill);
	}

	public void overlevelGame()
	{
	}

	/// <summary>
	/// WOLF levels pass at zero health or below. Others pass when no active goal has value left,
	/// which includes an empty NowTarget; goals still queued in AllTarget are not checked.
	/// </summary>
	public bool CheckPass()
	{
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			if (wolfHp <= 0f)
			{
				return true;
			}
			return false;
		}
		for (int i = 0; i < NowTarget.Count; i++)
		{
			if (NowTarget[i].value > 0)
			{
				return false;
			}
		}
		return true;
	}

	public void OutSprite()
	{
	}

	/// <summary>
	/// Creates the on-screen characters. COMMON uses three slots at y 2.78, spaced 1.8 on screens
	/// with width/height ≤ 0.7 and 2.2 otherwise. A single goal goes to the middle slot with a
	/// one-second delay. Otherwise up to three characters walk in from x 5.5, delayed i seconds,
	/// with slot indexes 1 to 3. TIGER and WOLF create one boss at the centre from the first goal.
	/// </summary>
	private void SpriteInRoom()
	{
		lSprite_cow = new List<Sprite_cow>();
		List<Vector3> list = new List<Vector3>();
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			DataManager.fSpriteYResolution = 2.78f;
			float num = 2.2f;
			num = (((float)Screen.width / (float)Screen.height <= 0.7f) ? 1.8f : 2.2f);
			list.Add(new Vector3(0f - num, DataManager.fSpriteYResolution, 0f));
			list.Add(new Vector3(0f, DataManager.fSpriteYResolution, 0f));
			list.Add(new Vector3(num, DataManager.fSpriteYResolution, 0f));
			for (int i = 0; i < AllTarget.Count; i++)
			{
				LevelManager.LevelObject levelObject = AllTarget[i];
				if (AllTarget.Count == 1)
				{
					Vector3 vector = new Vector3(5.5f, DataManager.fSpriteYResolution, 2f);
					Sprite_cow item = CreateSprite(vector, list[1], levelObject.key, 1f, levelObject.value, 2);
					lSprite_cow.Add(item);
					break;
				}
				if (i > 2)
				{
					break;
				}
				Vector3 vector2 = new Vector3(5.5f, DataManager.fSpriteYResolution, 2f);
				Sprite_cow item2 = CreateSprite(vector2, list[i], levelObject.key, i, levelObject.value, i + 1);
				lSprite_cow.Add(item2);
			}
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER || Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			DataManager.fSpriteYResolution = 2.78f;
			list.Add(new Vector3(0f, DataManager.fSpriteYResolution, 0f));
			for (int j = 0; j < AllTarget.Count; j++)
			{
				if (j > 0)
				{
					break;
				}
				LevelManager.LevelObject levelObject2 = AllTarget[j];
				Vector3 vector3 = new Vector3(5.5f, DataManager.fSpriteYResolution, 2f);
				Sprite_boss = CreateSprite(vector3, list[j], levelObject2.key, j, levelObject2.value, j + 1);
			}
		}
		bSpriteInRoom = true;
	}

	/// <summary>
	/// TIGER uses RoleBossSprite[0]; every other level type uses index 1.
	/// </summary>
	public GameObject GetBossGameObject()
	{
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			return RoleBossSprite[0];
		}
		return RoleBossSprite[1];
	}

	/// <summary>
	/// Instantiates a character, stores its goal key, count and slots, and starts its walk to
	/// PosTo. COMMON picks each prefab from the next ObjTargetPeople entry, so each call consumes
	/// one entry. MyPosTo converts PosTo into the space the flying icons use: with NowScale 1 and
	/// both resolution offsets 0, PosTo (0, 2.78) gives (2.52, 2.78). isMoveing starts false, which
	/// holds back CheckStartMove and the Clear methods.
	/// </summary>
	public Sprite_cow CreateSprite(Vector3 Pos, Vector3 PosTo, string iBoxType, float idelay, int iSpriteNumber, int _iIndex = 1)
	{
		GameObject gameObject = null;
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			gameObject = RoleSprite[(int)Singleton<LevelManager>.Instance.ObjTargetPeople[RoleIndex].value];
			RoleIndex++;
		}
		else
		{
			gameObject = GetBossGameObject();
		}
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
		float num = 0.76f;
		num = 0.86f;
		gameObject2.transform.localScale = new Vector3(num, num, num);
		Sprite_cow component = gameObject2.GetComponent<Sprite_cow>();
		component.isOverSprite = false;
		component.sBoxKey = iBoxType;
		component.objType = getTargetObjType(iBoxType);
		component.MyPos = Pos;
		component.MyPosToCreate = PosTo;
		component.iIndexLocal = _iIndex;
		float y = PosTo.y;
		float x = PosTo.x;
		y = (y - DataManager.fSpriteYResolution_Y) / DataManager.NowScale;
		x = (x - 0.5f) / DataManager.NowScale;
		x = 3.02f + x;
		component.MyPosTo = new Vector3(x - DataManager.fSpriteXResolution_X, y, PosTo.z);
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON || Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			component.iSpriteNumber = iSpriteNumber;
			component.iSpriteNumberSum = iSpriteNumber;
		}
		gameObject2.transform.SetParent(Level_Parent.transform, false);
		gameObject2.transform.localPosition = Pos;
		SpriteMove(gameObject2, PosTo, idelay);
		component.isMoveing = false;
		return component;
	}

	public ObjType getTargetObjType(string key)
	{
		switch ((dDataType)Singleton<DataManager>.Instance.htDataCache[key])
		{
		case dDataType.dDataGameObj:
			return ObjType.CANDY;
		case dDataType.dDataGameBarrier:
			return ObjType.BARRIER;
		case dDataType.dDataIce:
			return ObjType.ICE;
		case dDataType.dDataGameTop:
			return ObjType.TOP;
		default:
			return ObjType.NONE;
		}
	}

	/// <summary>
	/// TIGER switches its boss to the next goal, resetting both counts before the box and bubble
	/// update.
	/// </summary>
	public void SetBox_Bubble(string iBoxType, int iSpriteNumber)
	{
		Sprite_boss.iSpriteNumber = iSpriteNumber;
		Sprite_boss.iSpriteNumberSum = iSpriteNumber;
		StartCoroutine(Sprite_boss.UpdateBoxAndBubble(iBoxType, iSpriteNumber));
	}

	/// <summary>
	/// Walks a character to posTo with iTween at speed 6, slowed to 3 for WOLF and 2 for TIGER,
	/// after idelay seconds. On arrival iTween calls SpriteCallMove on the moved object. The Spine
	/// "walk" animation loops during the move.
	/// </summary>
	public void SpriteMove(GameObject game, Vector3 posTo, float idelay)
	{
		float num = 6f;
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			num = 3f;
		}
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
		{
			num = 2f;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("speed", num);
		hashtable.Add("islocal", true);
		hashtable.Add("delay", idelay);
		hashtable.Add("position", posTo);
		hashtable.Add("oncomplete", "SpriteCallMove");
		hashtable.Add("EaseType", "linear");
		SkeletonAnimation component = game.GetComponent<SkeletonAnimation>();
		component.Initialize(true);
		component.state.SetAnimation(0, "walk", true);
		iTween.MoveTo(game, hashtable);
		DG.Tweening.TweenSettingsExtensions.OnComplete(DG.Tweening.TweenSettingsExtensions.SetDelay(game.transform.DOScale(game.transform.localScale, 0.01f), idelay), delegate
		{
		});
	}

	/// <summary>
	/// Clears the once-only guard so this lose sequence can open its UI.
	/// </summary>
	public void PlayLoseAn(bool bcontinue = false)
	{
		bOpenBuySetupUI = false;
		StartCoroutine(IEPlayLoseAn(bcontinue));
	}

	/// <summary>
	/// With bcontinue, every character plays its continue animation at once. Otherwise it polls
	/// every 0.01 seconds until the characters are idle ("static" for COMMON and TIGER; "happy",
	/// "ready" or "static" for WOLF). Then it opens the lose UI through OpenBuySetupUI and plays
	/// the lose animation. An empty COMMON list counts as idle.
	/// </summary>
	private IEnumerator IEPlayLoseAn(bool bcontinue = false)
	{
		yield return new WaitForSeconds(0.01f);
		bool flag = true;
		while (flag)
		{
			yield return new WaitForSeconds(0.01f);
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
			{
				bool bstatic = true;
				for (int i = 0; i < lSprite_cow.Count; i++)
				{
					Sprite_cow sprite_cow = lSprite_cow[i];
					if (!bcontinue)
					{
						if (sprite_cow.GetComponent<SkeletonAnimation>().AnimationName != "static")
						{
							bstatic = false;
						}
					}
					else
					{
						sprite_cow.PlayLoseAn(bcontinue);
						flag = false;
					}
				}
				if (!bcontinue && bstatic)
				{
					flag = false;
					OpenBuySetupUI();
					for (int j = 0; j < lSprite_cow.Count; j++)
					{
						Sprite_cow sprite_cow2 = lSprite_cow[j];
						sprite_cow2.PlayLoseAn(bcontinue);
					}
				}
			}
			else
			{
				if (bcontinue)
				{
					Sprite_boss.PlayLoseAn(bcontinue);
					flag = false;
					continue;
				}
				if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER && Sprite_boss.GetComponent<SkeletonAnimation>().AnimationName == "static")
				{
					OpenBuySetupUI();
					Sprite_boss.PlayLoseAn(bcontinue);
					flag = false;
				}
				if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
				{
					SkeletonAnimation component = Sprite_boss.GetComponent<SkeletonAnimation>();
					if (component.AnimationName == "happy" || component.AnimationName == "ready" || component.AnimationName == "static")
					{
						OpenBuySetupUI();
						Sprite_boss.PlayLoseAn(bcontinue);
						flag = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts once per lose sequence. When LevelManager.bBuySetup is set it offers extra moves: under
	/// InitGame.isChina the offer is cleared, otherwise bBuySetupOne is incremented; the background
	/// music then stops. Otherwise LoseUI opens, and under InitGame.isChina a count below 2 in a
	/// key built from Util.getInterNetTime sets bLoseOpenSale.
	/// </summary>
	public void OpenBuySetupUI()
	{
		if (bOpenBuySetupUI)
		{
			return;
		}
		bOpenBuySetupUI = true;
		if (Singleton<LevelManager>.Instance.bBuySetup)
		{
			if (InitGame.isChina)
			{
				Singleton<LevelManager>.Instance.bBuySetup = false;
			}
			else
			{
				Singleton<LevelManager>.Instance.bBuySetupOne++;
			}
			CheckLoseType();
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoseBuyStepUI);
			MusicController.Music.BG_Stop();
		}
		else
		{
			if (InitGame.isChina)
			{
				string interNetTime = Util.getInterNetTime();
				if (Singleton<DataManager>.Instance.GetDBKey("ChinaLoseCount" + interNetTime) < 2)
				{
					Singleton<DataManager>.Instance.bLoseOpenSale = true;
				}
			}
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.LoseUI);
		}
	}

	/// <summary>
	/// Only when exactly one goal is unfinished outside WOLF levels does it hand the first active
	/// goal's remaining count and key to DataManager for the lose tip.
	/// </summary>
	private void CheckLoseType()
	{
		if (iAllTarget != 1 || Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
        {
            return;
        }
		Singleton<DataManager>.Instance.bLoseTip = true;
		for (int i = 0; i < NowTarget.Count; i++)
		{
			LevelManager.LevelObject levelObject = NowTarget[i];
			if (levelObject.value <= 0)
            {
                continue;
            }
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
			{
				Singleton<DataManager>.Instance.iLoseTipCount1 = levelObject.value;
				Singleton<DataManager>.Instance.iLoseTipCount2 = levelObject.key;
				break;
			}
			if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
			{
				Singleton<DataManager>.Instance.iLoseTipCount1 = levelObject.value;
				Singleton<DataManager>.Instance.iLoseTipCount2 = levelObject.key;
				break;
			}
        }
	}
}
