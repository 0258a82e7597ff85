/*
 * A placed board cell in the level editor. InitObj records the key, index and (row, col), moves
 * the object to the grid position from DataManager, and picks a sprite for render from the table
 * or sprite list that matches the object type. Multi-cell pieces and ice read their shape, and ice
 * also its direction. GetImgPostion then offsets the sprite from the anchor cell. resetTop redraws
 * up to four overlay layers from TopSprite for keys containing "SZ".
 */
using System;
using UnityEngine;

public class EditorObj : MonoBehaviour
{
	/// <summary>
	/// x holds the row, y the column.
	/// </summary>
	public Vector2 Position;

	public GameObject render;
	public GameObject render2;
	public GameObject render3;
	public GameObject render4;

	public string Key;
	public int Index;

	public bool top1;
	public bool top2;
	public bool top3;
	public bool top4;

	/// <summary>
	/// Defaults used by GetImgPostion; InitObj overwrites shape for pieces and ice, and direction
	/// only for ice.
	/// </summary>
	public int shape = 1;
	public int direction = 1;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void InitObj (int row, int col, EditorObjType type, string key , int index = 0, bool bskill = false)
	{
		Key = key;
        Index = index;
		Position = new Vector2 (row, col);

		transform.localPosition = Singleton<DataManager>.Instance.GetPositionByRowCol (row, col);

		if (type == EditorObjType.SUB) {
			// Only these five keys set a sprite; any other SUB key keeps the prefab's sprite.
			if (key == "X") {
				render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.SubSprite [0];
			} else if (key == "W") {
				render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.SubSprite [1];
			} else if (key == "E") {
				render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.SubSprite [2];
			} else if (key == "N") {
				render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.SubSprite [3];
			} else if (key == "K") {
				render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.SubSprite [4];
			}
		} else if (type == EditorObjType.OBJ || type == EditorObjType.OBJDROP || type == EditorObjType.SKILL ) {

			// bskill, not the type, decides the table: a SKILL object with bskill false is read
			// from dDataGameObj. Both table fields are 1-based indexes into the sprite arrays.
			if (bskill) {
				
				int skilltype = int.Parse (Singleton<DataManager>.Instance.dDataSkill [key] ["SkillType"]);
				int candytype = int.Parse (Singleton<DataManager>.Instance.dDataSkill [key] ["CandyType"]);

				// Skill type 0, and any value not handled below, leaves the sprite unchanged.
				if (skilltype != 0) {
					//横向     


					if (skilltype == 1) {
						render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.Skill_H [candytype-1];
					}
					//纵向    
					else if (skilltype == 2) {

						render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.Skill_V [candytype-1];
					}
					//地雷  

					else if (skilltype == 3) {
						render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.Skill_L [candytype-1];
					}
					//TNT轰炸          
					else if (skilltype == 4) {
						render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.Skill_T [candytype-1];
					}
					//止动
					else if (skilltype == 7) {

						render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.CandySprite [candytype-1];

					}

				}
			} else {
				int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameObj [key] ["type"]);

				render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.CandySprite [type1 - 1];

				// Only shape is read here, so direction keeps its current value, 1 unless changed.
				shape = int.Parse (Singleton<DataManager>.Instance.dDataGameObj [key] ["shape"]);

				render.transform.localPosition = GetImgPostion ();
			}
		} else if (type == EditorObjType.TRANSFER) {
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameTransfer [key] ["type"]);
			render.GetComponent<SpriteRenderer> ().sprite = LevelEditor.levelEditor.TransferSprite [type1 - 1];

		} else if (type == EditorObjType.TRANSFER2) {
            // Keys other than Q and Z all use the third sprite.
            if (key == "Q")
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[0];
            } else if (key == "Z")
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[1];
            } else
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[2];
            }

        } else if (type == EditorObjType.ICE) {
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataIce [key] ["resType"]);
			render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.IceSprite [type1 - 1];
			// Direction and shape must be set before GetImgPostion, which reads them.
			direction = int.Parse (Singleton<DataManager>.Instance.dDataIce [key] ["direction"]);
			shape = int.Parse (Singleton<DataManager>.Instance.dDataIce [key] ["shape"]);

			render.transform.localPosition = GetImgPostion ();
		} else if (type == EditorObjType.BARRIER) {
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameBarrier [key] ["type"]);
			render.GetComponent<SpriteRenderer> ().sprite = GameController.Instance.BarrierSprite [type1 - 1];
		} else if (type == EditorObjType.TOP) {
            if (key == "topQ")
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[0];
            } else if (key == "topZ")
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[1];
            } else if (key == "topQC")
            {
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TransferSprite2[2];
            } else
            {
                // Other TOP keys use the caller's index directly into TopSprite.
                render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TopSprite[index];
            }
        }


	}

	/// <summary>
	/// Keys without "SZ" return before any field changes. Otherwise the flags are stored, all four
	/// layers are cleared, then each set flag draws its own sprite.
	/// </summary>
	public void resetTop (bool _top1, bool _top2, bool _top3, bool _top4 )
	{
		if (!Key.Contains ("SZ")) {
			return;
		}

        top1 = _top1;
        top2 = _top2;
        top3 = _top3;
        top4 = _top4;


		render.GetComponent<SpriteRenderer> ().sprite = null;
		render2.GetComponent<SpriteRenderer> ().sprite = null;
		render3.GetComponent<SpriteRenderer> ().sprite = null;
		render4.GetComponent<SpriteRenderer> ().sprite = null;

		int index = 0;

		// The checks run in order and a later match overrides an earlier one; a key with "SZ" but
		// none of these suffixes keeps base 0. Each base owns four consecutive sprites.
		if (Key.Contains ("SZ1")) {
			index = 26;
		}

		if (Key.Contains ("SZ2")) {
			index = 30;
		}

		if (Key.Contains ("SZ3")) {
			index = 34;
		}

		if (Key.Contains ("SZ4")) {
			index = 38;
		}

		if (Key.Contains ("SZB")) {
			index = 42;
		}


        if (top1)
        {
            // Layer n uses base + n - 1: for a key containing "SZ2" with top3 set, render3 gets
            // TopSprite[32].
            render.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TopSprite[index];
        }

        if (top2)
        {
            render2.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TopSprite[index + 1];
        }

        if (top3)
        {
            render3.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TopSprite[index + 2];
        }

        if (top4)
        {
            render4.GetComponent<SpriteRenderer>().sprite = LevelEditor.levelEditor.TopSprite[index + 3];
        }
	}

	/// <summary>
	/// Offset from the anchor cell in CandySzie units, right for +x and down for -y; unlisted
	/// shapes, shape 1 among them, give no offset.
	/// </summary>
	public Vector3 GetImgPostion ()
	{
		Vector3 pos = new Vector3 (0, 0, 0);
		if (shape == 2) {
			// Direction 1 takes the first branch; any other value takes the second.
			if (direction == 1) {
				pos = new Vector3 (0, -DataManager.CandySzie / 2, 0);
			} else {
				pos = new Vector3 (DataManager.CandySzie / 2, 0, 0);
			}
		} else if (shape == 4) {
			pos = new Vector3 (DataManager.CandySzie / 2, -DataManager.CandySzie /2, 0);

		} else if (shape == 6) {
			if (direction == 1) {
				pos = new Vector3 (DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
			} else {
				pos = new Vector3 (DataManager.CandySzie, -DataManager.CandySzie/2, 0);
			}
		} else if (shape == 8) {
			if (direction == 1) {
				// Shape 8 with direction 1 gives (CandySzie/2, -1.5·CandySzie); with direction 2
				// it gives (1.5·CandySzie, -CandySzie/2).
				pos = new Vector3 (DataManager.CandySzie / 2, -(DataManager.CandySzie + DataManager.CandySzie /2), 0);
			} else {
				pos = new Vector3 (DataManager.CandySzie + DataManager.CandySzie / 2,  -(DataManager.CandySzie/2), 0);
			}


		} else if (shape == 12) {
			if (direction == 1) {
				pos = new Vector3 (DataManager.CandySzie, -(DataManager.CandySzie + DataManager.CandySzie /2), 0);
			} else {
				pos = new Vector3 (DataManager.CandySzie + DataManager.CandySzie / 2, -DataManager.CandySzie, 0);
			}
		}


		return pos;
	}
}
