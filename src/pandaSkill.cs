/*
 * Charge and use detection run in Update each frame. Charge is the score gained since iStartScore
 * against LevelManager.iPandaScore, drawn as the progress sprite's y scale. On entering panda mode
 * (DataManager.NowPanda) the board array is copied. On leaving, the copy is compared cell by cell
 * with the live board to decide whether the skill was used.
 */
using UnityEngine;

/// <summary>
/// 熊猫技能：每得到 LevelManager.iPandaScore 分充满一次（skillReady）。充满后点熊猫图标
/// （pandaSkilliCon，GamePanelUI.Update 里点中）进入熊猫模式，任意交换两个相邻棋子一次（GameLogic），
/// 交换过后技能用掉，重新充能；没交换就关掉不算用掉
/// </summary>
public class pandaSkill : MonoBehaviour
{
	public static pandaSkill action;

	public GameObject pandaSkilliCon;	//熊猫图标（带碰撞体，名字必须是 pandaSkilliCon）
	public GameObject pandaReady;		//充满时的光效
	public SpriteRenderer pandaProgress;	//充能进度（按比例缩放）

	public bool skillReady = false;		//充满，可以点

	private int iStartScore = 0;		//这一次充能开始时的分数
	private bool bPanda = false;		//熊猫模式中
	private CandyObj[,] PandaCandyArray;	//进熊猫模式时的棋盘，用来判断交换过没有

	void Awake()
	{
		action = this;
	}

	void Start()
	{
		pandaReady.SetActive(false);
	}

	void Update()
	{
		if (!skillReady)
		{
			int iScore = Singleton<LevelManager>.Instance.GetScore() - iStartScore;
			int iPandaScore = Singleton<LevelManager>.Instance.iPandaScore;
			// A zero or negative iPandaScore counts as full; 300 gained of 500 draws 0.6.
			float fProgress = iPandaScore > 0 ? Mathf.Min(1f, (float)iScore / iPandaScore) : 1f;
			pandaProgress.transform.localScale = new Vector3(1, fProgress, 1);
			if (iScore >= iPandaScore)
			{
				skillReady = true;
				pandaReady.SetActive(true);
				SoundController.Sound.playNow("role_animal_panda_ready");
			}
		}

		if (DataManager.NowPanda && !bPanda)
		{
			bPanda = true;
			// Clone copies the cell references only, which is exactly what isSwap compares.
			PandaCandyArray = (CandyObj[,])CandySpawner.spawn.CandyObjArray.Clone();
		}
		else if (!DataManager.NowPanda && bPanda)
		{
			bPanda = false;
			// Any cell whose object differs from the copy counts as a swap.
			if (isSwap())
			{
				//用掉了，重新充能
				skillReady = false;
				pandaReady.SetActive(false);
				// Charging restarts from the current score, so points earned before the swap don't
				// count toward the next charge.
				iStartScore = Singleton<LevelManager>.Instance.GetScore();
			}
			PandaCandyArray = null;
		}
	}

	private bool isSwap()
	{
		for (int i = 0; i < PandaCandyArray.GetLength(0); i++)
		{
			for (int j = 0; j < PandaCandyArray.GetLength(1); j++)
			{
				if (PandaCandyArray[i, j] != CandySpawner.spawn.CandyObjArray[i, j])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 新手引导结束，图标回到原来的层级
	/// </summary>
	public void Restore()
	{
		pandaSkilliCon.GetComponent<SpriteRenderer>().sortingOrder = 5;
	}

	/// <summary>
	/// 新手引导时图标放到遮罩上面
	/// </summary>
	public void Thehighest()
	{
		pandaSkilliCon.GetComponent<SpriteRenderer>().sortingOrder = 1001;
	}
}
