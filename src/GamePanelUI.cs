/*
 * Runs the in-level HUD. Start publishes the instance through the static action field, resets the
 * star flags, draws an empty score bar, hides the bottom panel and greys out locked skill buttons.
 * It then launches timed coroutines that apply boosters chosen before the level: extra moves, or
 * turning a random board piece into a special piece. The move counter and a second counter are
 * drawn as digit sprites. When moves reach zero, a coroutine waits for the board to settle and
 * then plays the lose animation. Skill buttons check shared DataManager and PassLevel flags, wait
 * for the button animation, then either create the skill or open the buy screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// 对局主界面UI
/// </summary>
public class GamePanelUI : BaseUI {
	/// <summary>
	/// Assigned in Start. Update and other scripts reach this panel through it, so it is only valid
	/// once Start has run.
	/// </summary>
	public static GamePanelUI action;
	
	public GameObject Pause_Btn;		//暂停按钮

	/// <summary>
	/// unSkill maps its index to these sprites and buttons out of order: 1 gives SkillSp[0] on
	/// Skill1_Btn, 2 gives [1] on Skill4_Btn, 3 gives [2] on Skill3_Btn, 4 gives [3] on Skill2_Btn,
	/// and 5 gives [4] on Skill5_Btn.
	/// </summary>
	public Sprite[] SkillSp;			//九宫格技能图片
	public GameObject Skill1_Btn;
	public GameObject Skill2_Btn;		//道具2
	public GameObject Skill3_Btn;		//道具3
	public GameObject Skill4_Btn;		//道具4
	public GameObject Skill5_Btn;
	public GameObject img_buttom;		//底部面板
	public GameObject fx_prop;
	/// <summary>
	/// Holds the one effect spawned by LiftCanvas until RemoveCanvas destroys it. A second
	/// LiftCanvas before a RemoveCanvas overwrites the reference.
	/// </summary>
	private GameObject fx_propTmp;
	public GameObject ImgMovesBg;		//步数背景
	/// <summary>
	/// OpenSkill and CloseSkill show and hide this panel. RefreshButtom keeps its position equal to
	/// img_buttom.
	/// </summary>
	public GameObject _img_buttom;		//用于进商店后界面提升层级的物体
	public Button PauseBtu;
	/// <summary>
	/// Used for one or two digits: a single-digit value shows only iMove_Num3, while a two-digit
	/// value shows tens in iMove_Num1 and ones in iMove_Num2.
	/// </summary>
	public Image iMove_Num1;				//数字
	public Image iMove_Num2;				//数字
	public Image iMove_Num3;				//数字

	public Image iSprite_Num1;				//数字
	public Image iSprite_Num2;				//数字
	public Image iSprite_Num3;				//数字

	public GameObject Moves_Img;		//步数背景动画
	/// <summary>
	/// Each flag stays true until its star has played its first-time sound and burst, so the effect
	/// plays once per star per level.
	/// </summary>
	public bool _parUI_star_01 = true;
	public bool _parUI_star_02 = true;
	public bool _parUI_star_03 = true;
	public GameObject parUI_star;

	public GameObject Gskill_spoon;
	public GameObject Gskill_dropper;
	public GameObject Gskill_brush;
	public GameObject Gskill_xipai;
	public GameObject Gskill_cream;

	public Sprite SpriteSuo;
	/// <summary>
	/// Indexed by digit value, 0 to 9, in _SetMovesView.
	/// </summary>
	public Sprite[] LMove_Num;			//数字着色
	public Sprite[] LSprite_Num;			//数字着色

	public GameObject AddMove3;
	public GameObject AddMove5;

	public GameObject fx_addmove;
	public GameObject fx_star_fly;

	public GameObject Candy5;
	public GameObject Candy4;

	public Image star1;
	public Image star2;
	public Image star3;
	/// <summary>
	/// A running delay shared by the booster coroutines. It starts at 2, and each selected booster
	/// adds 2 before waiting, which staggers them.
	/// </summary>
	public int delayTime;
	public Image Scoreprogress;
	public Text Game_Interface_Moves_;

	public override EnumUIType GetUIType()
	{
		return EnumUIType.GamePanelUI;
	}

	void Start () {
		InitLanguageFont();

		// These are reset because the inspector may have left them false. UpdateStar uses them to
		// decide whether a star's effect has already played.
		_parUI_star_01 = true;
		_parUI_star_02 = true;
		_parUI_star_03 = true;

		// Set before the calls below, because anything they trigger may call back through the
		// static reference.
		action = this;
		delayTime = 2;
		// Star 0 with progress 0 gives fillAmount (0 + 0) / 100 - 0.1 = -0.1. Image.fillAmount
		// clamps that to 0, so the bar starts empty.
		UpdateScoreprogressUI(0, 0);
		// Hides the bottom panel without animation and without adding a Canvas.
		CloseSkill(false,false);
		InitSuoSkill();

		// Must run before the booster coroutines start. It sets bplayGameSkill, which blocks Pause
		// and the skill buttons until the boosters have had time to play.
		SetbplayGameSkill();

		// The coroutines below each run up to their first wait during Start, in this order. Each
		// one reads delayTime after adding its own 2 seconds. With all three boosters selected,
		// the +5 moves fires at 4 s, the C_SKILL piece at 6 s and the line piece at 8 s. The +3
		// moves always waits a fixed 3 s.
		StartCoroutine(IEChangeType());

		StartCoroutine(BadRewardadd3());

		StartCoroutine(BadRewardadd5());

		StartCoroutine(showKkill5());
		StartCoroutine(showKkill4());

		// Only on Android with b_isGoolge set: it calls the Java method hasVideo on the current
		// activity through the Unity player class.
		if (Application.platform == RuntimePlatform.Android && Singleton<DataManager>.Instance.b_isGoolge)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("hasVideo", new object[0]);
		}

		// Reports that the level has started, to DataManager's event calls, using the selected
		// level number.
		Singleton<DataManager>.Instance.GAEventLevelStatus(1, "" + DataManager.iSelectNowLv);
		Singleton<DataManager>.Instance.GAEvent("Level:InGame:Level_"+DataManager.iSelectNowLv);
	}

	/// <summary>
	/// Sorting order 99 is the normal layer for the moves display, and GuideEnhanceSprite lifts it
	/// to 1001. The truthiness check also skips the call once Moves_Img has been destroyed by
	/// DescMoves_Img.
	/// </summary>
	public void GuideRestoreSprite()
	{
		if (Moves_Img)
		{
			Moves_Img.GetComponent<Canvas>().sortingOrder = 99;
		}
	}
	public void GuideEnhanceSprite()
	{
		if (Moves_Img)
		{
			Moves_Img.GetComponent<Canvas>().sortingOrder = 1001;
		}
	}
	public void GuideRestoreSpritePanda()
	{
		pandaSkill.action.Restore();
	}
	public void GuideEnhanceSpritePanda()
	{
		pandaSkill.action.Thehighest();
	}

	#region 多语言

	/// <summary>
	/// 多语言字体处理
	/// </summary>
	public void InitLanguageFont()
	{
		Singleton<DataManager>.Instance.SetLanguageFont(Game_Interface_Moves_, Singleton<DataManager>.Instance.LanguageColor[0], Singleton<DataManager>.Instance.LanguageColor[7], 0,"Game_Interface_Moves","Public");
	}
	#endregion

	#region 道具3
	/// <summary>
	/// The block lasts 3 seconds plus 3 per selected booster. For example, with skills 1 and 3
	/// selected, itime = 3 + 3 + 3 = 9 seconds of bplayGameSkill = true.
	/// </summary>
	public void SetbplayGameSkill()
	{
		Singleton<DataManager>.Instance.bplayGameSkill = true;
		Debug.Log("     DataManager.Instance.bplayGameSkill =" + Singleton<DataManager>.Instance.bplayGameSkill);

		int itime = 3;
		if (Singleton<DataManager>.Instance.bSelectPlaySkill3)
		{
			itime += 3;
		}
		if (Singleton<DataManager>.Instance.bSelectPlaySkill2)
		{
			itime += 3;
		}
		if (Singleton<DataManager>.Instance.bSelectPlaySkill1)
		{
			itime += 3;
		}
		StartCoroutine(IESetbplayGameSkill(itime));
	}
	/// <summary>
	/// The parameter hides the field of the same name, so this waits for the value passed in, not
	/// the shared stagger delay.
	/// </summary>
	public IEnumerator IESetbplayGameSkill(int delayTime)
	{
		yield return new WaitForSeconds(delayTime);

		Debug.Log("     DataManager.Instance.bplayGameSkill =" + Singleton<DataManager>.Instance.bplayGameSkill);
		Singleton<DataManager>.Instance.bplayGameSkill = false;
	}
	#endregion


	#region 广告道具1
	public IEnumerator showKkill4()
	{
		// The increment happens before the wait so this coroutine reads the running total left by
		// the coroutines started before it in Start.
		if (Singleton<DataManager>.Instance.bSelectPlaySkill2)
		{
			delayTime += 2;
		}
		yield return new WaitForSeconds(delayTime);

		if (Singleton<DataManager>.Instance.bSelectPlaySkill2)
		{
			// The flag is cleared at once so the booster is applied only once per selection.
			Singleton<DataManager>.Instance.bSelectPlaySkill2 = false;

			SoundController.Sound.playNow("ui_add_shill");
			GameObject _fx_Candy4 = Instantiate(Candy4);
			_fx_Candy4.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
			// The effect starts at world origin, at scale 3, then flies and shrinks to the chosen
			// cell.
			_fx_Candy4.transform.position = new Vector3(0, 0, 0);

			// With no eligible cell the effect is dropped and no piece is changed.
			List<Vector2> Bai = GetBaiMingdan();
			if (Bai.Count == 0)
			{
				Destroy(_fx_Candy4);
				yield break;
			}
			// A random eligible cell is picked. Its world position is read now as the flight
			// target.
			Vector2 rowcol = Bai[Random.Range(0, Bai.Count)];
			CandyObj _CandyObj = CandySpawner.spawn.CandyObjArray[(int)rowcol.x, (int)rowcol.y];
			Vector2 endpos = _CandyObj.transform.position;

			_fx_Candy4.transform.localScale = new Vector3(3,3, 1);

			SkillType skill = SkillType.H_SKILL;
			// ri is 0 to 999, so values below 500 give a horizontal piece and the rest a vertical
			// one, an even split.
			int ri = UnityEngine.Random.Range(0, 1000);

			if (ri < 500)
			{
				skill = SkillType.H_SKILL;
				// Sprites are picked by the target piece's CandyType - 1. GetBaiMingdan only
				// admits types of 5 or less, so the index stays at 4 or below.
				_fx_Candy4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.Skill_H[_CandyObj.GetComponent<CandyObj>().candy.CandyType - 1];
			}
			else
			{
				skill = SkillType.V_SKILL;
				_fx_Candy4.GetComponent<SpriteRenderer>().sprite = GameController.Instance.Skill_V[_CandyObj.GetComponent<CandyObj>().candy.CandyType - 1];
			}

			// Both tweens last 0.8 s. Only the scale tween's completion applies the skill, through
			// finish.
			_fx_Candy4.transform.DOMove(endpos, 0.8f).SetEase(Ease.InCubic);
			_fx_Candy4.transform.DOScale(new Vector3(1, 1, 1), 0.8f).SetEase(Ease.InCubic).OnComplete(
				() => {
					finish(rowcol, _fx_Candy4, skill);
				}
			);

		}
	}
	void finish(Vector2 rowcol, GameObject _fx_Candy4, SkillType skill)
	{
		Destroy(_fx_Candy4);
		changeto(rowcol, 4, skill);
	}

	/// <summary>
	/// The cell is read again here because the board may have changed during the flight. If it is
	/// empty now, nothing is changed and no booster count is deducted. Type 4 deducts play2, type 5
	/// deducts play3, and any other type deducts nothing.
	/// </summary>
	public void changeto(Vector2 rowcol, int type, SkillType skill)
	{
		CandyObj _CandyObj = CandySpawner.spawn.CandyObjArray[(int)rowcol.x, (int)rowcol.y];
		if (_CandyObj == null)
		{
			return;
		}
		if (type == 4)
		{
			Singleton<UserManager>.Instance.DelSkillConut(Put_SkillType.play2);
		}
		else if (type == 5)
		{
			Singleton<UserManager>.Instance.DelSkillConut(Put_SkillType.play3);
		}
		_CandyObj.ChangeToSkill(skill, false, false, false);
	}

	#endregion

	#region 广告道具3
	/// <summary>
	/// Works the same way as showKkill4, but always produces a C_SKILL piece and shrinks the effect
	/// to 0.25 instead of 1.
	/// </summary>
	public IEnumerator showKkill5()
	{
		if (Singleton<DataManager>.Instance.bSelectPlaySkill3)
		{
			delayTime += 2;
		}
		yield return new WaitForSeconds(delayTime);

		if (Singleton<DataManager>.Instance.bSelectPlaySkill3)
		{
			Singleton<DataManager>.Instance.bSelectPlaySkill3 = false;

			SoundController.Sound.playNow("ui_add_shill_c");
			GameObject _fx_Candy5 = Instantiate(Candy5);
			_fx_Candy5.transform.SetParent(CandySpawner.spawn.CandyParent.transform, false);
			_fx_Candy5.transform.position = new Vector3(0, 0, 0);

			List<Vector2> Bai = GetBaiMingdan();
			if (Bai.Count == 0)
			{
				Destroy(_fx_Candy5);
				yield break;
			}
			Vector2 rowcol = Bai[Random.Range(0, Bai.Count)];
			CandyObj _CandyObj = CandySpawner.spawn.CandyObjArray[(int)rowcol.x, (int)rowcol.y];
			Vector2 endpos = _CandyObj.transform.position;
			SkillType skill = SkillType.C_SKILL;

			// The prefab must contain a child named Candy2C with an Animator, or Find returns null
			// and this line throws.
			Animator anim = _fx_Candy5.transform.Find("Candy2C").GetComponent<Animator>();
			anim.SetTrigger("Play_Long");

			_fx_Candy5.transform.DOMove(endpos, 0.8f).SetEase(Ease.InCubic);
			_fx_Candy5.transform.DOScale(new Vector3(0.25f, 0.25f, 1), 0.8f).SetEase(Ease.InCubic).OnComplete(
				() => {
					finish2(rowcol, _fx_Candy5, skill);
				}
			);
		}
	}

	void finish2(Vector2 rowcol, GameObject _fx_Candy5, SkillType skill)
	{
		Destroy(_fx_Candy5);
		changeto(rowcol, 5, skill);
	}

	/// <summary>
	/// Scans the visible grid by row h and column w. A cell qualifies only when it has no top-layer
	/// object, has both a piece and a grid cell, its key is neither FM nor QP, and its CandyType is
	/// 5 or less. Entries are stored as (row, column), matching the [x, y] indexing that the
	/// callers use. The list is empty when nothing qualifies.
	/// </summary>
	public List<Vector2> GetBaiMingdan()
	{
		List<Vector2> Bai = new List<Vector2>();

		for (int h = 0; h < Singleton<LevelManager>.Instance.GribVisibleSize.height; h++)
		{
			for (int w = 0; w < Singleton<LevelManager>.Instance.GribVisibleSize.width; w++)
			{
				if (TopSpawner.spawn.TopObjArray[h, w] == null)
				{
					if (CandySpawner.spawn.CandyObjArray[h, w] == null)
						continue;
					if (GribSpawner.spawn.CellObjArray[h, w] == null)
						continue;
					string tKey = CandySpawner.spawn.CandyObjArray[h, w].candy.Key;
					if (tKey == "FM" || tKey == "QP")
					{
						continue;
					}
					if (CandySpawner.spawn.CandyObjArray[h, w].candy.CandyType > 5)
						continue;

					Vector2 rowcol = new Vector2(h, w);
					Bai.Add(rowcol);
				}
			}
		}
		return Bai;
	}

	#endregion

	#region 免费步数道具5
	//免费步数图片协程
	public IEnumerator BadRewardadd5()
	{
		// Adds to the shared stagger before waiting, like the other booster coroutines.
		if (Singleton<DataManager>.Instance.bSelectPlaySkill1)
		{
			delayTime += 2;
		}
		yield return new WaitForSeconds(delayTime);

		if (Singleton<DataManager>.Instance.bSelectPlaySkill1)
		{
			SoundController.Sound.playNow("ui_add_5moves");
			Singleton<DataManager>.Instance.bSelectPlaySkill1 = false;
			AddMove5.SetActive(true);
			AddMove5.transform.localScale = Vector3.zero;
			GameObject _fx_addmove = Instantiate(fx_addmove) as GameObject;
			_fx_addmove.transform.SetParent(AddMove5.transform.parent.transform, false);
			// The fade runs alongside the scale sequence: the image fades out over 0.5 s after a
			// 1.3 s delay.
			AddMove5.transform.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(1.3f).SetEase(Ease.InSine);


	
			// The scale sequence pops the image up to 1.5, settles it at 1, dips it to 0.8, then
			// grows it to 2. Append returns the Sequence, so OnComplete is set on the whole
			// sequence. star_fly5 therefore runs only after the final scale to 2 has finished.
			Sequence ts = DOTween.Sequence();
			ts.Append(AddMove5.transform.DOScale(new Vector3(0, 0, 0), 0f))
			.Append(AddMove5.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.17f).SetEase(Ease.OutSine))
			.Append(AddMove5.transform.DOScale(new Vector3(1, 1, 1), 0.17f).SetEase(Ease.InSine))
			.Append(AddMove5.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.17f).SetEase(Ease.OutSine).SetDelay(0.83f)).
				OnComplete(() =>
				{
					star_fly5();
				})
			.Append(AddMove5.transform.DOScale(new Vector3(2, 2, 2), 0.17f).SetEase(Ease.InSine));
			// The spawned burst effect is removed 5 seconds later, whether or not the sequence is
			// still running.
			Destroy(_fx_addmove, 5);
		}
	}

	//免费步数图片协程
	public IEnumerator BadRewardadd3()
	{
		// Uses a fixed 3-second wait and never touches delayTime, so it does not shift the other
		// boosters' timing.
		yield return new WaitForSeconds(3f);

		if (Singleton<DataManager>.Instance.badrewardadd3)
		{
			Singleton<DataManager>.Instance.badrewardadd3 = false;
			AddMove3.SetActive(true);
			AddMove3.transform.localScale = Vector3.zero;

			GameObject _fx_addmove = Instantiate(fx_addmove) as GameObject;
			_fx_addmove.transform.SetParent(AddMove3.transform.parent.transform, false);
			AddMove3.transform.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(1.3f).SetEase(Ease.InSine);


			Sequence ts = DOTween.Sequence();
			ts.Append(AddMove3.transform.DOScale(new Vector3(0, 0, 0), 0f))
			.Append(AddMove3.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.17f).SetEase(Ease.OutSine))
			.Append(AddMove3.transform.DOScale(new Vector3(1, 1, 1), 0.17f).SetEase(Ease.InSine))
			.Append(AddMove3.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.17f).SetEase(Ease.OutSine).SetDelay(0.83f)).
				OnComplete(() =>
				{
					star_fly3();
				})
			.Append(AddMove3.transform.DOScale(new Vector3(2, 2, 2), 0.17f).SetEase(Ease.InSine));

			Destroy(_fx_addmove, 5);
		}
	}

	/// <summary>
	/// The star is first parented under the add-move images' parent with its local values kept. It
	/// is then moved under ImgMovesBg with its world position kept, so the tween target is a local
	/// position inside ImgMovesBg. That target is iMove_Num3's local position shifted 20 units
	/// left.
	/// </summary>
	public void star_fly3()
	{
		GameObject _star = Instantiate(fx_star_fly);
		_star.transform.SetParent(AddMove3.transform.parent.transform, false);
		Vector3 vpos = iMove_Num3.transform.localPosition;
		vpos -= new Vector3(20, 0, 0);
		_star.transform.SetParent(ImgMovesBg.transform, true);
		_star.transform.DOLocalMove(vpos, 0.8f).SetEase(Ease.InCubic).OnComplete(() =>
		{
			UpdateMove(3);
		});
		Destroy(_star, 5);
	}

	public void star_fly5()
	{
		// Unlike star_fly3, this deducts the play1 booster count, and it does so before the star
		// flies rather than when it lands.
		Singleton<UserManager>.Instance.DelSkillConut(Put_SkillType.play1);

		GameObject _star = Instantiate(fx_star_fly);
		_star.transform.SetParent(AddMove3.transform.parent.transform, false);
		Vector3 vpos = iMove_Num3.transform.localPosition;
		vpos -= new Vector3(20, 0, 0);
		_star.transform.SetParent(ImgMovesBg.transform, true);
		_star.transform.DOLocalMove(vpos, 0.8f).SetEase(Ease.InCubic).OnComplete(() =>
		{
			UpdateMove(5);
		});
		Destroy(_star, 5);
	}

	/// <summary>
	/// Both star flights end here, so AddMove3 is hidden even for the +5 path. The new total goes
	/// to the static LevelManager.iNowMove and is redrawn at once, because a delay of 0 is below
	/// the 0.1 threshold.
	/// </summary>
	private void UpdateMove(int imove)
	{
		AddMove3.SetActive(false);
		LevelManager.iNowMove += imove;
		SetMovesView(LevelManager.iNowMove, 0);
	}
	#endregion


	#region 道具图标解锁
	public void unSkill(int index)
	{
		if (index == 1)
		{
			Skill1_Btn.GetComponent<Image>().sprite = SkillSp[0];
			Gskill_spoon.SetActive(true);
			Skill1_Btn.GetComponent<Button>().enabled = true;
			Skill1_Btn.transform.parent.transform.FindChild("bgImage1").gameObject.SetActive(true);
		}

		if (index == 4)
		{
			Skill2_Btn.GetComponent<Image>().sprite = SkillSp[3];
			Gskill_dropper.SetActive(true);
			Skill2_Btn.GetComponent<Button>().enabled = true;
			Skill2_Btn.transform.parent.transform.FindChild("bgImage4").gameObject.SetActive(true);

		}

		if (index == 3)
		{
			Skill3_Btn.GetComponent<Image>().sprite = SkillSp[2];
			Gskill_brush.SetActive(true);
			Skill3_Btn.GetComponent<Button>().enabled = true;
			Skill3_Btn.transform.parent.transform.FindChild("bgImage3").gameObject.SetActive(true);

		}

		if (index == 2)
		{
			Skill4_Btn.GetComponent<Image>().sprite = SkillSp[1];
			Gskill_xipai.SetActive(true);
			Skill4_Btn.GetComponent<Button>().enabled = true;
			Skill4_Btn.transform.parent.transform.FindChild("bgImage2").gameObject.SetActive(true);
		}

		if (index == 5)
		{
			Skill5_Btn.GetComponent<Image>().sprite = SkillSp[4];
			Gskill_cream.SetActive(true);
			Skill5_Btn.GetComponent<Button>().enabled = true;
			Skill5_Btn.transform.parent.transform.FindChild("bgImage5").gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// A stored value of 1 locks the button. The default is 0, so a missing key leaves the button
    /// unlocked. Keys map to buttons by number: DB_SkillOpen_2 locks Skill2_Btn with bgImage4, and
    /// DB_SkillOpen_4 locks Skill4_Btn with bgImage2. These are undone by unSkill(4) and unSkill(2)
    /// respectively.
    /// </summary>
    void InitSuoSkill()
    {
        int isZore = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_1", 0);
        if (isZore == 1)
        {
            Skill1_Btn.GetComponent<Image>().sprite = SpriteSuo;
            Gskill_spoon.SetActive(false);
            Skill1_Btn.GetComponent<Button>().enabled = false;
            Skill1_Btn.transform.parent.transform.FindChild("bgImage1").gameObject.SetActive(false);
            //解锁判定 大勺子
        }
        isZore = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_2", 0);
        if (isZore == 1)
        {
            Skill2_Btn.GetComponent<Image>().sprite = SpriteSuo;
            Gskill_dropper.SetActive(false);
            Skill2_Btn.GetComponent<Button>().enabled = false;
            Skill2_Btn.transform.parent.transform.FindChild("bgImage4").gameObject.SetActive(false);
            //解锁判定 吸管
        }
        isZore = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_3", 0);
        if (isZore == 1)
        {
            Skill3_Btn.GetComponent<Image>().sprite = SpriteSuo;
            Gskill_brush.SetActive(false);
            Skill3_Btn.GetComponent<Button>().enabled = false;
            Skill3_Btn.transform.parent.transform.FindChild("bgImage3").gameObject.SetActive(false);
            //解锁判定 小刷子

		}
		isZore = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_4", 0);
		if (isZore == 1)
		{
			Skill4_Btn.GetComponent<Image>().sprite = SpriteSuo;
			Gskill_xipai.SetActive(false);
			Skill4_Btn.GetComponent<Button>().enabled = false;
			Skill4_Btn.transform.parent.transform.FindChild("bgImage2").gameObject.SetActive(false);
			//解锁判定 吸片机
		}
		isZore = Singleton<DataManager>.Instance.GetDBKey("DB_SkillOpen_5", 0);
		if (isZore == 1)
		{
			Skill5_Btn.GetComponent<Image>().sprite = SpriteSuo;
			Gskill_cream.SetActive(false);
			Skill5_Btn.GetComponent<Button>().enabled = false;
			Skill5_Btn.transform.parent.transform.FindChild("bgImage5").gameObject.SetActive(false);
			//解锁判定 刷皮膜
		}
	}
	#endregion

	#region 关卡类型解锁
	/// <summary>
	/// Polls every 0.1 s until the level data reports it has loaded, applies the TIGER skin if
	/// needed, then stops. If the flag is never set, the loop keeps polling for as long as the
	/// object lives.
	/// </summary>
	private IEnumerator IEChangeType()
	{
		yield return new WaitForSeconds(0.1f);
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			if (LevelManager.isNetLoadOver == true)
			{
				if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
				{
					SkeletonGraphic skelet = Moves_Img.GetComponent<SkeletonGraphic>();
					skelet.Skeleton.SetSkin("menu2");
					//顶部老虎动画
				}
				yield break;
			}
		}
	}

	#endregion

	#region 开关界面
	/// <summary>
	/// In panda mode this removes the Canvas that CloseSkill added, so the panel drops back to its
	/// parent canvas's sorting.
	/// </summary>
	public void OpenSkill(bool isPanda = false)
	{
		if (isPanda)
		{
			_img_buttom.gameObject.SetActive(true);
			Canvas c = _img_buttom.transform.GetComponent<Canvas>();
			Destroy(c);
			BaseUIAnimation.action.OpenSkillblackBackgroundDown(_img_buttom.gameObject);
		}
		else
		{
			_img_buttom.gameObject.SetActive(true);
			BaseUIAnimation.action.OpenSkillblackBackgroundDown(_img_buttom.gameObject);
		}

	}

	/// <summary>
	/// In panda mode the panel gets its own Canvas with sorting order 100. This sits below the 101
	/// that LiftCanvas gives a skill button, so the lifted button stays above the panel.
	/// </summary>
	public void CloseSkill(bool bAnimation = true,bool isPanda = false)
	{
		if (isPanda)
		{
			_img_buttom.AddComponent<Canvas>();
			_img_buttom.transform.GetComponent<Canvas>().overrideSorting = true;

			_img_buttom.transform.GetComponent<Canvas>().sortingOrder = 100;
		}
		if (bAnimation)
		{
			BaseUIAnimation.action.CloseSkillblackBackgroundDown(_img_buttom.gameObject);
		}
		_img_buttom.gameObject.SetActive(false);
	}
	#endregion

	#region 更新分数晶体
	public void UpdateScoreprogressUI(int iStar, float iProgress)
	{
		UpdateStar(iStar, iProgress);
	}

	/// <summary>
	/// The fill is 33 per reached star plus 33 times the progress to the next star, minus 0.1. For
	/// example, 1 star at 0.5 progress gives (33 + 16.5) / 100 - 0.1 = 0.395, and 2 stars at 0
	/// progress gives 0.56. Three stars always fill the bar completely.
	/// </summary>
	void UpdateStar(int iStar, float iProgress)
	{
		if (iStar == 1)
		{
			star1.enabled = true;
			if (_parUI_star_01)
			{
				SoundController.Sound.playNow("ui_star");
				_parUI_star_01 = false;
				GameObject _star = Instantiate(parUI_star);
				_star.transform.position = new Vector3(0, -0);
				_star.transform.SetParent(star1.transform, false);
				StartCoroutine(PlayStarAn(star1));
			}

			star2.enabled = false;
			star3.enabled = false;

			Scoreprogress.fillAmount = (33f + 33 * iProgress) / 100f-0.1f;//进度条的改变
		}
		else if (iStar == 2)
		{
			if (_parUI_star_02)
			{
				// If the level jumps straight to 2 stars, star 1's first-time effect is played
				// first through recursion. The caller's own fill assignment below then overwrites
				// the one made in the recursive call.
				if (_parUI_star_01)
				{
					UpdateStar(1, iProgress);
				}
				SoundController.Sound.playNow("ui_star");
				_parUI_star_02 = false;
				GameObject _star = Instantiate(parUI_star);
				_star.transform.position = new Vector3(0, -0);
				_star.transform.SetParent(star2.transform, false);
				StartCoroutine(PlayStarAn(star2));
			}

			star1.enabled = true;
			star2.enabled = true;
			star3.enabled = false;

			Scoreprogress.fillAmount = (66f + 33 * iProgress) / 100f-0.1f;//进度条的改变
		}
		else if (iStar == 3)
		{
			// A jump to 3 stars plays any missed star 1 and star 2 effects, in order. Star 3 gets
			// only the delayed burst from PlayStarAn, not the immediate one.
			if (_parUI_star_01)
			{
				UpdateStar(1, iProgress);
			}
			if (_parUI_star_02)
			{
				UpdateStar(2, iProgress);
			}
			if (_parUI_star_03)
			{
				SoundController.Sound.playNow("ui_star");
				_parUI_star_03 = false;
				StartCoroutine(PlayStarAn(star3));
			}

			star1.enabled = true;
			star2.enabled = true;
			star3.enabled = true;

			Scoreprogress.fillAmount = 100f / 100f;//进度条的改变
		}
		else
		{
			star1.enabled = false;
			star2.enabled = false;
			star3.enabled = false;

			Scoreprogress.fillAmount = (0 + 33 * iProgress) / 100f-0.1f;//进度条的改变
		}
	}

	/// <summary>
	/// Adds a second burst 0.03 s after the first, parented to the same star image.
	/// </summary>
	public IEnumerator PlayStarAn(Image starImg)
	{
		yield return new WaitForSeconds(0.03f);
		GameObject _star = Instantiate(parUI_star);
		_star.transform.position = new Vector3(0, -0);
		_star.transform.SetParent(starImg.transform, false);
	}

	#endregion

	#region 播胜利 UI
	/// <summary>
	/// Levels of type WOLF, and levels with exactly one target, lose the moves display entirely.
	/// After this, Moves_Img compares as null.
	/// </summary>
	public void _Start()
	{
		RefreshButtom();
		if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
		{
			DescMoves_Img();
		}
		else if (Singleton<LevelManager>.Instance.ObjTarget.Count == 1)
		{
			DescMoves_Img();
		}
		
	}
	
	public void DescMoves_Img()
	{

		Destroy(Moves_Img);
	}

	//步数 动画 图片展示
	public void moveAnd(int i = 100)
	{
		SkeletonGraphic skelet = Moves_Img.GetComponent<SkeletonGraphic>();
		var state = skelet.AnimationState;
		state.SetAnimation(0, "add", false);
		if(i <= 0)
		{
			StartCoroutine(HideTaskMoveImg());
		}
	}

	private IEnumerator HideTaskMoveImg()
	{
		yield return new WaitForSeconds(2f);
		Moves_Img.SetActive(false);
		Moves_Img.SetActiveRecursively(false);
	}

	/// <summary>
	/// Runs only when ads are off. Each call moves the panel another 80 units down and copies the
	/// result to _img_buttom.
	/// </summary>
	public void RefreshButtom()
	{
		if (!DataManager.isShowAD)  //广告关闭时
		{
			img_buttom.transform.localPosition += new Vector3(0, -80, 0);
			_img_buttom.transform.localPosition = img_buttom.transform.localPosition;
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	/// <summary>
	/// 释放界面
	/// </summary>
	protected override void OnRelease()
	{
		base.OnRelease();
	}
	#endregion

	/// <summary>
	/// The button sound plays even when one of the checks below blocks the pause. Pause is refused
	/// while a piece is using QP, during the booster intro, while a skill is running, after a win,
	/// when clicks are disabled, or whenever CheckUseSkill refuses.
	/// </summary>
	public void Pause()
	{
		SoundController.Sound.playNow("button");
		if (isUseQP())
		{
			return;
		}
		if (Singleton<DataManager>.Instance.bplayGameSkill)
		{
			return;
		}
		if (DataManager.bSkillIng)
		{
			return;
		}
		if (PassLevel.isWinFlag)
		{
			return;
		}
		if (DataManager.bClick == false)
		{
			return;
		}
		if (!CheckUseSkill())
		{
			return;
		}
		Singleton<DataManager>.Instance.GAEvent("Level:Pause:Level_"+DataManager.iSelectNowLv);
		Singleton<UIManager>.Instance.OpenUI(EnumUIType.PauseUI);
	}
	/// <summary>
	/// Returns true as soon as any visible piece has its isUseQP flag set. Empty cells are skipped.
	/// </summary>
	public bool isUseQP()
	{
		for (int w = 0; w < Singleton<LevelManager>.Instance.GribVisibleSize.width; w++)
		{
			for (int h = 0; h < Singleton<LevelManager>.Instance.GribVisibleSize.height; h++)
			{
				if (CandySpawner.spawn.CandyObjArray[h, w] && CandySpawner.spawn.CandyObjArray[h, w].isUseQP)
				{
					return true;
				}
			}
		}
		return false;
	}

    //步数数字图片

    public void _SetSprite_Num(int ispNumber)
    {
        // Only the first digit image is checked for null before all three are used.
        if (iSprite_Num1 == null)
        {
            return;
        }

        if (ispNumber <= 0)
        {
            ispNumber = 0;
        }

        // WOLF levels hide this counter instead of drawing it.
        if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
        {
            Moves_Img.SetActive(false);
            Moves_Img.SetActiveRecursively(false);
            return;
        }


        iSprite_Num1.enabled = false;
        iSprite_Num2.enabled = false;
        iSprite_Num3.enabled = false;



        // For example, 7 shows only iSprite_Num3 with sprite 7, while 42 shows iSprite_Num1 with
        // sprite 4 and iSprite_Num2 with sprite 2.
        if (ispNumber < 10)
        {
            iSprite_Num3.gameObject.GetComponent<Image>().sprite = LSprite_Num[ispNumber];
            iSprite_Num3.enabled = true;

            //颜色插件
            BaseUIAnimation.action.fanpai(iSprite_Num3.gameObject);
			//颜色插件
        }
        else
        {
            iSprite_Num1.gameObject.GetComponent<Image>().sprite = LSprite_Num[ispNumber / 10];
            iSprite_Num2.gameObject.GetComponent<Image>().sprite = LSprite_Num[ispNumber % 10];

            iSprite_Num1.enabled = true;
            iSprite_Num2.enabled = true;


            //颜色插件
            BaseUIAnimation.action.fanpai(iSprite_Num1.gameObject);
            BaseUIAnimation.action.fanpai(iSprite_Num2.gameObject);
            //颜色插件
        }

		// Plays the add animation on the moves display, and hides it after 2 seconds when the
		// value is 0.
		moveAnd(ispNumber);
    }

    public IEnumerator IESetSprite_Num(int imovie, float dtime)
    {
        yield return new WaitForSeconds(dtime);

        _SetSprite_Num(imovie);
    }

    /// <summary>
    /// Delays above 0.1 s go through the coroutine. Anything of 0.1 s or less is drawn immediately.
    /// </summary>
    public void SetSprite_Num(int ispNumber, float dtime)
    {
        if (dtime > 0.1f)
        {
            StartCoroutine(IESetSprite_Num(ispNumber, dtime));
        }
        else
        {
            _SetSprite_Num(ispNumber);
        }
    }

    //步数数字图片
    public void SetMovesView(int imovie, float dtime)
    {
        if (dtime > 0.1f)
        {
            StartCoroutine(IESetMovesView(imovie, dtime));
        }
        else
        {
            _SetMovesView(imovie);
        }
    }

    public IEnumerator IESetMovesView(int imovie, float dtime)
    {
        yield return new WaitForSeconds(dtime);

        _SetMovesView(imovie);
    }

    /// <summary>
    /// Stops quietly if any digit image is missing, without touching the result flow.
    /// </summary>
    public void _SetMovesView(int imovie)
    {
        if (iMove_Num1 == null)
        {
            return;
        }
        if (iMove_Num2 == null)
        {
            return;
        }
        if (iMove_Num3 == null)
        {
            return;
        }

        if (imovie < 0)
        {
            imovie = 0;
        }

        // Every call that ends at 0 moves starts another result check. That check waits and
        // re-reads the win flag rather than assuming a loss.
        if (imovie == 0)
        {
            //判定步数为零 时  过关或失败的情况
            StartCoroutine(OpenResultUI());

        }
        iMove_Num1.enabled = false;
        iMove_Num2.enabled = false;
        iMove_Num3.enabled = false;

        if (imovie < 10)
        {
            iMove_Num3.gameObject.GetComponent<Image>().sprite = LMove_Num[imovie];
            iMove_Num3.enabled = true;
        }
        else
        {
            iMove_Num1.gameObject.GetComponent<Image>().sprite = LMove_Num[imovie / 10];
            iMove_Num2.gameObject.GetComponent<Image>().sprite = LMove_Num[imovie % 10];
            iMove_Num1.enabled = true;
            iMove_Num2.enabled = true;
        }

    }

    //播失败的 UI
    public IEnumerator OpenResultUI()
    {
        yield return new WaitForSeconds(0.1f);
        if (!PassLevel.isWinFlag)
        {
            StartCoroutine(Open_LoseBuyStepUI());
        }
    }
    //播失败的 UI
    public IEnumerator Open_LoseBuyStepUI()
    {
        // Each 0.1 s it steps the drop-and-spawn and removal checks, leaving only once skills are
        // usable again and nothing reported by isFsqShooting is still shooting. bWhileBreak is
        // never cleared, so the break is the only way out.
        yield return new WaitForSeconds(0.01f);
        bool bWhileBreak = true;
        bool bDetonate = true;
        while (bWhileBreak)
        {
            bool isFsqShooting = PassLevel.action.isFsqShooting();
            DropController.Controlle._DropAndSpawn();
            RemoveControlle.Controlle._CheckRemove();
            bool isuseskill = PassLevel.action.isCanUseSkill(true);

            if (isuseskill && !isFsqShooting)
            {
                yield return new WaitForSeconds(0.1f);
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        // The win flag is checked again because the settling board can complete the level after
        // the moves ran out. WOLF levels play the boss's happy animation and wait an extra second
        // before the lose animation.
        if (!PassLevel.isWinFlag )
        {

            if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
            {
                PassLevel.action.Sprite_boss.PlayAnimationForHappy_Wolf();
            }
            if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
            {
                yield return new WaitForSeconds(1f);
            }
            PassLevel.action.PlayLoseAn(false);
        }
    }

    public void Debug1()
    {
        if (DataManager.isPlayDebug)
        {
            DataManager.isPlayDebug = false;
        }
        else
        {
            DataManager.isPlayDebug = true;
        }
    }

    /// <summary>
    /// The same test guards Pause and each delayed skill call. It refuses while the board is
    /// animating, after a win, during the booster intro, while the spoon switch is on, and in panda
    /// mode.
    /// </summary>
    public bool CheckUseSkill()
    {
        if (!PassLevel.action.isCanUseSkill(true))//动画过程中禁止 使用道具
        {
            return false;
        }
        if (PassLevel.isWinFlag)
        {
            return false;
        }
        if (Singleton<DataManager>.Instance.bplayGameSkill)
        {
            return false;
        }
        if (SkillLevel.action.bskill_spoon_Switch)
        {
            return false;
        }
        if (DataManager.isPanda)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Toggles panda mode. Turning it off is refused while the guide is on its panda step, and it
    /// clears the panda count and the frozen background. Turning it on must pass CheckUseSkill,
    /// which is why it only runs while isPanda is still false.
    /// </summary>
    public void OpenpandaSkill()
    {
        //没加载完毕 不许点我
        if (!pandaSkill.action.skillReady)
        {
            return;
        }
        if (DataManager.NowPanda)
        {
            if (Guide.action.GET_PANDASKILL())
            {
                //如果新手引导时 不能关闭开局引导
                return;
            }

            DataManager.NowPanda = false;
            DataManager.isPanda = false;
            DataManager.iPandaCount = 0;


            GameUI.action.CloseBgFrozen(false);
        }
        else
        {
            if (!CheckUseSkill())
            {
                return;
            }
            SoundController.Sound.playNow("role_animal_panda_skill");
            DataManager.NowPanda = true;
            DataManager.iPandaCount = 0;
            DataManager.isPanda = true;

            GameUI.action.OpenBgFrozen();
        }
    }

    /// <summary>
    /// Waits for the button animation, then checks CheckUseSkill again because the game state may
    /// have changed during the wait. The buy screen's item type is set before OpenUI so that screen
    /// can read it.
    /// </summary>
    private IEnumerator Call_spoonSkill(float time)
    {
        yield return new WaitForSeconds(time);
        if (!CheckUseSkill())
        {
            yield break;
        }
        if (CheckSkillisNull(Put_SkillType.skill_spoon))
        {
            SkillLevel.action.CreateSkill_spoon();
        }
        else
        {
            Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_spoon;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
        }
    }

    /// <summary>
    /// Same five gates as the other skill buttons. Passing them only starts the button animation,
    /// and the delayed call makes the final decision.
    /// </summary>
    public void spoonSkill()
    {
        if (isUseQP())
        {
            return;
        }
        if (Singleton<DataManager>.Instance.bplayGameSkill)
        {
            return;
        }
        if (DataManager.bSkillIng)
        {
            return;
        }
        if (PassLevel.isWinFlag)
        {
            return;
        }
        if (DataManager.bClick == false)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Skill1_Btn.gameObject);
        StartCoroutine(Call_spoonSkill(DataManager.btnAnimationTime));
    }

    private IEnumerator Call_skill_dropper(float time)
    {
        yield return new WaitForSeconds(time);
        if (!CheckUseSkill())
        {
            yield break;
        }
        if (CheckSkillisNull(Put_SkillType.skill_dropper))
        {
            SkillLevel.action.Createskill_dropper();
        }
        else
        {
            Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_dropper;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
        }
    }

	private IEnumerator Call_skill_xipai(float time)
	{
		yield return new WaitForSeconds(time);
		if (!CheckUseSkill())
		{
			yield break;
		}
		if (CheckSkillisNull(Put_SkillType.skill_xipai))
		{
			SkillLevel.action.Createskill_xipai();
		}
		else
		{
			Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_xipai;
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
		}
	}

	private IEnumerator Call_skill_cream(float time)
	{
		yield return new WaitForSeconds(time);
		if (!CheckUseSkill())
		{
			yield break;
		}
		if (CheckSkillisNull(Put_SkillType.skill_cream))
		{
			SkillLevel.action.Createskill_cream();
		}
		else
		{
			Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_cream;
			Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
		}
	}


	public void skill_dropper()
    {
        if (isUseQP())
        {
            return;
        }
        if (Singleton<DataManager>.Instance.bplayGameSkill)
        {
            return;
        }

        if (PassLevel.isWinFlag)
        {
            return;
        }
        if (DataManager.bSkillIng)
        {
            return;
        }
        if (DataManager.bClick == false)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Skill2_Btn.gameObject);
        StartCoroutine(Call_skill_dropper(DataManager.btnAnimationTime));
    }

    public void skill_xipai()
    {
        if (isUseQP())
        {
            return;
        }
        if (Singleton<DataManager>.Instance.bplayGameSkill)
        {
            return;
        }

		if (PassLevel.isWinFlag)
		{
			return;
		}
		if (DataManager.bSkillIng)
		{
			return;
		}
		if (DataManager.bClick == false)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Skill4_Btn.gameObject);
		StartCoroutine(Call_skill_xipai(DataManager.btnAnimationTime));
	}

	public void skill_cream()
	{
		if (isUseQP())
		{
			return;
		}
		if (Singleton<DataManager>.Instance.bplayGameSkill)
		{
			return;
		}

		if (PassLevel.isWinFlag)
		{
			return;
		}
		if (DataManager.bSkillIng)
		{
			return;
		}
		if (DataManager.bClick == false)
		{
			return;
		}
		BaseUIAnimation.action.ClickButton(Skill5_Btn.gameObject);
		StartCoroutine(Call_skill_cream(DataManager.btnAnimationTime));
	}


	private IEnumerator Call_skill_brush(float time)
    {
        yield return new WaitForSeconds(time);
        if (!CheckUseSkill())
        {
            yield break;
        }
        if (CheckSkillisNull(Put_SkillType.skill_brush))
        {
            SkillLevel.action.Createskill_brush();
        }
        else
        {
            Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_brush;
            Singleton<UIManager>.Instance.OpenUI(EnumUIType.BuySkillUI);
        }
    }

    public void skill_brush()
    {
        if (isUseQP())
        {
            return;
        }
        if (Singleton<DataManager>.Instance.bplayGameSkill)
        {
            return;
        }
        if (DataManager.bSkillIng)
        {
            return;
        }
        if (PassLevel.isWinFlag)
        {
            return;
        }
        if (DataManager.bClick == false)
        {
            return;
        }
        BaseUIAnimation.action.ClickButton(Skill3_Btn.gameObject);
        StartCoroutine(Call_skill_brush(DataManager.btnAnimationTime));
    }

    /// <summary>
    /// Undoes LiftCanvas for the given button by removing its Canvas and the shared effect.
    /// </summary>
    public void RemoveCanvas(Put_SkillType _Put_SkillType)
    {
        if (_Put_SkillType == Put_SkillType.skill_spoon)
        {
            Canvas c = Skill1_Btn.GetComponent<Canvas>();
            Destroy(c);
            Destroy(fx_propTmp);
        }
        else if (_Put_SkillType == Put_SkillType.skill_dropper)
        {
            Canvas c = Skill2_Btn.GetComponent<Canvas>();
            Destroy(c);
            Destroy(fx_propTmp);
        }
        else if (_Put_SkillType == Put_SkillType.skill_brush)
        {
            Canvas c = Skill3_Btn.GetComponent<Canvas>();
            Destroy(c);
            Destroy(fx_propTmp);
        }
		else if (_Put_SkillType == Put_SkillType.skill_xipai)
		{
			Canvas c = Skill4_Btn.GetComponent<Canvas>();
			Destroy(c);
			Destroy(fx_propTmp);
		}
		else if (_Put_SkillType == Put_SkillType.skill_cream)
		{
			Canvas c = Skill5_Btn.GetComponent<Canvas>();
			Destroy(c);
			Destroy(fx_propTmp);
		}
	}

    /// <summary>
    /// A skill button gets its own Canvas at sorting order 101, with a fx_prop effect, so it draws
    /// above the panel. Any type not listed leaves c null, so the first assignment after the
    /// branches throws.
    /// </summary>
    public void LiftCanvas(Put_SkillType _Put_SkillType)
    {
        Canvas c = null;
        if (_Put_SkillType == Put_SkillType.skill_spoon)
        {
            Skill1_Btn.AddComponent<Canvas>();
            c = Skill1_Btn.GetComponent<Canvas>();
            fx_propTmp = Instantiate(fx_prop);
            fx_propTmp.transform.position = new Vector3(0, 0, 0);
            fx_propTmp.transform.SetParent(Skill1_Btn.transform, false);
        }
        else if (_Put_SkillType == Put_SkillType.skill_dropper)
        {
            Skill2_Btn.AddComponent<Canvas>();
            c = Skill2_Btn.GetComponent<Canvas>();
            fx_propTmp = Instantiate(fx_prop);
            fx_propTmp.transform.position = new Vector3(0, 0, 0);
            fx_propTmp.transform.SetParent(Skill2_Btn.transform, false);
        }
        else if (_Put_SkillType == Put_SkillType.skill_brush)
        {
            Skill3_Btn.AddComponent<Canvas>();
            c = Skill3_Btn.GetComponent<Canvas>();
            fx_propTmp = Instantiate(fx_prop);
            fx_propTmp.transform.position = new Vector3(0, 0, 0);
            fx_propTmp.transform.SetParent(Skill3_Btn.transform, false);
        }
		else if (_Put_SkillType == Put_SkillType.skill_xipai)
		{

			Skill4_Btn.AddComponent<Canvas>();
			c = Skill4_Btn.GetComponent<Canvas>();
			fx_propTmp = Instantiate(fx_prop);
			fx_propTmp.transform.position = new Vector3(0, 0, 0);
			fx_propTmp.transform.SetParent(Skill4_Btn.transform, false);
		}
		else if (_Put_SkillType == Put_SkillType.skill_cream)
		{

			Skill5_Btn.AddComponent<Canvas>();
			c = Skill5_Btn.GetComponent<Canvas>();
			fx_propTmp = Instantiate(fx_prop);
			fx_propTmp.transform.position = new Vector3(0, 0, 0);
			fx_propTmp.transform.SetParent(Skill5_Btn.transform, false);
		}

		c.overrideSorting = true;
        c.sortingOrder = 101;
    }

    /// <summary>
    /// Sets IsLoadLevel before changing scene, so the editor scene can read the flag when it opens.
    /// </summary>
    public void PlayLevelEditor()
    {
        Singleton<DataManager>.Instance.IsLoadLevel = true;
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelEditor);
    }

    /// <summary>
    /// 判定技能数量是否大于零
    /// </summary>
    /// <returns></returns>
    public bool CheckSkillisNull(Put_SkillType sktype)
    {
        if (sktype == Put_SkillType.skill_spoon)
        {
            if (Singleton<UserManager>.Instance.getSkill_spoon(true) > 0)
            {
                return true;
            }
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            if (Singleton<UserManager>.Instance.getSkill_dropper(true) > 0)
            {
                return true;
            }
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            if (Singleton<UserManager>.Instance.getSkill_brush(true) > 0)
            {
                return true;
            }
        }
		else if (sktype == Put_SkillType.skill_xipai)
		{
			if (Singleton<UserManager>.Instance.getSkill_xipai(true) > 0)
			{
				return true;
			}
		}
		else if (sktype == Put_SkillType.skill_cream)
		{
			if (Singleton<UserManager>.Instance.getSkill_cream(true) > 0)
			{
				return true;
			}
		}
		return false;
    }

    /// <summary>
    /// Calls Init on the SkilliNumber attached to the matching skill icon object. Any type not
    /// listed is ignored.
    /// </summary>
    public void ResetSkillIcon(Put_SkillType sktype)
    {
        if (sktype == Put_SkillType.skill_spoon)
        {
            SkilliNumber tmpSkilliNumber = Gskill_spoon.GetComponent<SkilliNumber>();
            tmpSkilliNumber.Init();
        }
        else if (sktype == Put_SkillType.skill_dropper)
        {
            SkilliNumber tmpSkilliNumber = Gskill_dropper.GetComponent<SkilliNumber>();
            tmpSkilliNumber.Init();
        }
        else if (sktype == Put_SkillType.skill_brush)
        {
            SkilliNumber tmpSkilliNumber = Gskill_brush.GetComponent<SkilliNumber>();
            tmpSkilliNumber.Init();
        }
		else if (sktype == Put_SkillType.skill_xipai)
		{
			SkilliNumber tmpSkilliNumber = Gskill_xipai.GetComponent<SkilliNumber>();
			tmpSkilliNumber.Init();
		}
		else if (sktype == Put_SkillType.skill_cream)
		{
			SkilliNumber tmpSkilliNumber = Gskill_cream.GetComponent<SkilliNumber>();
			tmpSkilliNumber.Init();
		}
	}


	/// <summary>
	/// Runs only once the panda skill exists and reports ready. A press that hits the object named
	/// pandaSkilliCon toggles panda mode. If the guide is waiting for that click, it clears
	/// ClickPanda and advances the guide.
	/// </summary>
	private void Update()
	{
		if (!pandaSkill.action)
		{
			return;
		}

		if (!pandaSkill.action.skillReady)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{

			GameObject go = CandySpawner.spawn.CandyTouchChecker(Input.mousePosition);
			if (go != null)
			{
				if ("pandaSkilliCon" == go.name)
				{
					action.OpenpandaSkill();

					if (Guide.action)
					{
						if (Guide.action.ClickPanda)
						{
							Guide.action.ClickPanda = false;
							Guide.action.ActionNext();
						}
					}

				}
			}

		}
	}
}
