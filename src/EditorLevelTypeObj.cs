/*
 * One editable target slot. Select opens the picker and registers this slot as the receiver.
 * change stores the picked key, an optional count and an optional ID, then shows the key's candy
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLevelTypeObj : MonoBehaviour
{
	public EditorLevelTypeObjType mEditorLevelTypeObjType;

	public string Key;

	public int ObjNum;

    public int ObjID;


    public InputField numField;
    public InputField IDField;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void InitObj ()
	{
		
	}

    public void Select ()
    {
        EditorLevelType.mEditorLevelType.LevelSelect.SetActive(true);
        EditorLevelSelect.mEditorLevelSelect.levelTypeObj = this;
    }


	/// <summary>
	/// -1 means keep the current value; the key must exist in dDataGameObj or the sprite lookup
	/// throws, after Key is already set.
	/// </summary>
	public void change (string key , int _value = -1, int iPeople = -1)
	{

		mEditorLevelTypeObjType = EditorLevelTypeObjType.SELECT;
        Key = key;
		if (_value != -1) {
            ObjNum = _value;
            numField.text = ObjNum + "";
        }

        if (iPeople != -1)
        {
            ObjID = iPeople +1;
            IDField.text = ObjID + "";
        }


        Image sp = GetComponent<Image>();

        int type = int.Parse(Singleton<DataManager>.Instance.dDataGameObj[key]["type"]);
        sp.sprite = GameController.Instance.CandySprite[type - 1];


    }

  


}
