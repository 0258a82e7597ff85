/*
 * Runs the tutorial as a list of named steps indexed by iStep. ActionNext ends the current step
 * and advances, then either starts the next step or hides the mask when the list is used up.
 * Update decides when each step is finished by watching clicks, the move counter and the panda
 * flag. Once the first two steps are done, Update appends the two panda steps after the skill is
 * ready and the board accepts touches, and resumes at the same index without advancing. GuideObj
 * tells CandySpawner which cells to draw above the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 新手引导（LevelManager.isOpenGuide 的关卡，ReadyGoUI 关闭时开始）。黑色遮罩盖住棋盘，依次：
/// 1 看目标（气泡和步数提到遮罩上面，点一下继续）；
/// 2 走一步（一组可以消除的交换的两个格子提到遮罩上面，GuideObj 里标为 1，手指在两格之间来回，走了一步后继续）；
/// 3 这一关里熊猫技能第一次充满时（棋盘静止后）：点熊猫（ClickPanda，GamePanelUI 点中熊猫后 ActionNext），
/// 再任意交换一次（这时不能关掉熊猫技能）。
/// </summary>
public class Guide : MonoBehaviour
{
	public static Guide action;

	public GameObject GuideBg;		//黑色遮罩
	public GameObject Finger;		//手指
	public Text GuideText;			//说明文字

	[HideInInspector]
	public string[,] GuideObj;		//引导展示的格子：大于0的格子提到遮罩上面

	public bool ClickPanda = false;	//这一步要点熊猫

	private List<string> lStep = new List<string>();
	private int iStep = -1;
	private int iMoveCount = 0;		//这一步开始时走过的步数
	private int iStepFrame = 0;		//这一步开始的帧（开始引导的那次点击不算）
	private bool bGuideLevel = false;	//这一关有引导
	private bool bPandaGuide = false;	//熊猫的引导已经加过了

	void Awake()
	{
		action = this;
	}

	void Start()
	{
		GuideBg.SetActive(false);
		Finger.SetActive(false);
		GuideText.gameObject.SetActive(false);
	}

	public void StartGuide()
	{
		bGuideLevel = true;
		bPandaGuide = false;
		lStep.Clear();
		lStep.Add("GuideTarget");
		lStep.Add("GuideMove");
		// Starts at -1 so the first ActionNext skips EndStep and opens step 0.
		iStep = -1;
		GuideBg.SetActive(true);
		GuideText.gameObject.SetActive(true);
		ActionNext();
	}

	/// <summary>
	/// 熊猫技能充满：接着引导点熊猫、用熊猫交换
	/// </summary>
	private void StartPandaGuide()
	{
		bPandaGuide = true;
		lStep.Add("GuidePanda");
		lStep.Add("GuidePandaMove");
		GuideBg.SetActive(true);
		GuideText.gameObject.SetActive(true);
		// No ActionNext here: iStep already equals the old list length, which is now the index of
		// GuidePanda. For example, after the two first steps iStep is 2, and lStep[2] is
		// GuidePanda.
		StartStep();
	}

	/// <summary>
	/// 结束这一步，进入下一步；没有下一步时引导结束
	/// </summary>
	public void ActionNext()
	{
		if (iStep >= 0 && iStep < lStep.Count)
		{
			EndStep(lStep[iStep]);
		}
		iStep++;
		if (iStep >= lStep.Count)
		{
			EndGuide();
			return;
		}
		StartStep();
	}

	private void StartStep()
	{
		string step = lStep[iStep];
		Singleton<DataManager>.Instance.SetLanguageFont(GuideText, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[0], 0f, step, "Public");
		// Snapshots of the move counter and the frame; Update compares against them to tell when
		// the step is done.
		iMoveCount = PassLevel.iMoveCount;
		iStepFrame = Time.frameCount;
		if (step == "GuideTarget")
		{
			GamePanelUI.action.GuideEnhanceSprite();
			for (int i = 0; i < PassLevel.action.lSprite_cow.Count; i++)
			{
				GameObject bubble = PassLevel.action.lSprite_cow[i].SpriteTmpBubble;
				if (bubble)
				{
					bubble.GetComponent<Bubble>().GuideEnhanceSprite();
				}
			}
		}
		else if (step == "GuideMove")
		{
			ShowMove();
		}
		else if (step == "GuidePanda")
		{
			ClickPanda = true;
			GamePanelUI.action.GuideEnhanceSpritePanda();
		}
	}

	private void EndStep(string step)
	{
		if (step == "GuideTarget")
		{
			GamePanelUI.action.GuideRestoreSprite();
			for (int i = 0; i < PassLevel.action.lSprite_cow.Count; i++)
			{
				GameObject bubble = PassLevel.action.lSprite_cow[i].SpriteTmpBubble;
				if (bubble)
				{
					bubble.GetComponent<Bubble>().GuideRestoreSprite();
				}
			}
		}
		else if (step == "GuideMove")
		{
			CandySpawner.spawn.GuideRestoreSprite();
			GuideObj = null;
			Finger.transform.DOKill();
			Finger.SetActive(false);
		}
		else if (step == "GuidePanda")
		{
			ClickPanda = false;
			GamePanelUI.action.GuideRestoreSpritePanda();
		}
	}

	/// <summary>
	/// 找一组可以消除的交换，把这两个格子提到遮罩上面，手指在两格之间来回
	/// </summary>
	private void ShowMove()
	{
		int height = Singleton<LevelManager>.Instance.GribVisibleSize.height;
		int width = Singleton<LevelManager>.Instance.GribVisibleSize.width;
		GuideObj = new string[height, width];
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				GuideObj[i, j] = "0";
			}
		}
		// If no swap is found, the grid stays all "0" and no finger shows, but the step still
		// waits for a move.
		Dictionary<Vector2, OrientationType> dic = RemoveControlle.Controlle.CheckStalemate(false, false, false);
		if (dic == null)
		{
			return;
		}
		foreach (KeyValuePair<Vector2, OrientationType> kv in dic)
		{
			// Only UP and RIGHT entries are used, so the partner cell is one row up (row + 1,
			// since row 0 is the bottom) or one column to the right.
			if (kv.Value != OrientationType.UP && kv.Value != OrientationType.RIGHT)
			{
				continue;
			}
			Vector2 v1 = kv.Key;
			Vector2 v2 = v1 + (kv.Value == OrientationType.UP ? new Vector2(1, 0) : new Vector2(0, 1));
			GuideObj[(int)v1.x, (int)v1.y] = "1";
			GuideObj[(int)v2.x, (int)v2.y] = "1";
			CandySpawner.spawn.GuideEnhanceSprite();

			Transform parent = CandySpawner.spawn.CandyParent.transform;
			Vector3 p1 = parent.TransformPoint(Ulti.GetPositionByRowCol((int)v1.x, (int)v1.y));
			Vector3 p2 = parent.TransformPoint(Ulti.GetPositionByRowCol((int)v2.x, (int)v2.y));
			Finger.SetActive(true);
			Finger.transform.position = p1;
			// Loops from p1 to p2 with no end; EndStep kills the tween.
			Finger.transform.DOMove(p2, 0.8f).SetLoops(-1);
			break;
		}
	}

	void Update()
	{
		// This fires only after the first steps are finished and before the panda steps are added,
		// so the panda guide is added at most once per guided level.
		if (bGuideLevel && !bPandaGuide && iStep >= lStep.Count && pandaSkill.action.skillReady && GameLogic.action.CanTouch() && GamePanelUI.action.CheckUseSkill())
		{
			StartPandaGuide();
		}
		if (iStep < 0 || iStep >= lStep.Count)
		{
			return;
		}
		string step = lStep[iStep];
		// The frame check ignores the click that started the step.
		if (step == "GuideTarget" && Input.GetMouseButtonDown(0) && Time.frameCount > iStepFrame)
		{
			ActionNext();
		}
		else if (step == "GuideMove" && PassLevel.iMoveCount > iMoveCount)
		{
			ActionNext();
		}
		else if (step == "GuidePandaMove" && !DataManager.NowPanda)
		{
			ActionNext();
		}
	}

	private void EndGuide()
	{
		GuideBg.SetActive(false);
		GuideText.gameObject.SetActive(false);
	}

	/// <summary>
	/// 引导要玩家用熊猫技能交换时为 true，这时不能把熊猫技能关掉
	/// </summary>
	public bool GET_PANDASKILL()
	{
		return iStep >= 0 && iStep < lStep.Count && lStep[iStep] == "GuidePandaMove";
	}
}
