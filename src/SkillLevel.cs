/*
 * Runs the in-level item tools: spoon, dropper, brush, shuffle and cream. A Create method stores
 * the chosen Put_SkillType and opens the targeting UI. Update then follows the pointer over the
 * board, highlighting the candy under it while the button is held, and calls KillCandy on release.
 * KillCandy checks the target again, uses up one item and starts the tool's Spine animation, brush
 * sweep or shuffle, then closes the targeting UI. The board changes later, in animation callbacks
 * and coroutines that destroy or convert candies, show score bubbles and clear
 * DataManager.bSkillIng.
 */
using UnityEngine;
using System.Collections;
using System;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class SkillLevel : MonoBehaviour
{
    /// <summary>
    /// True while targeting mode is open. OpenSkill sets it and CloseSkill clears it. It gates all
    /// three input branches in Update, and while it is set the Create methods refuse to switch
    /// tools.
    /// </summary>
    public bool bskill_spoon;
    /// <summary>
    /// The tool currently selected. Tips, the cancel check and KillCandy all branch on it, so it
    /// must be set before OpenSkill runs.
    /// </summary>
    private Put_SkillType put_SkillType;
    public bool _bskill_spoon;
    public bool bskill_spoon_;
    /// <summary>
    /// Set true by OpenSkill. It goes back to false in CloseSkill, when KillCandy refuses a target,
    /// and when a tool's effect finishes.
    /// </summary>
    public bool bskill_spoon_Switch;
    /// <summary>
    /// World position of the last dropper click. DropperFlyCandy launches every colour particle
    /// from here.
    /// </summary>
    public Vector3 oldSkillClick = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Tool prefabs are instantiated as children of this object. The spoon, cream and dropper
    /// instances are driven as Spine skeletons playing a "use" animation. The brush prefab is
    /// instantiated twice for the cross sweep.
    /// </summary>
    public GameObject skill_spoon;
    public GameObject skill_cream;
    public GameObject skill_dropper;
    public GameObject skill_brush;
    /// <summary>
    /// Burst effect placed on the target candy by both the spoon and the cream, and destroyed after
    /// 2 seconds.
    /// </summary>
    public GameObject par_skill_spoon;
    /// <summary>
    /// One instance is spawned per matched candy in DropperFlyCandy. It must carry a Skill_droper
    /// component.
    /// </summary>
    public GameObject par_skill_dropper;
    /// <summary>
    /// Used by Createpar_jam. It must carry a skill_par_jam component.
    /// </summary>
    public GameObject par_jam;
    /// <summary>
    /// A trail is attached to each brush copy at local z -5.
    /// </summary>
    public GameObject Brush_Trailler;

    /// <summary>
    /// Holds the instance of whichever tool is animating, and the first brush copy for the brush.
    /// It is destroyed by the spoon's End handler, the cream's End handler or DropperFlyCandy.
    /// </summary>
    private GameObject _skill_spoon;
    private GameObject Pointer;
    /// <summary>
    /// Set only when a hold frame reached a valid candy. A release acts only if it is set.
    /// </summary>
    private bool ClickMouse;
    /// <summary>
    /// The candy whose highlight is currently shown, kept so the highlight can be hidden when the
    /// pointer leaves it. It is not cleared when the highlight is hidden.
    /// </summary>
    private CandyObj LastSelectCandy;
    /// <summary>
    /// Null whenever the last hold frame was over an invalid target, which makes the next release
    /// do nothing.
    /// </summary>
    private GameObject ClickGameObj;

    /// <summary>
    /// Static access point used by other scripts and by Call_CloseSKill. It is assigned in Awake,
    /// so the last instance to wake wins.
    /// </summary>
    public static SkillLevel action;

    // Use this for initialization
    void Awake()
    {
        action = this;

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // On press, the name of the object under the pointer goes to _CloseSKill. Tapping the
        // active tool's own icon cancels the tool. Otherwise the hold branch below runs in the
        // same frame.
        if (bskill_spoon && Input.GetMouseButtonDown(0))
        {
            Pointer = CandySpawner.spawn.CandyTouchChecker(Input.mousePosition);
            if (Pointer == null) { return; }
            _CloseSKill(Pointer.name);
        }

        // Every frame the button is held, the target is found again. Each rejection below hides
        // the previous highlight and clears ClickGameObj, so letting go over an invalid cell does
        // nothing.
        if (bskill_spoon && Input.GetMouseButton(0))
        {
            Pointer = CandySpawner.spawn.CandyTouchChecker(Input.mousePosition);
            if (Pointer == null)
            {
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                ClickGameObj = null;
                return;
            }

            CandyObj candyobj = Pointer.GetComponent<CandyObj>();
            if (candyobj == null)
            {
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                ClickGameObj = null;
                return;
            }

            // Only candies whose data row has "move" equal to "Y" can be targeted.
            if (DataManager.Instance.dDataGameObj[candyobj.candy.Key]["move"] != "Y")
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }

            // Types 47–52 fold onto 1–6; for example, 49 becomes 3. After folding, any type above
            // 11, and type 7, are refused. KillCandy repeats this same test.
            int type = int.Parse(DataManager.Instance.dDataGameObj[candyobj.candy.Key]["type"]);
            if (type >= 47 && type <= 52) type -= 46;

            if (type > 11 || type == 7)
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }
            else if (TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y] && TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y].top.Key == "T")
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }
            else if (TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y] && TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y].top.Key == "T2")
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }
            else if (TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y] && TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y].top.Key == "X1")
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }
            else if (TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y] && TopSpawner.spawn.TopObjArray[(int)candyobj.candy.Position.x, (int)candyobj.candy.Position.y].top.Key == "X2")
            {
                ClickGameObj = null;
                if (LastSelectCandy != null) HideSkillTip(LastSelectCandy);
                return;
            }

            // Moving to a different candy hides the old highlight first. Staying on the same candy
            // simply shows it again each frame.
            if (LastSelectCandy != null && LastSelectCandy != candyobj)
            {
                HideSkillTip(LastSelectCandy);
            }
            ClickGameObj = Pointer;
            LastSelectCandy = candyobj;
            ShowSkillTip(LastSelectCandy);
            ClickMouse = true;
        }

        // ClickMouse is cleared before anything else, so one hold produces at most one use. The
        // candy is looked up again at the release position, not taken from ClickGameObj.
        if (ClickMouse && bskill_spoon && Input.GetMouseButtonUp(0))
        {
            ClickMouse = false;
            if (ClickGameObj != null)
            {
                ClickGameObj = null;
                Pointer = CandySpawner.spawn.CandyTouchChecker(Input.mousePosition);
                if (Pointer == null) { return; }
                KillCandy(Pointer);
            }
        }
    }

    /// <summary>
    /// What gets highlighted depends on the tool. The spoon marks the candy itself, the brush
    /// lights its whole row and column, and the dropper lights every candy of the same colour.
    /// Shuffle and cream show nothing.
    /// </summary>
    public void ShowSkillTip(CandyObj obj)
    {
        if (put_SkillType == Put_SkillType.skill_spoon)
        {
            obj.ShowTips();
        }
        else if (put_SkillType == Put_SkillType.skill_brush)
        {
            ShowBrush((int)obj.candy.Position.x, (int)obj.candy.Position.y);
        }
        else if (put_SkillType == Put_SkillType.skill_dropper)
        {
            ShowDropper(obj, true);
        }
    }

    /// <summary>
    /// Mirror of ShowSkillTip that removes the same highlight for the current tool.
    /// </summary>
    public void HideSkillTip(CandyObj obj)
    {
        if (put_SkillType == Put_SkillType.skill_spoon)
        {
            obj.HideTips();
        }
        else if (put_SkillType == Put_SkillType.skill_brush)
        {
            ShowBrush((int)obj.candy.Position.x, (int)obj.candy.Position.y, false);
        }
        else if (put_SkillType == Put_SkillType.skill_dropper)
        {
            ShowDropper(obj, false);
        }
    }

    /// <summary>
    /// Clears the cell highlight on every visible cell. The outer loop runs over width and indexes
    /// the array's second dimension; the inner loop runs over height and indexes the first.
    /// </summary>
    public void HideAllSkillBg()
    {
        for (int row = 0; row < LevelManager.Instance.GribVisibleSize.width; row++)
        {
            for (int column = 0; column < LevelManager.Instance.GribVisibleSize.height; column++)
            {
                CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, row);
                if (!obj) continue; CandyObj mObj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, row);
                if (mObj) mObj.HideCellTips();
            }
        }
    }

    /// <summary>
    /// A candy matches the target when the keys are equal, or when one is a letter A–F and the
    /// other is the same letter with "_B". For example, a "C_B" target lights every "C" and every
    /// "C_B".
    /// </summary>
    public void ShowDropper(CandyObj obj, bool bShow = true)
    {
        for (int row = 0; row < LevelManager.Instance.GribVisibleSize.width; row++)
        {
            for (int column = 0; column < LevelManager.Instance.GribVisibleSize.height; column++)
            {
                CandyObj candy = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, row);
                if (!candy) continue;

                if (candy.candy.Key == obj.candy.Key || (obj.candy.Key == "A_B" && candy.candy.Key == "A") || (obj.candy.Key == "B_B" && candy.candy.Key == "B")
                    || (obj.candy.Key == "C_B" && candy.candy.Key == "C") || (obj.candy.Key == "D_B" && candy.candy.Key == "D") || (obj.candy.Key == "E_B" && candy.candy.Key == "E") || (obj.candy.Key == "F_B" && candy.candy.Key == "F")
                     || (obj.candy.Key == "A" && candy.candy.Key == "A_B") || (obj.candy.Key == "B" && candy.candy.Key == "B_B")
                        || (obj.candy.Key == "C" && candy.candy.Key == "C_B") || (obj.candy.Key == "D" && candy.candy.Key == "D_B") || (obj.candy.Key == "E" && candy.candy.Key == "E_B") || (obj.candy.Key == "F" && candy.candy.Key == "F_B"))
                {
                    // A matching piece with CandyType above 6 is skipped; the rest of the column is still scanned.
                    if (candy.candy.CandyType > 6) continue;
                    // Reads the same cell again; it is the object already tested above.
                    CandyObj mObj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, row);
                    if (mObj)
                    {
                        if (bShow)
                        {
                            mObj.ShowCellTips();
                        }
                        else
                        {
                            mObj.HideCellTips();
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Lights or clears a cross through (x, y). The first loop keeps the first index at x and walks
    /// the second; the second loop keeps the second index at y and walks the first. Cells keyed FM
    /// or QP are cleared even when showing.
    /// </summary>
    private void ShowBrush(int x, int y, bool bshow = true)
    {
        for (int row = 0; row <= LevelManager.Instance.GribVisibleSize.width - 1; row++)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, row);
            if (!obj) continue;
            if (bshow && obj.candy.Key != "FM" && obj.candy.Key != "QP")
            {
                obj.ShowCellTips();
            }
            else
            {
                obj.HideCellTips();
            }

        }

        for (int column = 0; column <= LevelManager.Instance.GribVisibleSize.height - 1; column++)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, y);
            if (!obj) continue;
            if (bshow && obj.candy.Key != "FM" && obj.candy.Key != "QP")
            {
                obj.ShowCellTips();
            }
            else
            {
                obj.HideCellTips();
            }
        }
    }

    //播放动画
    public void _CloseSKill(string name)
    {
        // Each tool maps to a name fragment, and the tool counts as cancelled when the pressed
        // object's name contains that fragment. Cancelling hides the highlight and plays the
        // matching button animation. CloseSkill then runs after DataManager.btnAnimationTime. When
        // DataManager.bClick is false, the method returns after hiding the highlight and the tool
        // stays open.
        string Skill_Name = string.Empty;

        if (put_SkillType == Put_SkillType.skill_spoon)
        {
            Skill_Name = "poon";
        }
        else if (put_SkillType == Put_SkillType.skill_dropper)
        {
            Skill_Name = "opper";
        }
        else if (put_SkillType == Put_SkillType.skill_brush)
        {
            Skill_Name = "rush";
        }
        else if (put_SkillType == Put_SkillType.skill_xipai)
        {
            Skill_Name = "xipai";
        }
        else if (put_SkillType == Put_SkillType.skill_cream)
        {
            Skill_Name = "cream";
        }
		
        if (name.LastIndexOf(Skill_Name) >= 0 && Skill_Name != string.Empty)
        {
            if (LastSelectCandy != null)
            {
                HideSkillTip(LastSelectCandy);
            }

            if (Skill_Name == "poon")
            {
                if (!DataManager.bClick) { return; }
                BaseUIAnimation.action.ClickButton(GamePanelUI.action.Skill1_Btn.gameObject);
            }
            else if (Skill_Name == "opper")
            {
                if (!DataManager.bClick) { return; }
                BaseUIAnimation.action.ClickButton(GamePanelUI.action.Skill2_Btn.gameObject);
            }
            else if (Skill_Name == "rush")
            {
                if (!DataManager.bClick) { return; }
                BaseUIAnimation.action.ClickButton(GamePanelUI.action.Skill3_Btn.gameObject);
            }
            else if (Skill_Name == "xipai")
            {
                if (!DataManager.bClick) { return; }
                BaseUIAnimation.action.ClickButton(GamePanelUI.action.Skill4_Btn.gameObject);
            }
            else if (Skill_Name == "cream")
            {
                if (!DataManager.bClick) { return; }
                BaseUIAnimation.action.ClickButton(GamePanelUI.action.Skill5_Btn.gameObject);
            }

            // The delay lets the button press animation finish before the targeting UI closes.
            StartCoroutine(Call_CloseSKill(DataManager.btnAnimationTime));
        }
    }

    /// <summary>
    /// Closes through the static instance rather than through this component.
    /// </summary>
    IEnumerator Call_CloseSKill(float time)
    {
        yield return new WaitForSeconds(time);
        action.CloseSkill();

    }

    /// <summary>
    /// Applies the selected tool to the released candy. The type is checked again first, and a
    /// refused target returns before any item is used. Each accepted branch sets
    /// DataManager.bSkillIng, deducts one item and closes the targeting UI right away, while the
    /// board change comes later.
    /// </summary>
    public void KillCandy(GameObject CandyObj)
    {
        if (CandyObj)
        {
            CandyObj _candy = CandyObj.GetComponent<CandyObj>();
            if (_candy == null) return;

            int type = int.Parse(DataManager.Instance.dDataGameObj[_candy.candy.Key]["type"]);
            if (type >= 47 && type <= 52) type -= 46;

            if (type > 11 || type == 7)
            {
                CandyObj = null;
                bskill_spoon_Switch = false;
                return;
            }

            // The dropper and cream are stricter: after folding, only types up to 6 pass, because
            // 8–11 are refused here and 7 is refused above.
            if (put_SkillType == Put_SkillType.skill_dropper || put_SkillType == Put_SkillType.skill_cream)
            {
                if (type > 7)
                {
                    CandyObj = null;
                    bskill_spoon_Switch = false;
                    return;
                }
            }

			// Spoon: the tool appears 1 unit above the click at z -4. The candy is destroyed only
			// when the Spine "use" event fires, so bSkillIng stays true until then.
			if (put_SkillType == Put_SkillType.skill_spoon) {
				Singleton<DataManager>.Instance.GAEvent ("Level:BuySpoon:Level_" + DataManager.iSelectNowLv);
				DataManager.bSkillIng = true;
				DelSkillConut (put_SkillType);
				_skill_spoon = Instantiate (skill_spoon) as GameObject;
				_skill_spoon.transform.SetParent (this.transform, false);
				Vector3 mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				_skill_spoon.transform.localPosition = new Vector3 (mp.x, mp.y + 1, -4.0f);
				CloseSkill ();

				SkeletonAnimation skillspoon = _skill_spoon.GetComponent<SkeletonAnimation> ();
				skillspoon.Initialize (true);
				skillspoon.state.SetAnimation (0, "use", false);
				// On the "use" event: the challenge counter advances, the sound plays, the burst
				// appears at the candy with z forced to 0, a score bubble worth iCandyBase is
				// shown, and the candy is destroyed with a 2-second drop time.
				skillspoon.state.Event += delegate(Spine.AnimationState state, int trackIndex, Spine.Event e) {
					if (e.Data.Name == "use") {
						Singleton<DataManager>.Instance.SetChallenge ("useskill", 1);
						SoundController.Sound.playNow ("item_spoon");
						GameObject par_ssp = Instantiate (par_skill_spoon) as GameObject;
						par_ssp.transform.SetParent (this.transform, false);
						par_ssp.transform.position = new Vector3 (_candy.transform.position.x, _candy.transform.position.y, 0);
						Destroy (par_ssp, 2.0f);

						EffectSpawner.spawn.CreateScoreBubble ((int)_candy.candy.Position.x, (int)_candy.candy.Position.y, CalcScore.Instance.iCandyBase, _candy.candy.CandyType);
						_candy.candy.Destroy_Drop_Time = 2.0f;
						_candy.Destroy ();
						bskill_spoon_Switch = false;
						DataManager.bSkillIng = false;
					}

				};

				// At animation end, the spoon object is destroyed and both flags are cleared
				// again. This clears them at the end whether or not the "use" event ran.
				skillspoon.state.End += delegate(Spine.AnimationState state, int trackIndex) {
					Destroy (_skill_spoon);
					bskill_spoon_Switch = false;
					DataManager.bSkillIng = false;
					
				};
			} else if (put_SkillType == Put_SkillType.skill_cream) {
				Singleton<DataManager>.Instance.GAEvent("Level:BuyPaint:Level_"+DataManager.iSelectNowLv);
				DataManager.bSkillIng = true;
				DelSkillConut (put_SkillType);
				_skill_spoon = Instantiate (skill_cream) as GameObject;
				_skill_spoon.transform.SetParent (this.transform, false);
				Vector3 mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				_skill_spoon.transform.localPosition = new Vector3 (mp.x, mp.y + 0.8f, -4.0f);
				CloseSkill ();
				SkeletonAnimation skillspoon = _skill_spoon.GetComponent<SkeletonAnimation> ();
				skillspoon.Initialize (true);
				skillspoon.state.SetAnimation (0, "use", false);
				SoundController.Sound.playNow ("item_spray");
				skillspoon.state.End += delegate (Spine.AnimationState state, int trackIndex) {
					GameObject par_ssp = Instantiate (par_skill_spoon) as GameObject;
					par_ssp.transform.SetParent (this.transform, false);
					par_ssp.transform.position = new Vector3 (_candy.transform.position.x, _candy.transform.position.y, 0);
					Destroy (par_ssp, 2.0f);
					_candy.ChangeToSkill_daoju (GetRSkill (), true);
					_candy.gameObject.transform.DOScale (1.2f, 0.3f);
					_candy.gameObject.transform.DOScale (1f, 0.3f).SetDelay (0.3f);
					Destroy (_skill_spoon);
					bskill_spoon_Switch = false;
					StartCoroutine (IESkillOver ());
				};
			} else if (put_SkillType == Put_SkillType.skill_brush) {
				Singleton<DataManager>.Instance.GAEvent("Level:BuyBrush:Level_"+DataManager.iSelectNowLv);
				DataManager.bSkillIng = true;
				DelSkillConut (put_SkillType);
				KillCandy_Cross ((int)_candy.candy.Position.x, (int)_candy.candy.Position.y);
				CloseSkill ();
			} else if (put_SkillType == Put_SkillType.skill_xipai) {
				Singleton<DataManager>.Instance.GAEvent("Level:BuyRefresh:Level_"+DataManager.iSelectNowLv);
				DataManager.bSkillIng = true;
				DelSkillConut (put_SkillType);
				PassLevel.action.StartCheckStalemate (false);
				CloseSkill ();
			} else if (put_SkillType == Put_SkillType.skill_dropper) {
				Singleton<DataManager>.Instance.GAEvent("Level:BuyDropper:Level_"+DataManager.iSelectNowLv);
				DataManager.bSkillIng = true;
				DelSkillConut (put_SkillType);
				_skill_spoon = Instantiate (skill_dropper) as GameObject;
				_skill_spoon.transform.SetParent (this.transform, false);
				Vector3 mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				oldSkillClick = mp;
				_skill_spoon.transform.localPosition = new Vector3 (mp.x, mp.y + 0.8f, -4.0f);
				CloseSkill ();

				SkeletonAnimation skillspoon = _skill_spoon.GetComponent<SkeletonAnimation> ();
				skillspoon.Initialize (true);
				skillspoon.state.SetAnimation (0, "use", false);
				SoundController.Sound.playNow ("item_straw");
				skillspoon.state.Event += delegate(Spine.AnimationState state, int trackIndex, Spine.Event e) {
					if (e.Data.Name == "use") {
						EffectSpawner.spawn.Createskill_dropper (_candy);	
						HideAllSkillBg ();
					}
				};
				skillspoon.state.End += delegate(Spine.AnimationState state, int trackIndex) {
					
				};
			}
        }
    }

    /// <summary>
    /// Fixed 2-second delay after the cream conversion before skill input is treated as finished.
    /// </summary>
    IEnumerator IESkillOver()
    {
        yield return new WaitForSeconds(2.0f);
        DataManager.bSkillIng = false;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so sum runs from 1 to 99. That gives 24
    /// values for H, 25 for V, 30 for L and 20 for T. For example, a roll of 60 returns L_SKILL.
    /// </summary>
    public SkillType GetRSkill()
    {
        int sum = UnityEngine.Random.Range(1, 100);
        if (sum < 25)
        {
            return SkillType.H_SKILL;
        }
        else if (sum < 50)
        {
            return SkillType.V_SKILL;
        }
        else if (sum < 80)
        {
            return SkillType.L_SKILL;
        }
        else
        {
            return SkillType.T_SKILL;
        }

    }

    /// <summary>
    /// Deducts one stored use of the item, refreshes its icon and resets the double-hit sound
    /// counter to 0. It runs before the tool's effect plays.
    /// </summary>
    public void DelSkillConut(Put_SkillType put_SkillType)
    {
        Singleton<UserManager>.Instance.DelSkillConut(put_SkillType);
        GamePanelUI.action.ResetSkillIcon(put_SkillType);

        SoundController.Sound.bdoubleHit = 0;
    }
    //飞干冰
    public IEnumerator DropperFlyCandy(CandyObj candy)
    {
        // A PDB barrier under the source candy sets mislaying, which is passed on to every fly
        // effect.
        bool mislaying = false;
        if (GribSpawner.spawn.BarrierArray[(int)candy.candy.Position.x, (int)candy.candy.Position.y]
         && GribSpawner.spawn.BarrierArray[(int)candy.candy.Position.x, (int)candy.candy.Position.y].barrier.Key == "PDB")
        {
            mislaying = true;
        }
        // The source key is captured once, so every match is compared against the original colour.
        string key = candy.candy.Key;
        int imergeScore = 0;
        // Uses the same matching rule as ShowDropper. Matches with CandyType above 6 and the
        // source cell itself are skipped. Each hit waits 0.03 seconds, so 10 matches launch over
        // 0.3 seconds.
        for (int col = 0; col < LevelManager.Instance.GribVisibleSize.width; col++)
        {
            for (int row = 0; row < LevelManager.Instance.GribVisibleSize.height; row++)
            {
                CandyObj mObj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(row, col);
                if (!mObj) continue;
                if (mObj.candy.Key == key
                    || (key == "A_B" && mObj.candy.Key == "A") || (key == "B_B" && mObj.candy.Key == "B")
                    || (key == "C_B" && mObj.candy.Key == "C") || (key == "D_B" && mObj.candy.Key == "D") || (key == "E_B" && mObj.candy.Key == "E") || (key == "F_B" && mObj.candy.Key == "F")
                     || (key == "A" && mObj.candy.Key == "A_B") || (key == "B" && mObj.candy.Key == "B_B")
                        || (key == "C" && mObj.candy.Key == "C_B") || (key == "D" && mObj.candy.Key == "D_B")  || (key == "E" && mObj.candy.Key == "E_B") || (key == "F" && mObj.candy.Key == "F_B")
                    )
                {
                    if (mObj.candy.CandyType > 6) continue;
                    if (candy.candy.Position.x == mObj.candy.Position.x && candy.candy.Position.y == mObj.candy.Position.y) continue;
                    yield return new WaitForSeconds(0.03f);
                    Vector3 pos = new Vector3(mObj.transform.position.x, mObj.transform.position.y, 0);

                    GameObject _par_skill_dropper = Instantiate(par_skill_dropper) as GameObject;
                    _par_skill_dropper.transform.SetParent(this.transform, false);
                    Skill_droper Skill_droperScript = _par_skill_dropper.GetComponent<Skill_droper>();
                    Skill_droperScript.SetStyle(mObj.candy.CandyType);
                    // Each particle starts at the stored click and curves through GetCenterPost's
                    // control point to the matched candy.
                    _par_skill_dropper.transform.position = new Vector3(oldSkillClick.x, oldSkillClick.y, 0);

                    Vector3 CenterPos = GetCenterPost(_par_skill_dropper.transform.position, pos, 2, true);
                    Vector3[] waypoints = new[] { _par_skill_dropper.transform.position, CenterPos, pos };

                    EffectSpawner.spawn.Skill_dropperFly(_par_skill_dropper, waypoints, mObj, pos, mislaying);
                    // Every flown-to candy adds iCandyBase, and the total is shown as one bubble
                    // at the source.
                    imergeScore += CalcScore.Instance.iCandyBase;
                }
            }

        }
        EffectSpawner.spawn.CreateScoreBubble((int)candy.candy.Position.x, (int)candy.candy.Position.y, imergeScore, candy.candy.CandyType);
        // After the last launch, the dropper tool is removed. Half a second later the source candy
        // is destroyed and both flags are cleared.
        Destroy(_skill_spoon);

        yield return new WaitForSeconds(0.5f);
        candy.candy.Destroy_Drop_Time = 2.0f;
        candy.Destroy();
        bskill_spoon_Switch = false;
        DataManager.bSkillIng = false;
    }

    //填充果冻
    public void Createpar_jam(CandyObj candyObj)
    {
        // Spawns a jam burst styled by the candy's type at the candy's position, removed after 2
        // seconds.
        GameObject _par_jam = Instantiate(par_jam) as GameObject;
        _par_jam.transform.SetParent(this.transform, false);
        skill_par_jam skill_par_jamsScript = _par_jam.GetComponent<skill_par_jam>();
        skill_par_jamsScript.SetStyle(candyObj.candy.CandyType);
        _par_jam.transform.position = candyObj.transform.position;
        Destroy(_par_jam, 2.0f);
    }

    public Vector3 GetCenterPost(Vector3 Start, Vector3 End, int r, bool _bOrientation)
    {
        // The r and _bOrientation arguments are overwritten. r is drawn from 2–9, and orientation
        // is true only when i lands on 11–14, which is 4 of its 10 values.
        r = UnityEngine.Random.Range(2, 10);
        int i = 0;
        i = UnityEngine.Random.Range(5, 15);
        if (i > 10)
            _bOrientation = true;
        else
            _bOrientation = false;

        // The control point is the midpoint pushed sideways by the half-vector rotated 90° and
        // divided by r. For example, Start (0,0), End (4,0), r 2 and orientation true give (2,1);
        // orientation false gives (2,-1).
        float XPos = 0, YPos = 0;
        float XCenter = (Start.x + End.x) / 2;
        float YCenter = (Start.y + End.y) / 2;
        XPos = XCenter - Start.x;
        YPos = YCenter - Start.y;
        float xposold = 0;
        xposold = XPos;
        if (_bOrientation == true)
        {
            XPos = YPos / r;
            YPos = -xposold / r;
        }
        else
        {
            XPos = -YPos / r;
            YPos = xposold / r;
        }

        XPos = XCenter - XPos;
        YPos = YCenter - YPos;
        return new Vector3(XPos, YPos, 0);
    }

    public void KillCandy_Cross(int x, int y)
    {
        // A PDB barrier at the target cell sets mislaying, which is passed to both sweeps.
        bool mislaying = false;
        if (GribSpawner.spawn.BarrierArray[x, y] != null && GribSpawner.spawn.BarrierArray[x, y].barrier.Key == "PDB")
        {
            mislaying = true;
        }
        Vector2 rowBugPos = new Vector2();
        Vector2 colBugPos = new Vector2();
        Vector2 rowBugEndPos = new Vector2();
        Vector2 colBugEndPos = new Vector2();
        // Four scans find the end pieces of the cross. rowBugPos is the first occupied cell along
        // x by ascending second index and rowBugEndPos is the last. colBugPos is the highest
        // occupied first index along y and colBugEndPos is the lowest. A line with no pieces
        // leaves its value at zero.
        for (int row = 0; row <= LevelManager.Instance.GribVisibleSize.width - 1; row++)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, row);
            if (!obj) continue;
            rowBugPos = obj.transform.position;
            break;
        }
        for (int column = LevelManager.Instance.GribVisibleSize.height - 1; column >= 0; column--)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, y);
            if (!obj) continue;
            colBugPos = obj.transform.position;
            break;
        }
        for (int row = LevelManager.Instance.GribVisibleSize.width - 1; row >= 0; row--)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, row);
            if (!obj) continue;
            rowBugEndPos = obj.transform.position;
            break;
        }

        for (int column = 0; column <= LevelManager.Instance.GribVisibleSize.height - 1; column++)
        {
            CandyObj obj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(column, y);
            if (!obj) continue;
            colBugEndPos = obj.transform.position;
            break;
        }

        // The brushes start 0.76 outside the first pieces, and their end points are pushed 0.76
        // past the last pieces, so each sweep covers the whole line.
        _skill_spoon = Instantiate(skill_brush) as GameObject;
        _skill_spoon.transform.SetParent(this.transform, false);
        _skill_spoon.transform.position = rowBugPos + new Vector2(-0.76f, 0);

        GameObject skill_cross = Instantiate(skill_brush) as GameObject;
        skill_cross.transform.SetParent(this.transform, false);
        skill_cross.transform.position = colBugPos + new Vector2(0, 0.76f);

        GameObject _Brush_Trailler = Instantiate(Brush_Trailler) as GameObject;
        _Brush_Trailler.transform.SetParent(skill_cross.transform, false);
        _Brush_Trailler.transform.localPosition = new Vector3(0, 0, -5);

        _Brush_Trailler = Instantiate(Brush_Trailler) as GameObject;
        _Brush_Trailler.transform.SetParent(_skill_spoon.transform, false);
        _Brush_Trailler.transform.localPosition = new Vector3(0, 0, -5);

        // Both sweeps start now, but each waits 0.8 seconds before removing anything, while
        // EffectSpawner moves the brushes.
        StartCoroutine(RowBrushCandy(x, y, mislaying));
        StartCoroutine(ColBrushCandy(x, y, mislaying));

        rowBugEndPos = rowBugEndPos + new Vector2(0.76f, 0);
        colBugEndPos = colBugEndPos + new Vector2(0, -0.76f);
        EffectSpawner.spawn.CreateSkill_brush(_skill_spoon, skill_cross, _skill_spoon.transform.position, skill_cross.transform.position, rowBugEndPos, colBugEndPos);

        HideAllSkillBg();
    }

    /// <summary>
    /// Walks the second index with the first fixed at x, bounded by width. GDFSQ cells are left
    /// alone. bgs1–bgs10 cells are not destroyed; instead, a bgdj1–bgdj3 top above them is removed.
    /// Every other piece is destroyed and scores iCandyBase.
    /// </summary>
    public IEnumerator ColBrushCandy(int x, int y, bool mislaying = false)
    {
        yield return new WaitForSeconds(0.8f);
        int index = 0; int imergeScore = 0;
        for (int col = 0; col < LevelManager.Instance.GribVisibleSize.width; col++)
        {

            CandyObj mObj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, col);
            if (!mObj) continue;

            if (mObj.candy.Key == "GDFSQ")//冻干震慑区
            {
                continue;
            }
            if (mObj.candy.Key == "bgs1" || mObj.candy.Key == "bgs2" || mObj.candy.Key == "bgs3" || mObj.candy.Key == "bgs4" || mObj.candy.Key == "bgs5" || mObj.candy.Key == "bgs6"
                || mObj.candy.Key == "bgs7" || mObj.candy.Key == "bgs8" || mObj.candy.Key == "bgs9" || mObj.candy.Key == "bgs10")//移除冻干壳
            {

                if ((TopObj)TopSpawner.spawn.TopObjArray.GetValue(x, col))
                {
                    TopObj top = (TopObj)TopSpawner.spawn.TopObjArray.GetValue(x, col);
                    if (top.top.Key == "bgdj1" || top.top.Key == "bgdj2" || top.top.Key == "bgdj3")
                    {
                        top.RemoveTopBySuo();
                    }
                }
            }
            else
            {
                if (mislaying == true)
                {
                    mObj.candy.islaying = true;
                }
                // Removal delay grows by 2.5 per destroyed piece; the third piece gets 5.
                mObj.candy.RemoveIndex = index * 2.5f;
                mObj.HideCellTips();
                mObj.Destroy();
                imergeScore += CalcScore.Instance.iCandyBase; index++;
            }

        }
        // This sweep clears bSkillIng. The bubble uses the CandyType of whatever object is at (x,
        // y) after the removals.
        DataManager.bSkillIng = false;
        CandyObj mObj_ = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, y);
        EffectSpawner.spawn.CreateScoreBubble(x, y, imergeScore, mObj_.candy.CandyType);
    }

    /// <summary>
    /// Walks the first index downward from height-1 with the second fixed at y. It follows the same
    /// skip and shell rules as ColBrushCandy, but scores iCandyCombo per piece and leaves bSkillIng
    /// alone.
    /// </summary>
    public IEnumerator RowBrushCandy(int x, int y, bool mislaying = false)
    {
        yield return new WaitForSeconds(0.8f);
        int index = 0;
        int imergeScore = 0;
        for (int row = LevelManager.Instance.GribVisibleSize.height - 1; row >= 0; row--)
        {
            CandyObj mObj = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(row, y);
            if (!mObj) continue;

            if (mObj.candy.Key == "GDFSQ")//冻干震慑区
            {
                continue;
            }

            if (mObj.candy.Key == "bgs1" || mObj.candy.Key == "bgs2" || mObj.candy.Key == "bgs3" || mObj.candy.Key == "bgs4" || mObj.candy.Key == "bgs5" || mObj.candy.Key == "bgs6"
                || mObj.candy.Key == "bgs7" || mObj.candy.Key == "bgs8" || mObj.candy.Key == "bgs9" || mObj.candy.Key == "bgs10")//移除冻干壳
            {
                if ((TopObj)TopSpawner.spawn.TopObjArray.GetValue(row, y))
                {
                    TopObj top = (TopObj)TopSpawner.spawn.TopObjArray.GetValue(row, y);
                    if (top.top.Key == "bgdj1" || top.top.Key == "bgdj2" || top.top.Key == "bgdj3")
                    {
                        top.RemoveTopBySuo();
                    }
                }
            }
            else
            {
                if (mislaying == true)
                {
                    mObj.candy.islaying = true;
                }
                mObj.HideCellTips();
                mObj.candy.RemoveIndex = index * 2.5f;
                mObj.Destroy();
                imergeScore += CalcScore.Instance.iCandyCombo;
                index++;
            }

        }
        CandyObj mObj_ = (CandyObj)CandySpawner.spawn.CandyObjArray.GetValue(x, y);
        EffectSpawner.spawn.CreateScoreBubble(x, y, imergeScore, mObj_.candy.CandyType);
    }

    /// <summary>
    /// ui动画
    /// </summary>
    private void OpenSkill()
    {
        // Lifts the canvas for the chosen tool, resets the hint timer and opens the skill panels.
        // Setting bskill_spoon last is what lets Update start tracking the pointer.
        GamePanelUI.action.LiftCanvas(put_SkillType);
        PassLevel.action.ResetNowbCheckTipTime();
        GameUI.action.OpenSkill();
        SkillBg.action.OpenSkill(false);
        GamePanelUI.action.OpenSkill(false);
        bskill_spoon_Switch = true;
        bskill_spoon = true;
    }

    /// <summary>
    /// Reverses OpenSkill and stops Update's targeting. It runs both on cancel and right after a
    /// tool is used, before the tool's animation has finished.
    /// </summary>
    public void CloseSkill()
    {
        GamePanelUI.action.RemoveCanvas(put_SkillType);
        PassLevel.action.ResetNowbCheckTipTime();
        GameUI.action.CloseSkill(true);
        SkillBg.action.CloseSkill(true,false);
        GamePanelUI.action.CloseSkill(true,false);
        bskill_spoon_Switch = false;
        bskill_spoon = false;

    }

    public void CreateSkill_spoon()
    {
        // While any tool is open, a new one cannot replace it. The type is stored before OpenSkill
        // because LiftCanvas reads it.
        if (bskill_spoon) return;
        put_SkillType = Put_SkillType.skill_spoon;

        OpenSkill();
        SkillBg.action.ShowSkillIcon(put_SkillType);

    }
    public void Createskill_dropper()
    {
        // Same guard and order as the spoon, selecting the dropper.
        if (bskill_spoon) return;
        put_SkillType = Put_SkillType.skill_dropper;

        OpenSkill();
        SkillBg.action.ShowSkillIcon(put_SkillType);

    }
    public void Createskill_xipai()
    {
        // Same guard and order, selecting the shuffle.
        if (bskill_spoon) return;
        put_SkillType = Put_SkillType.skill_xipai;

        OpenSkill();
        SkillBg.action.ShowSkillIcon(put_SkillType);

    }
    public void Createskill_cream()
    {
        // Same guard and order, selecting the cream.
        if (bskill_spoon) return;
        put_SkillType = Put_SkillType.skill_cream;

        OpenSkill();
        SkillBg.action.ShowSkillIcon(put_SkillType);

    }
    public void Createskill_brush()
    {
        // Same guard and order, selecting the brush.
        if (bskill_spoon) return;
        put_SkillType = Put_SkillType.skill_brush;

        OpenSkill();
        SkillBg.action.ShowSkillIcon(put_SkillType);

    }

}
