/*
 * Editor panel that builds rows of EditorLevelTypeObj slots for three target lists (dingdan,
 * laohu, mubiao) and fills them, or fixed fields, from LevelManager level data. Each builder
 * destroys the old slots of its list and allocates a new array sized by a count. It then
 * instantiates levelTypePrefab under the matching LevelEditor transform and places each slot on a
 * four-column grid. The plain builders take the count from an input field. The Load methods first
 * write the count from level data into that field, rebuild, then push each entry's key and value
 * into its slot with change. The static mEditorLevelType, set in Awake, lets picker tiles reach
 * LevelSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorLevelType : MonoBehaviour
{
	public static EditorLevelType mEditorLevelType;

	/// <summary>
	/// Count fields for the three lists; the builders parse them, and the Load methods overwrite
	/// them with counts from level data.
	/// </summary>
	public InputField inputDingDan;
	public InputField inputLaoHu;
    public InputField inputMubiao;

    /// <summary>
    /// Live slots of each list; a rebuild destroys them and replaces the array, so references to
    /// old elements don't survive a rebuild.
    /// </summary>
    public EditorLevelTypeObj[] dindanArray;
    public EditorLevelTypeObj[] laohuArray;
    public EditorLevelTypeObj[] mubiaoArray;

    /// <summary>
    /// Four fixed slots placed in the scene, filled by LoadLanData rather than built.
    /// </summary>
    public EditorLevelTypeObj inputLan1;
	public EditorLevelTypeObj inputLan2;
	public EditorLevelTypeObj inputLan3;
	public EditorLevelTypeObj inputLan4;

    /// <summary>
    /// Single-target fields filled by LoadDingdanData instead of building order slots.
    /// </summary>
    public InputField inputbinggan;
    public InputField inputxuegao;
    public InputField inputqiaokeli;

    public GameObject levelTypePrefab;

    /// <summary>
    /// Picker panel; EditorLevelTypeObj.Select shows it and a picked tile hides it.
    /// </summary>
    public GameObject LevelSelect; 

    GameObject ObjTmp;

	/// <summary>
	/// Wolf settings shown by LoadLanData: wolfHp, wolfbout, and the first ObjWolfSkill key and
	/// value.
	/// </summary>
	public InputField wolfLife;
	public InputField wolfHuihe;
    public InputField wolfSkill;
    public InputField wolfSkillNum;

    void Awake ()
	{
		mEditorLevelType = this;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void dingdan ()
	{

		// Non-numeric text makes int.Parse throw before any slot is destroyed; a negative count
		// throws at the array allocation below.
		int nums = int.Parse (inputDingDan.text);

        // The first build finds no earlier slots. Destroy is deferred to the end of the frame, so
        // old slots still exist while the new ones are made.
        if (dindanArray != null)
            for (int j = 0; j < dindanArray.Length; j++)
            {
                Destroy(dindanArray[j].gameObject);
            }

        dindanArray = new EditorLevelTypeObj[nums];

        for (int i = 0; i < dindanArray.Length; i++) {
            // SetParent with false keeps no world position, so the localPosition set below is in
            // dingdanTr's space.
            ObjTmp = Instantiate (levelTypePrefab);
            ObjTmp.transform.SetParent (LevelEditor.levelEditor.dingdanTr.transform, false);
            EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj> ();
            dindanArray [i] = mEditorLevelTypeObj;
            mEditorLevelTypeObj.InitObj ();

            if (i > 0) {
                // Four slots per row, 200 units apart and 100 units between rows: i = 5 gives
                // column 1, row 1, so (-150, -40); i = 0 lands at (-350, 60).
                ObjTmp.transform.localPosition = new Vector3 (-350 + 200 * (i % 4), 60 - 100 * (i/4), 0);
            } else {
                ObjTmp.transform.localPosition = new Vector3 (-350 + 200 * i, 60, 0);
            }

        }
    }


    public void laohu() 
	{

        // Same rebuild as dingdan, but under laohuTr.
        int nums = int.Parse(inputLaoHu.text);

        if (laohuArray != null)
        {
            for (int j = 0; j < laohuArray.Length; j++)
            {
                Destroy(laohuArray[j].gameObject);
            }
        }

        laohuArray = new EditorLevelTypeObj[nums];

        for (int i = 0; i < laohuArray.Length; i++)
        {
            ObjTmp = Instantiate(levelTypePrefab);
            ObjTmp.transform.SetParent(LevelEditor.levelEditor.laohuTr.transform, false);
            EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj>();
            laohuArray[i] = mEditorLevelTypeObj;
            mEditorLevelTypeObj.InitObj();

            if (i > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * (i % 4), 60 - 100 * (i / 4), 0);

            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * i, 60, 0);
            }

        }
    }



    public void mubiao()
    {

        // Same rebuild again, under mubiaoTr.
        int nums = int.Parse(inputMubiao.text);

        if (mubiaoArray != null)
        {
            for (int j = 0; j < mubiaoArray.Length; j++)
            {
                Destroy(mubiaoArray[j].gameObject);
            }
        }


        mubiaoArray = new EditorLevelTypeObj[nums];

        for (int i = 0; i < mubiaoArray.Length; i++)
        {
            ObjTmp = Instantiate(levelTypePrefab);
            ObjTmp.transform.SetParent(LevelEditor.levelEditor.mubiaoTr.transform, false);
            EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj>();
            mubiaoArray[i] = mEditorLevelTypeObj;
            mEditorLevelTypeObj.InitObj();

            if (i > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * (i % 4), 60 - 100 * (i / 4), 0);

            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * i, 60, 0);
            }

        }
    }






    public void LoadData ()
	{

	}

    public void LoadDingdanData ()
	{


        // A single target fills one of three fixed input fields keyed by "CO1" or the floor's "GD"
        // (both counts are typed in inputbinggan), "A_1_1" or "CHO". Any other single key that is
        // not a piece is ignored; a single piece goes to the order slots.
        if (Singleton<LevelManager>.Instance.ObjTarget.Count == 1 && (Singleton<LevelManager>.Instance.ObjTarget[0].key == "CHO" || !Singleton<DataManager>.Instance.dDataGameObj.ContainsKey(Singleton<LevelManager>.Instance.ObjTarget[0].key)))
        {
            if (Singleton<LevelManager>.Instance.ObjTarget[0].key == "CO1" || Singleton<LevelManager>.Instance.ObjTarget[0].key == "GD") {

                inputbinggan.text = Singleton<LevelManager>.Instance.ObjTarget[0].value +"";

            }
            else if (Singleton<LevelManager>.Instance.ObjTarget[0].key == "A_1_1") {

                inputxuegao.text = Singleton<LevelManager>.Instance.ObjTarget[0].value + "";

            }
            else if (Singleton<LevelManager>.Instance.ObjTarget[0].key == "CHO") {

                inputqiaokeli.text = Singleton<LevelManager>.Instance.ObjTarget[0].value + "";

            }
        }
        else
        {
            // The count is written into the field and parsed back, so the field shows how many
            // slots were built and a later dingdan call rebuilds the same count.
            inputDingDan.text = Singleton<LevelManager>.Instance.ObjTarget.Count + "";

            int nums = int.Parse(inputDingDan.text);

            if (dindanArray != null)
                for (int j = 0; j < dindanArray.Length; j++)
                {
                    Destroy(dindanArray[j].gameObject);
                }

            dindanArray = new EditorLevelTypeObj[nums];

            for (int i = 0; i < dindanArray.Length; i++)
            {
                ObjTmp = Instantiate(levelTypePrefab);
                ObjTmp.transform.SetParent(LevelEditor.levelEditor.dingdanTr.transform, false);
                EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj>();
                dindanArray[i] = mEditorLevelTypeObj;
                mEditorLevelTypeObj.InitObj();

                if (i > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 200 * (i % 4), 60 - 100 * (i / 4), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 200 * i, 60, 0);
                }

                // ObjTargetPeople is indexed in step with ObjTarget, so it needs at least as many
                // entries; change stores the people value plus one, so 0 shows as ID 1.
                mEditorLevelTypeObj.change(Singleton<LevelManager>.Instance.ObjTarget[i].key, Singleton<LevelManager>.Instance.ObjTarget[i].value, (int)Singleton<LevelManager>.Instance.ObjTargetPeople[i].value);
            }

        }
    }


    public void LoadLaoHuData ()
	{
        // Counts come from ObjTarget, the same list LoadDingdanData reads, and slots go under
        // laohuTr.
        inputLaoHu.text = Singleton<LevelManager>.Instance.ObjTarget.Count + "";

        int nums = int.Parse(inputLaoHu.text);


        if (laohuArray != null)
        {
            for (int j = 0; j < laohuArray.Length; j++)
            {
                Destroy(laohuArray[j].gameObject);
            }
        }

        laohuArray = new EditorLevelTypeObj[nums];

        for (int i = 0; i < laohuArray.Length; i++)
        {
            ObjTmp = Instantiate(levelTypePrefab);
            ObjTmp.transform.SetParent(LevelEditor.levelEditor.laohuTr.transform, false);
            EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj>();
            laohuArray[i] = mEditorLevelTypeObj;
            mEditorLevelTypeObj.InitObj();

            if (i > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * (i % 4), 60 - 100 * (i / 4), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * i, 60, 0);
            }

           

            // -1 as the people argument leaves the ID field untouched.
            mEditorLevelTypeObj.change(Singleton<LevelManager>.Instance.ObjTarget[i].key, Singleton<LevelManager>.Instance.ObjTarget[i].value , -1);

        }
    }

    public void LoadLanData ()
	{
		// Needs at least one ObjWolfSkill entry and four ObjWolfTarget entries; fewer make the
		// indexing throw.
		wolfLife.text = Singleton<LevelManager>.Instance.wolfHp + "";
		wolfHuihe.text = Singleton<LevelManager>.Instance.wolfbout + "";

        wolfSkill.text = Singleton<LevelManager>.Instance.ObjWolfSkill[0].key + "";
        wolfSkillNum.text = Singleton<LevelManager>.Instance.ObjWolfSkill[0].value + "";






        // Index i picks inputLan1 to inputLan4 in order; change gets no people value, so only key
        // and number are set.
        for (int i = 0; i < 4; i++) {

			EditorLevelTypeObj mEditorLevelTypeObj;
			if (i == 0) {
                mEditorLevelTypeObj = inputLan1.GetComponent<EditorLevelTypeObj>();
            } else if (i == 1) {
                mEditorLevelTypeObj = inputLan2.GetComponent<EditorLevelTypeObj>();
            } else if (i == 2) {
                mEditorLevelTypeObj = inputLan3.GetComponent<EditorLevelTypeObj>();
            } else {
                mEditorLevelTypeObj = inputLan4.GetComponent<EditorLevelTypeObj>();
            }


            mEditorLevelTypeObj.change(Singleton<LevelManager>.Instance.ObjWolfTarget[i].key, Singleton<LevelManager>.Instance.ObjWolfTarget[i].value);
        }
    }

	public void Loadmubiao ()
	{

        // Slot count follows gemSpawnChance, and each entry's key and value fill one slot.
        inputMubiao.text = Singleton<LevelManager>.Instance.gemSpawnChance.Count + "";

        int nums = int.Parse(inputMubiao.text);


        if (mubiaoArray != null)
        {
            for (int j = 0; j < mubiaoArray.Length; j++)
            {
                Destroy(mubiaoArray[j].gameObject);
            }
        }

        mubiaoArray = new EditorLevelTypeObj[nums];

        for (int i = 0; i < mubiaoArray.Length; i++)
        {
            ObjTmp = Instantiate(levelTypePrefab);
            ObjTmp.transform.SetParent(LevelEditor.levelEditor.mubiaoTr.transform, false);
            EditorLevelTypeObj mEditorLevelTypeObj = ObjTmp.GetComponent<EditorLevelTypeObj>();
            mubiaoArray[i] = mEditorLevelTypeObj;
            mEditorLevelTypeObj.InitObj();

            if (i > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * (i % 4), 60 - 100 * (i / 4), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 200 * i, 60, 0);
            }

            // As in LoadLaoHuData, -1 skips the ID field.
            mEditorLevelTypeObj.change(Singleton<LevelManager>.Instance.gemSpawnChance[i].key, Singleton<LevelManager>.Instance.gemSpawnChance[i].value,-1);
               

        }
    }

}
