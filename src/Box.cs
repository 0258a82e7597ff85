/*
 * Shows a goal box whose sprite moves from empty through in-progress to finished as its remaining
 * count falls. SetBoxStyle must run first. It reads the object's type from a DataManager table
 * chosen by the object kind, sets the empty sprite, and stores the type and kind in
 * iCandyTypeRemember and objTypeRemember. Each later CheckBoxStyle call uses those stored values
 * with the remaining and total counts. It spawns an effect prefab and swaps the sprite according
 * to percent progress. Tiger levels use the dish sprite arrays and lower thresholds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class Box : MonoBehaviour {

	public GameObject PBox;
	public Sprite LNullDishBox;
	/// <summary>
	/// In tiger levels, CheckBoxStyle indexes this and LOverDishBox with the stored type minus one.
	/// Types 42 and 44 use fixed slots 23 and 24 instead.
	/// </summary>
	public Sprite[] LUnderwaDishBox;
	public Sprite[] LOverDishBox;
	/// <summary>
	/// On tiger levels this is indexed by the stored type minus one when the count reaches zero.
	/// SetBoxStyle clamps tiger types above 6 to 7, so a type-7 order needs a seventh entry.
	/// </summary>
	public Sprite[] LOverBoxForDish; //!< 添加老虎关卡订单箱子的表现

	/// <summary>
	/// Candy indexing used by SetBoxStyle: types 35 to 40 use slots 0 to 5, type 42 uses slot 23,
	/// type 44 uses slot 24, and any other type uses type minus one.
	/// </summary>
	public Sprite[] LNullBox;
	public Sprite[] LUnderwayBox;
	public Sprite[] LOverBox;

	//Barrier 高岗岩石
	public Sprite[] LBarrNullBox;
	public Sprite[] LBarrUnderwayBox;
	public Sprite[] LBarrOverBox;
	// TOP 千层奶油
	public Sprite[] LTOPNullBox;
	public Sprite[] LTOPUnderwayBox;
	public Sprite[] LTOPOverBox;
	//ice 途中冰块
	public Sprite[] LICENullBox;
	public Sprite[] LICEUnderwayBox;
	public Sprite[] LICEOverBox;

	/// <summary>
	/// Written by SetBoxStyle. CheckBoxStyle uses it to choose between the candy, barrier, top and
	/// ice array families.
	/// </summary>
	public ObjType objTypeRemember;
	/// <summary>
	/// Sprite for a finished box outside tiger levels, whatever the stored type.
	/// </summary>
	public Sprite OverBox;

	/// <summary>
	/// Holds the type after SetBoxStyle remaps it, so candy type 37 is stored as 3. CheckBoxStyle
	/// then indexes slot 2 of every candy array for it.
	/// </summary>
	private int iCandyTypeRemember;

	/// <summary>
	/// 播放动画
	/// </summary>
	public bool IsShaking { get; set; }

	private void Start() {
		// The box starts hidden, and its appearance is left to BaseUIAnimation.BoxCreateAnimation.
		gameObject.SetActive(false);

		//播放箱子出现的动画
        BaseUIAnimation.action.BoxCreateAnimation(gameObject);
	}

	public GameObject ParUI_Box;
	public GameObject parUI_box_end;

	/// <summary>
	/// Rearmed by SetNumberSum and cleared the first time tiger progress reaches 50 percent, so it
	/// marks only the first crossing per round.
	/// </summary>
	private bool role_boss_tiger_get = true;
	/// <summary>
	/// 设置箱子初始值
	/// </summary>
	/// <param name="iNumber">箱子还须消除的数量</param>
	public void SetNumberSum(int iNumber) {

		// The body only rearms the tiger flag.
		role_boss_tiger_get = true;
	}

	/// <summary>
	/// 设置箱子剩余数量
	/// </summary>
	/// <param name="iNumber">箱子还须消除的数量</param>
	/// <param name="iNumberSum">箱子还总共需消除的数量</param>
	public void CheckBoxStyle(int iNumber, int iNumberSum) {
		// Zero remaining means the goal is done. This path spawns the end effect instead of the
		// progress effect and sets the finished sprite.
		if (iNumber == 0) {
			var obj = Instantiate(parUI_box_end);
			// SetParent with worldPositionStays false keeps the prefab's local layout under the
			// box, and the zero local position then centres it.
			obj.transform.SetParent(transform, false);
			obj.transform.localPosition = new Vector3(0, 0, 0);
			BaseUIAnimation.action.effectsBox(obj);

            if (LevelManager.Instance.levelTpye == LevelsType.TIGER)
            {
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBoxForDish[iCandyTypeRemember - 1];
            }
            else
            {
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = OverBox;
            }
        } else {
			var obj = Instantiate(ParUI_Box);
			obj.transform.SetParent(transform, false);
			obj.transform.localPosition = new Vector3(0, 0, 0);
			BaseUIAnimation.action.effectsBox(obj);

            if (LevelManager.Instance.levelTpye == LevelsType.TIGER)
            {
                // Progress is (total minus remaining) divided by total, as a percentage. The float
                // cast avoids integer division. Example: total 20 and remaining 9 give 11/20,
                // which is 55 percent, so the flag is cleared.
                if ((iNumberSum - iNumber) / (float)iNumberSum * 100 >= 50)
                {
                    if (role_boss_tiger_get)
                    {
                        role_boss_tiger_get = false;
                    }
                }

                // Tiger thresholds: 31 percent or more shows the over dish sprite, and 10 to 31
                // percent shows the underway dish sprite after BoxChangeAnimation. Below 10
                // percent the sprite is left alone. Only candy goals change sprite here. Example:
                // total 10 and remaining 8 give 20 percent, which is underway.
                if ((iNumberSum - iNumber) / (float)iNumberSum * 100 >= 31)
                {
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if( iCandyTypeRemember == 42 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[23]; 
                        }
                        else
                        if( iCandyTypeRemember == 44 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[24]; 
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverDishBox[iCandyTypeRemember - 1];                     
                        }
                    }
                }
                else if ((iNumberSum - iNumber) / (float)iNumberSum * 100 >= 10)
                {
                    BoxChangeAnimation();
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if( iCandyTypeRemember == 42 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[23]; 
                        }
                        else
                        if( iCandyTypeRemember == 44 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[24]; 
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwaDishBox[iCandyTypeRemember - 1];                     
                        }

                    }
                }
            }
            else
            {
                // Outside tiger levels, only 90 percent or more counts as over. Every lower value
                // takes the underway branch. Example: total 10 with remaining 1 gives 90 percent,
                // which is over, while remaining 2 gives 80 percent, which is underway.
                if ((iNumberSum - iNumber) / (float)iNumberSum * 100 >= 90)
                {
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if( iCandyTypeRemember == 42 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[23];
                        }else
                        if( iCandyTypeRemember == 44 )
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LOverBox[iCandyTypeRemember - 1];
                        }
                    }
                    else if (objTypeRemember == ObjType.BARRIER)
                    {
                        // Barrier, top and ice goals have no special slots and always index their
                        // type minus one.
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrOverBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.TOP)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPOverBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.ICE)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICEOverBox[iCandyTypeRemember - 1];
                    }
                }
                else
                {
                    BoxChangeAnimation();
                    if (objTypeRemember == ObjType.CANDY)
                    {
                        if( iCandyTypeRemember == 42 )
                        {                    
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[23];
                        }
                        else
                        if( iCandyTypeRemember == 44 )
                        {                    
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[24];
                        }
                        else
                        {
                            PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LUnderwayBox[iCandyTypeRemember - 1];
                        }
                    }
                    else if (objTypeRemember == ObjType.BARRIER)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrUnderwayBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.TOP)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPUnderwayBox[iCandyTypeRemember - 1];
                    }
                    else if (objTypeRemember == ObjType.ICE)
                    {
                        PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICEUnderwayBox[iCandyTypeRemember - 1];
                    }
                }
            }
		}
	}

	void Update () {
	}

	/// <summary>
	/// Must run before CheckBoxStyle, because it sets the type and kind that CheckBoxStyle reads.
	/// int.Parse throws if the table value is not a number.
	/// </summary>
	public void SetBoxStyle(string iBoxType, ObjType objType) {
		int iCandyType = 0;

		if(objType == ObjType.CANDY) {
			iCandyType = int.Parse(DataManager.Instance.dDataGameObj[iBoxType]["type"]);

            if (LevelManager.Instance.levelTpye == LevelsType.TIGER)
            {
                // Tiger boxes always show LNullDishBox. The type is only clamped here, so types
                // above 6 share the seventh finished sprite later.
                if (iCandyType > 6)
                {
                    iCandyType = 7;
                }

                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullDishBox;
            }
            else if (iCandyType >= 35 && iCandyType <= 40)
            {
                // Maps 35 to 40 onto 1 to 6; for example, 38 becomes 4 and uses LNullBox[3]. The
                // mapped value is the one that gets stored.
                iCandyType = iCandyType - 34;
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[iCandyType - 1];
            }
            else if (iCandyType == 42)
            {
                // Types 42 and 44 stay unmapped, so CheckBoxStyle repeats the same slot 23 and
                // slot 24 special case.
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[23];
            }
            else if (iCandyType == 44)
            {
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[24];
            }
            else
            {
                PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LNullBox[iCandyType - 1];
            }
		}
		else if(objType == ObjType.BARRIER) {
			iCandyType = int.Parse(DataManager.Instance.dDataGameBarrier[iBoxType]["type"]);
			PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LBarrNullBox[iCandyType - 1];
		}
		else if(objType == ObjType.TOP) {
			iCandyType = int.Parse(DataManager.Instance.dDataGameTop[iBoxType]["type"]);			
			PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LTOPNullBox[iCandyType - 1];
		}
		else if(objType == ObjType.ICE) {
			// Ice entries are keyed by the resType column rather than type.
			iCandyType = int.Parse(DataManager.Instance.dDataIce[iBoxType]["resType"]);
			PBox.gameObject.GetComponent<SpriteRenderer>().sprite = LICENullBox[iCandyType - 1];
		}

		// Stored after every branch. For a kind not handled above, the type stays 0.
		iCandyTypeRemember = iCandyType;
		objTypeRemember = objType;
	}

	/// <summary>
	/// 箱子的错误闪动动画
	/// </summary>
	public void BoxChangeAnimation() {
	}

    /// <summary>
    ///当3不是盒子消除后播放的动画
    /// </summary>
    public void BoxShakeAnimation()
    {
    }

    /// <summary>
    /// 通关后箱子消失动画
    /// </summary>
    public void BoxPackageAnimation()
    {
    }
}
