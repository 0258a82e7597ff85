/*
 * A palette button in the level editor. initObj stores the key and type and sets the Image sprite
 * from the same tables and sprite lists the board objects use. SelectObj passes the button to
 * LevelEditor.SelectObj. Unlike EditorObj, it reads the skill table only for SKILL and does no
 * positioning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class EditorSelectObj : MonoBehaviour
{
	public EditorObjType mEditorObjType;

	public Image sp;

	public string key;

    public int Index;

    public int TopIndex;
    // Use this for initialization
    void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void initObj (EditorObjType type, string _key, int index = 0)
	{
		key = _key;
		// sp is public but reassigned here from this object's Image.
		sp = GetComponent<Image> ();
		mEditorObjType = type;
        
        // Unknown SUB keys leave the sprite as it was.
        if (type == EditorObjType.SUB)
        {
            if (key == "X")
            {
                sp.sprite = LevelEditor.levelEditor.SubSprite[0];
            }
            else if (key == "W")
            {
                sp.sprite = LevelEditor.levelEditor.SubSprite[1];
            }
            else if (key == "E")
            {
                sp.sprite = LevelEditor.levelEditor.SubSprite[2];
            }
            else if (key == "N")
            {
                sp.sprite = LevelEditor.levelEditor.SubSprite[3];
            }
            else if (key == "K")
            {
                sp.sprite = LevelEditor.levelEditor.SubSprite[4];
            }
        }
        else  if (type == EditorObjType.OBJ) {
			// The table's type field is 1-based; OBJ and OBJDROP read it the same way.
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameObj [key] ["type"]);

			sp.sprite = GameController.Instance.CandySprite [type1 - 1];
		} else if (type == EditorObjType.OBJDROP) {
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameObj [key] ["type"]);
			sp.sprite = GameController.Instance.CandySprite [type1 - 1];
		} else if (type == EditorObjType.ICE) {
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataIce [key] ["resType"]);
			// resType 0 sets no sprite, so index -1 is never used.
			if (type1 != 0) {
				sp.sprite = GameController.Instance.IceSprite [type1 - 1];
			}
		} else if (type == EditorObjType.SKILL) {

			int Skilltype = int.Parse (Singleton<DataManager>.Instance.dDataSkill [key] ["SkillType"]);
			int Candytype = int.Parse (Singleton<DataManager>.Instance.dDataSkill [key] ["CandyType"]);

			// The tests are separate ifs, but each compares the same value, so at most one sprite
			// is set; any type other than 1, 2, 3, 4 or 7 sets none.
			if (Skilltype != 0) {
				//横向    

				if (Skilltype == 1) {
					sp.sprite = GameController.Instance.Skill_H [Candytype-1];
				}
				//纵向  

				if (Skilltype == 2) {

					sp.sprite = GameController.Instance.Skill_V [Candytype-1];
				}
				//地雷  

				if (Skilltype == 3) {
					sp.sprite = GameController.Instance.Skill_L [Candytype-1];
				}
				//TNT轰炸          
				if (Skilltype == 4) {
					sp.sprite = GameController.Instance.Skill_T [Candytype-1];
				}
				//止动
				if (Skilltype == 7) {

					sp.sprite = GameController.Instance.CandySprite [Candytype-1];

				}
			}
		} else if (type == EditorObjType.TRANSFER) {
			// TRANSFER sprites come from LevelEditor, not GameController.
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameTransfer [key] ["type"]);

			sp.sprite = LevelEditor.levelEditor.TransferSprite [type1 - 1];


		} else if (type == EditorObjType.TRANSFER2) {
            // Any key other than Q or Z gets the third sprite.
            if (key == "Q")
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[0];
            }
            else if (key == "Z")
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[1];
            }
            else
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[2];
            }
        } else if (type == EditorObjType.BARRIER) {
			// Barrier types are 1-based too.
			int type1 = int.Parse (Singleton<DataManager>.Instance.dDataGameBarrier [key] ["type"]);

			sp.sprite = GameController.Instance.BarrierSprite [type1 - 1];
		} else if (type == EditorObjType.TOP) {
            if (key == "topQ")
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[0];
            }
            else if (key == "topZ")
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[1];
            }
            else if (key == "topQC")
            {
                sp.sprite = LevelEditor.levelEditor.TransferSprite2[2];
            }
            else
            {
                // Index is updated only on this path, so topQ, topZ and topQC keep the previous
                // Index.
                sp.sprite = LevelEditor.levelEditor.TopSprite[index];
                Index = index;
            }
            
        }
	}

	/// <summary>
	/// Hands this button, with its key, type and Index, to LevelEditor.SelectObj.
	/// </summary>
	public void SelectObj ()
	{
		LevelEditor.levelEditor.SelectObj (this);
	}
}
