/*
 * Drives a target character through its Spine skeleton. After walking in, SpriteCallMove marks it
 * ready and, except on wolf levels, spawns a box and a bubble showing how many pieces remain. Each
 * arriving piece calls FinishSpriteNumber, which counts down and updates both. SpriteMove_Out
 * walks it back out and destroys it, while on tiger levels SpriteEat and UpdateBoxAndBubble
 * replace the plate in place. OpenTipWin opens the win banner at most once, and Update plays hurry
 * after ten idle seconds.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

/// <summary>
/// 目标角色。订单关（牛牛等）：走进场站到自己的位置，身边放着装目标的箱子（Box）和显示还差几个的
/// 气泡（Bubble）；消除的目标棋子飞到它身上时数字减一，数完了走出场，把位置让给下一个目标。
/// 老虎关（PassLevel.Sprite_boss）：目标棋子飞进老虎的盘子，装满后老虎把盘子吃掉，端上下一个目标。
/// 狼关（PassLevel.Sprite_boss）：没有盘子，血条在 WolfUI 上；每隔 wolfbout 步准备、放技能，被打时受伤。
/// isMoveing 为 true 表示已经走到位置（可以接收目标）
/// </summary>
public class Sprite_cow : MonoBehaviour
{
	public GameObject SpriteBox;		//箱子预设（Box）
	public GameObject SpriteBubble;		//气泡预设（Bubble）

	[HideInInspector]
	public GameObject SpriteTmpBox;		//生成的箱子（飞到时摇动）
	[HideInInspector]
	public GameObject SpriteTmpBubble;	//生成的气泡

	public bool isMoveing;			//已走到位置
	public bool isOverSprite;		//关卡最后一个目标（数完就过关）

	public string sBoxKey;			//目标的 key
	public ObjType objType;			//目标的种类

	public Vector3 MyPos;			//进场的起点（也是出场的终点）
	public Vector3 MyPosTo;			//飞来的棋子的目标点
	public Vector3 MyPosToCreate;	//站的位置

	public int iIndexLocal;			//站位 1 左 2 中 3 右
	public int iSpriteNumber;		//还差几个（飞到的才算）
	public int iSpriteNumberSum;	//一共要几个

	/// <summary>
	/// Guards OpenTipWin so the win banner opens only once for this character.
	/// </summary>
	private bool bTipWin = false;	//已打开过关提示

	private float fIdleTime = 0;		//多久没有收到目标棋子了
	private const float fIdleMax = 10f;	//这么久没收到就催一下

	private void PlayAnimation(string name, bool loop)
	{
		SkeletonAnimation skelet = GetComponent<SkeletonAnimation>();
		skelet.state.SetAnimation(0, name, loop);
		//不循环的动画播完回到待机
		if (!loop)
		{
			skelet.state.AddAnimation(0, "static", true, 0);
		}
	}

	/// <summary>
	/// 进场走到位置（iTween 的 oncomplete）：待机，摆出箱子和气泡
	/// </summary>
	public void SpriteCallMove()
	{
		isMoveing = true;
		PlayAnimation("static", true);
		if (Singleton<LevelManager>.Instance.levelTpye != LevelsType.WOLF)
		{
			CreateBoxAndBubble();
		}
	}

	private void CreateBoxAndBubble()
	{
		SpriteTmpBox = Instantiate(SpriteBox) as GameObject;
		SpriteTmpBox.name = "Box";
		SpriteTmpBox.transform.SetParent(transform, false);
		// The box sits to the right of the character and the bubble above it, both at local z -1.
		SpriteTmpBox.transform.localPosition = new Vector3(0.9f, 0.1f, -1f);
		Box box = SpriteTmpBox.GetComponent<Box>();
		box.SetBoxStyle(sBoxKey, objType);
		box.SetNumberSum(iSpriteNumberSum);

		SpriteTmpBubble = Instantiate(SpriteBubble) as GameObject;
		SpriteTmpBubble.name = "Bubble";
		SpriteTmpBubble.transform.SetParent(transform, false);
		SpriteTmpBubble.transform.localPosition = new Vector3(0f, 1.8f, -1f);
		Bubble bubble = SpriteTmpBubble.GetComponent<Bubble>();
		bubble.SetBubbleStyle(sBoxKey, objType);
		bubble.SetBubbleNumber(iSpriteNumber);
	}

	/// <summary>
	/// 直接设置还差几个（地板关按没铺地板的格子数）
	/// </summary>
	public void SetBubbleNumber(int iNumber)
	{
		iSpriteNumber = iNumber;
		if (SpriteTmpBubble)
		{
			SpriteTmpBubble.GetComponent<Bubble>().SetBubbleNumber(iSpriteNumber);
		}
	}

	/// <summary>
	/// 一个目标棋子飞到了：数字减一，箱子换样子；订单关最后一个目标数完时打开过关提示
	/// （老虎关等吃完盘子 SpriteEat 再打开）。狼被打中，血打完时打开过关提示
	/// </summary>
	public void FinishSpriteNumber()
	{
		// On wolf levels every hit plays the hit animation and tries to open the win banner; the
		// count is left untouched.
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			PlayAnimation("hit", false);
			OpenTipWin();
			return;
		}
		iSpriteNumber--;
		// Clamped at 0 so pieces arriving after the count is done do not push it negative.
		if (iSpriteNumber < 0)
		{
			iSpriteNumber = 0;
		}
		if (SpriteTmpBubble)
		{
			SpriteTmpBubble.GetComponent<Bubble>().SetBubbleNumber(iSpriteNumber);
		}
		if (SpriteTmpBox)
		{
			SpriteTmpBox.GetComponent<Box>().CheckBoxStyle(iSpriteNumber, iSpriteNumberSum);
		}
		// The happy reaction plays only while pieces are still missing; the last piece gets no
		// extra animation here.
		if (iSpriteNumber > 0)
		{
			PlayAnimation("happy", false);
		}
		// Only common levels open the banner here, and only for the final target; tiger levels
		// wait for SpriteEat.
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON && isOverSprite && iSpriteNumber == 0)
		{
			OpenTipWin();
		}
	}

	private void OpenTipWin()
	{
		if (bTipWin || !PassLevel.isWinFlag)
		{
			return;
		}
		bTipWin = true;
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.TipWinUI);
	}

	/// <summary>
	/// 收到目标棋子，催促的计时重新开始
	/// </summary>
	public void ResetTheTimer()
	{
		fIdleTime = 0;
	}

	void Update()
	{
		// The idle timer runs only while the character stands in place and the level is neither
		// won nor lost.
		if (!isMoveing || PassLevel.isWinFlag || PassLevel.isLoseFlag)
		{
			return;
		}
		fIdleTime += Time.deltaTime;
		if (fIdleTime > fIdleMax)
		{
			fIdleTime = 0;
			// Hurry interrupts only the idle clip, so a running happy or hit animation is not cut.
			// The timer still resets to 0 either way.
			if (GetComponent<SkeletonAnimation>().AnimationName == "static")
			{
				PlayAnimation("hurry", false);
			}
		}
	}

	/// <summary>
	/// 目标数完：走出场，出场后销毁，空出的位置给下一个目标
	/// </summary>
	public void SpriteMove_Out()
	{
		isMoveing = false;
		if (SpriteTmpBox)
		{
			SpriteTmpBox.GetComponent<Box>().BoxPackageAnimation();
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add("speed", 6f);
		hashtable.Add("islocal", true);
		hashtable.Add("delay", 0.5f);
		hashtable.Add("position", MyPos);
		hashtable.Add("oncomplete", "SpriteCallMoveOut");
		hashtable.Add("EaseType", "linear");
		GetComponent<SkeletonAnimation>().state.SetAnimation(0, "walk", true);
		iTween.MoveTo(gameObject, hashtable);
	}

	/// <summary>
	/// 出场走完（iTween 的 oncomplete）
	/// </summary>
	public void SpriteCallMoveOut()
	{
		// The final target skips TargetRemaining before being destroyed.
		if (!isOverSprite)
		{
			PassLevel.action.TargetRemaining();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// 老虎吃掉装满的盘子（老虎关）：吃完后过关，或者端上下一个目标的盘子
	/// </summary>
	public IEnumerator SpriteEat()
	{
		SoundController.Sound.playNow("role_boss_tiger_eat");
		PlayAnimation("eat", false);
		// Box and bubble are destroyed after the one-second eat. The win banner then opens if the
		// level is won; otherwise PassLevel is asked for the next target.
		yield return new WaitForSeconds(1f);
		if (SpriteTmpBox)
		{
			Destroy(SpriteTmpBox);
		}
		if (SpriteTmpBubble)
		{
			Destroy(SpriteTmpBubble);
		}
		if (PassLevel.isWinFlag)
		{
			OpenTipWin();
		}
		else
		{
			PassLevel.action.TargetRemaining();
		}
	}

	/// <summary>
	/// 老虎关的下一个目标（PassLevel.SetBox_Bubble）：新的盘子和气泡
	/// </summary>
	public IEnumerator UpdateBoxAndBubble(string iBoxType, int iNumber)
	{
		sBoxKey = iBoxType;
		objType = PassLevel.action.getTargetObjType(iBoxType);
		iSpriteNumber = iNumber;
		iSpriteNumberSum = iNumber;
		yield return new WaitForSeconds(0.3f);
		CreateBoxAndBubble();
		// isMoveing turns true only after the 0.3 s wait, once the new box and bubble exist.
		isMoveing = true;
	}

	/// <summary>
	/// 失败的表现（老虎和狼高兴）；bcontinue 为买了步数继续，回到待机
	/// </summary>
	public void PlayLoseAn(bool bcontinue)
	{
		// Continuing after buying steps takes priority over the level type and returns to idle.
		// Otherwise common levels loop lose and the others loop happy.
		if (bcontinue)
		{
			PlayAnimation("static", true);
		}
		else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
		{
			PlayAnimation("lose", true);
		}
		else
		{
			PlayAnimation("happy", true);
		}
	}

	#region 狼
	public void PlayAnimationForHappy_Wolf()
	{
		PlayAnimation("happy", false);
	}

	/// <summary>
	/// 下一步就要放技能了
	/// </summary>
	public void PlayAnimationForReady_Wolf()
	{
		SoundController.Sound.playNow("role_boss_wolf_ready");
		// Ready loops with no idle queued after it, so it holds until another animation replaces
		// it.
		GetComponent<SkeletonAnimation>().state.SetAnimation(0, "ready", true);
	}

	public void PlayAnimationForSkill_Wolf()
	{
		SoundController.Sound.playNow("role_boss_wolf_skill");
		PlayAnimation("skill", false);
	}

	/// <summary>
	/// 放技能：扔出去的东西都落到棋盘上（PassLevel.isWolfSkill 清掉）之后回到待机
	/// </summary>
	public IEnumerator LangSkill()
	{
		yield return new WaitForSeconds(0.5f);
		// After an initial 0.5 s, polls every 0.1 s until PassLevel clears isWolfSkill, then
		// returns to idle with no further delay.
		while (PassLevel.action.isWolfSkill)
		{
			yield return new WaitForSeconds(0.1f);
		}
		finishSpriteNumberLang(0f);
	}

	/// <summary>
	/// 狼放完技能，fTime 秒后回到待机
	/// </summary>
	public void finishSpriteNumberLang(float fTime)
	{
		StartCoroutine(IEfinishLang(fTime));
	}

	private IEnumerator IEfinishLang(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		PlayAnimation("static", true);
	}
	#endregion
}
