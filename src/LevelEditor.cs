/*
 * Runs a grid level editor in a Unity scene. Awake fills the palette panels with one
 * EditorSelectObj per entry of the DataManager tables. SelectObj copies a clicked palette entry
 * onto the brush object editorObj, and Update paints that brush onto the cell under the held left
 * mouse button. The board is held as parallel [row, col] arrays of EditorObj, one per layer (sub,
 * candy, candy drop, top, barrier, two belt layers, ice), plus a bool array of skill flags, all
 * sized from mapH (rows) and mapV (columns). CreateMap must run before painting or saving, because
 * it creates those arrays and clears the previous grid through reset. LoadLevel rebuilds each
 * layer from LevelManager's '#'-separated cell strings, and SaveLevel writes the same arrays back
 * as those strings inside a JSON level file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level editor.
/// </summary>
public class LevelEditor : MonoBehaviour
{
    /// <summary>
    /// Read only by changeType, which shows the palette panel whose name matches the selected
    /// option text exactly.
    /// </summary>
    public Dropdown dropdown;
    /// <summary>
    /// Read only by deleteLevelData, which uses the same option texts as changeType to choose the
    /// layer to clear.
    /// </summary>
    public Dropdown dropdown2;
    /// <summary>
    /// Read by changeLevelType to show an input panel, and by SaveLevel to pick both the saved
    /// levelTpye number and the shape of the Objective block.
    /// </summary>
    public Dropdown leveldropdown;
    /// <summary>
    /// Set to the running instance in Awake. A later Awake of another LevelEditor overwrites it.
    /// </summary>
    public static LevelEditor levelEditor;

    /// <summary>
    /// Tile array for showing sub area.
    /// </summary>
    public EditorObj[,] TempArray;

    /// <summary>
    /// The sub area.
    /// </summary>
    public EditorObj[,] CellObjArray;

    /// <summary>
    /// CellPrefab is instantiated for every layer except ice, which uses IcePrefab. Layers are told
    /// apart by the parent each object is placed under and by the EditorObjType passed to InitObj.
    /// CellParent holds both the sub objects and the NONE-type background objects made by
    /// CellInstantiate.
    /// </summary>
    public GameObject CellParent;
    public GameObject CellPrefab;

    /// <summary>
    /// The food array.
    /// </summary>
    public EditorObj[,] CandyObjArray;

    /// <summary>
    /// The food skill bool array.
    /// </summary>
    public bool[,] CandyObjSkillArray;

    /// <summary>
    /// Parent of the candy layer. Plain candies and skill-flagged candies both go here, and the
    /// skill state is tracked separately in CandyObjSkillArray.
    /// </summary>
    public GameObject CandyParent;
    public GameObject CandyPrefab;

    /// <summary>
    /// The food drop array.
    /// </summary>
    public EditorObj[,] CandyObjDropArray;

    /// <summary>
    /// Parent of the candy drop layer. It is filled by LoadLevel from the same obj entry as the
    /// candy, and by OBJDROP painting in Update.
    /// </summary>
    public GameObject CandyDropParent;
    public GameObject CandyDropPrefab;

    /// <summary>
    /// The top array.
    /// </summary>
    public EditorObj[,] TopArray;

    /// <summary>
    /// Parent of the top layer. Its pieces carry the top1 to top4 side flags, which SaveLevel
    /// writes as a four-character string of '1' and '0'.
    /// </summary>
    public GameObject TopParent;
    public GameObject TopPrefab;

    /// <summary>
    /// The door array.
    /// </summary>
    public EditorObj[,] BarrierArray;

    /// <summary>
    /// Parent of the barrier layer. A barrier is saved by its key alone, so only the key survives a
    /// save and reload.
    /// </summary>
    public GameObject BarrierParent;
    public GameObject BarrierPrefab;

    /// <summary>
    /// The transfer array.
    /// </summary>
    public EditorObj[,] BeltArray;

    /// <summary>
    /// Parent of the first belt layer. Its key is the part SaveLevel writes before the first '#' of
    /// each transfer cell.
    /// </summary>
    public GameObject BeltParent;
    public GameObject BeltPrefab;

    /// <summary>
    /// The transfer array2.
    /// </summary>
    public EditorObj[,] BeltArray2;

    /// <summary>
    /// Parent of the second belt layer. This layer holds only "Q" or "Z" markers, which sit on a
    /// first-layer belt and are saved as the 1 or 2 after its key.
    /// </summary>
    public GameObject BeltParent2;
    public GameObject BeltPrefab2;

    /// <summary>
    /// The ice array.
    /// </summary>
    public EditorObj[,] IceArray;

    /// <summary>
    /// Ice uses its own prefab. Only an ice piece's anchor cell gets an object, and SaveLevel
    /// derives the cells the piece covers from its shape and direction.
    /// </summary>
    public GameObject IceParent;
    public GameObject IcePrefab;

    /// <summary>
    /// Template for palette entries. Each init method clones it and calls EditorSelectObj.initObj
    /// with a layer type, a key and an Index.
    /// </summary>
    public GameObject mGameObj;

    /// <summary>
    /// The map h.
    /// </summary>
    public InputField mapH;

    /// <summary>
    /// The map v.
    /// </summary>
    public InputField mapV;

    public Sprite[] SubSprite;

    public Sprite[] TransferSprite;

    public Sprite[] TransferSprite2;

    public Sprite[] TopSprite;

    /// <summary>
    /// The sub tr.
    /// </summary>
    public GameObject subTr;

    /// <summary>
    /// The ice tr.
    /// </summary>
    public GameObject iceTr;

    /// <summary>
    /// The transfer tr.
    /// </summary>
    public GameObject transferTr;

    /// <summary>
    /// The barrier tr.
    /// </summary>
    public GameObject barrierTr;

    /// <summary>
    /// The object tr.
    /// </summary>
    public GameObject objTr;

    /// <summary>
    /// The object drop tr.
    /// </summary>
    public GameObject objDropTr;

    /// <summary>
    /// Parent of the candy palette built by initObj. Entries are laid out inside it starting at y
    /// 430, not under objTr.
    /// </summary>
    public GameObject objPar;

    /// <summary>
    /// The top tr.
    /// </summary>
    public GameObject topTr;

    /// <summary>
    /// Parent of every top palette entry made by initTop. topTr itself is only shown or hidden by
    /// the panel switches.
    /// </summary>
    public GameObject topTr2;

    /// <summary>
    /// The skill tr.
    /// </summary>
    public GameObject skillTr;

    /// <summary>
    /// The level-type input panels. changeLevelType shows at most one of them, and changeType and
    /// mubiao hide them all before showing their own panel.
    /// </summary>
    public GameObject dingdanTr;

    public GameObject bingganTr;

    public GameObject xuegaoTr;

    public GameObject qiaokeliTr;

    public GameObject lanTr;

    public GameObject laohuTr;

    /// <summary>
    /// Shown only by mubiao. Every other panel switch hides it.
    /// </summary>
    public GameObject mubiaoTr;

    /// <summary>
    /// Brush object. SelectObj copies the chosen palette entry's key, Index, TopIndex, type and
    /// sprite onto its EditorSelectObj, and Update paints with those values each frame. While its
    /// type is NONE, nothing is painted.
    /// </summary>
    public GameObject editorObj;

    /// <summary>
    /// LoadLevel parses the whole text with Int32.Parse. SaveLevel uses the text as part of the
    /// file name and parses only the part before the first '_', so "12_2" is saved as lv12_2.txt
    /// and sets the current level to 12.
    /// </summary>
    public InputField level;

    /// <summary>
    /// Move count. SaveLevel writes it as Objective.imove, and LoadLevel fills it from iConfigMove.
    /// </summary>
    public InputField move;

    /// <summary>
    /// Size of the current grid, parsed from mapH and mapV in CreateMap. Every delete method and
    /// SaveLevel loop over mRow by mCol cells.
    /// </summary>
    private int mRow = 0;

    private int mCol = 0;

    /// <summary>
    /// Size of the grid made by the previous CreateMap. reset walks this size because the fields
    /// still hold the old arrays when it runs. Both values are zero before the first map, so the
    /// first reset touches nothing.
    /// </summary>
    private int mOldRow = 0;

    private int mOldCol = 0;

    /// <summary>
    /// Scratch reference to the object just instantiated. Each use reads it right after
    /// Instantiate, so its value between calls does not matter.
    /// </summary>
    private GameObject ObjTmp;

    /// <summary>
    /// The list GetPosList returns. GetPosList clears and refills it on every call, so a caller
    /// must finish with one result before making the next call.
    /// </summary>
    private List<Vector2> pos = new List<Vector2>();

    /// <summary>
    /// For Dingdan.
    /// </summary>
    public InputField Imove;

    public InputField IwolfHp;

    /// <summary>
    /// Mastery score fields. LoadLevel fills them from LevelManager, and SaveLevel writes them as
    /// levelMasteryScore1 to 3. Each must parse as a whole number, or saving throws before the file
    /// is written.
    /// </summary>
    public InputField Iscore1;

    public InputField Iscore2;

    public InputField Iscore3;

    /// <summary>
    /// Panda score field. SaveLevel turns a value of 1 into 50000, both in this field and in the
    /// file, before writing it.
    /// </summary>
    public InputField IPandaScore;

    /// <summary>
    /// Registers the static instance and marks GameController as being in editor mode. It then
    /// builds every palette from the DataManager tables, which must exist before any level is
    /// loaded or any entry is selected.
    /// </summary>
    private void Awake()
    {
        levelEditor = this;
        GameController.Instance.IsEditor = true;
        this.subTr.SetActive(false);
        // Each init method sets subTr active again. The terrain palette therefore ends up shown,
        // even though the line above hid it.
        initSub();
        initObj();
        initIce();
        initTransfer();
        initBarrier();
        initTop();
        initSkill();
        initCandyDrop();
        // A pending load request is used up here. The flag is cleared before the load starts, so a
        // later Awake does not repeat it, and the level field is filled first because LoadLevel
        // parses that field.
        if (Singleton<DataManager>.Instance.IsLoadLevel)
        {
            Singleton<DataManager>.Instance.IsLoadLevel = false;
            level.text = DataManager.iSelectNowLv.ToString();
            StartCoroutine(LoadLevel());
        }
    }

    /// <summary>
    /// Selects the load level.
    /// </summary>
    public void selectLoadLevel()
    {
        // Each call starts a separate coroutine. Two quick calls run two loads, and each load
        // rebuilds the whole grid.
        StartCoroutine(LoadLevel());
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <returns>The level.</returns>
    public IEnumerator LoadLevel()
    {
        // After the half-second wait, the level number is read from the field and handed to
        // LevelManager. When local level data is used, the board is read only after a further 1.5
        // seconds.
        yield return new WaitForSeconds(0.5f);
        // Int32.Parse throws on text that is not a plain whole number, such as an empty field or
        // "12_2". The coroutine then stops before the grid is touched.
        DataManager.iSelectNowLv = System.Int32.Parse(level.text);
        Singleton<LevelManager>.Instance.LoadLevelData(false, "");
        if (DataManager.isLocalDataLeve)
        {
            yield return new WaitForSeconds(1.5f);
        }

        // Height goes into mapH and width into mapV because CreateMap reads rows from mapH and
        // columns from mapV. CreateMap then clears the old grid and gives each cell a plain "X"
        // sub, which the sub loop below replaces.
        mapH.text = Singleton<LevelManager>.Instance.GribVisibleSize.height + "";
        mapV.text = Singleton<LevelManager>.Instance.GribVisibleSize.width + "";
        this.CreateMap();
        //sub
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                // Every visible cell gets a sub object. The placeholder from CreateMap is
                // destroyed, and a new object is built from the LevelManager sub ID, turned into
                // an editor key by GetSubKeyByID.
                if (CellObjArray[row, col])
                {
                    Destroy(CellObjArray[row, col].gameObject);
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CellParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CellObjArray[row, col] = script;
                string sub = Singleton<LevelManager>.Instance.sub[row, col];
                string key = LevelManager.GetSubKeyByID(sub);
                script.InitObj(row, col, EditorObjType.SUB, key, 0, false);
            }
        }

        //object
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (CandyObjArray[row, col])
                {
                    Destroy(CandyObjArray[row, col].gameObject);
                }

                if (CandyObjArray[row, col])
                {
                    CandyObjSkillArray[row, col] = false;
                }

                // An obj key of "@" marks an empty cell, so no candy is placed there.
                string _key = LevelManager.GetObjKeyByID(Singleton<LevelManager>.Instance.obj[row, col]);
                if (_key == "@")
                {
                    continue;
                }

                // Only entries whose picture value parses to 0 get a candy object. Any other
                // number leaves the slot empty, and a value that is not a number throws here.
                string picindex = LevelManager.GetObjPicByID(Singleton<LevelManager>.Instance.obj[row, col]);
                int itype = System.Int32.Parse(picindex);
                if (itype != 0)
                {
                    CandyObjArray[row, col] = null;
                    continue;
                }

                // A skill key other than "@" is joined to the candy key with an underscore, and
                // the cell's skill flag is set. For example, key K with skill S becomes "K_S";
                // SaveLevel later splits it at '_' to write K and S into separate fields.
                string _Skill_key = LevelManager.GetObjCreateSkillByID(Singleton<LevelManager>.Instance.obj[row, col]);
                bool bskill = false;
                if (_Skill_key != "@")
                {
                    bskill = true;
                    _key = _key + "_" + _Skill_key;
                    CandyObjSkillArray[row, col] = true;
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CandyParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CandyObjArray[row, col] = script;
                script.InitObj(row, col, EditorObjType.OBJ, _key, 0, bskill);
            }
        }


        //OBJDROP
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (CandyObjDropArray[row, col])
                {
                    Destroy(CandyObjDropArray[row, col].gameObject);
                }

                if (CandyObjDropArray[row, col])
                {
                    CandyObjDropArray[row, col] = null;
                }

                // The drop candy is read from the same obj entry as the candy. One cell can
                // therefore hold both, and SaveLevel writes that cell as "K#@#0#D#".
                string _key = LevelManager.GetObjCreateCandy(Singleton<LevelManager>.Instance.obj[row, col]);
                if (_key == "@")
                {
                    continue;
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CandyDropParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CandyObjDropArray[row, col] = script;
                script.InitObj(row, col, EditorObjType.OBJDROP, _key, 0, false);
            }
        }

        //top
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (TopArray[row, col])
                {
                    Destroy(TopArray[row, col].gameObject);
                }

                // A top key of "@" means the cell has no top piece.
                string _key = LevelManager.GetTopKeyByID(Singleton<LevelManager>.Instance.top[row, col]);
                if (_key == "@")
                {
                    continue;
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.TopParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                TopArray[row, col] = script;

                // The stored index is replaced by the Index the editor works with. For "I" it is
                // raised by 10 (stored 3 becomes 13), and SaveLevel takes the 10 off again. S, T,
                // T2, X1 and X2 get 21 to 25, the same values initTop gives their palette entries.
                // The SZ and bgdj keys also get fixed values here in place of the stored index.
                int index =
                    System.Int32.Parse(
                        LevelManager.GetTopIndexByID(Singleton<LevelManager>.Instance.top[row, col]));
                if (_key == "I")
                {
                    index = index + 10;
                }

                if (_key == "S")
                {
                    index = 21;
                }

                if (_key == "T")
                {
                    index = 22;
                }

                if (_key == "T2")
                {
                    index = 23;
                }

                if (_key == "X1")
                {
                    index = 24;
                }

                if (_key == "X2")
                {
                    index = 25;
                }

                if (_key == "SZ1")
                {
                    index = 26;
                }

                if (_key == "SZ2")
                {
                    index = 30;
                }

                if (_key == "SZ3")
                {
                    index = 34;
                }

                if (_key == "SZ4")
                {
                    index = 38;
                }

                if (_key == "SZB")
                {
                    index = 42;
                }

                if (_key == "bgdj1")
                {
                    index = 46;
                }

                if (_key == "bgdj2")
                {
                    index = 47;
                }

                if (_key == "bgdj3")
                {
                    index = 48;
                }

                // Matches every key containing "SZ", which covers SZ1 to SZ4 and SZB. The transfer
                // string needs at least four characters, and each of the first four that is '1'
                // sets one side flag, so "1010" sets top1 and top3. resetTop runs after InitObj,
                // the same order Update uses.
                if (_key.Contains("SZ"))
                {
                    bool top1 = false;
                    bool top2 = false;
                    bool top3 = false;
                    bool top4 = false;
                    string str = LevelManager.GetTopTransferByID(Singleton<LevelManager>.Instance.top[row, col]);
                    char[] aa = str.ToCharArray();
                    if (aa[0].ToString() == "1")
                    {
                        top1 = true;
                    }

                    if (aa[1].ToString() == "1")
                    {
                        top2 = true;
                    }

                    if (aa[2].ToString() == "1")
                    {
                        top3 = true;
                    }

                    if (aa[3].ToString() == "1")
                    {
                        top4 = true;
                    }

                    script.InitObj(row, col, EditorObjType.TOP, _key, index, false);
                    script.resetTop(top1, top2, top3, top4);
                }
                else
                {
                    script.InitObj(row, col, EditorObjType.TOP, _key, index, false);
                }
            }
        }

        //transfer
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (BeltArray[row, col])
                {
                    Destroy(BeltArray[row, col].gameObject);
                }

                // A transfer entry has the form "key#n", and both parts are read, so an entry
                // without '#' throws. Key "N" means no belt. An n of "1" or "2" adds a "Q" or "Z"
                // marker on the second layer, the reverse of SaveLevel's encoding; any other n
                // leaves that layer empty.
                string tr = Singleton<LevelManager>.Instance.transfer[row, col];
                string mkey = tr.Split('#')[0].ToString();
                string index = tr.Split('#')[1].ToString();

                if (mkey != "N")
                {
                    this.ObjTmp = Instantiate(this.CellPrefab);
                    this.ObjTmp.transform.SetParent(this.BeltParent.transform, false);
                    EditorObj script = ObjTmp.GetComponent<EditorObj>();
                    BeltArray[row, col] = script;
                    script.InitObj(row, col, EditorObjType.TRANSFER, mkey, 0, false);

                    if (index == "1")
                    {
                        if (BeltArray2[row, col])
                        {
                            Destroy(BeltArray2[row, col].gameObject);
                        }

                        this.ObjTmp = Instantiate(this.CellPrefab);
                        this.ObjTmp.transform.SetParent(this.BeltParent2.transform, false);
                        EditorObj script1 = ObjTmp.GetComponent<EditorObj>();
                        BeltArray2[row, col] = script1;
                        script1.InitObj(row, col, EditorObjType.TRANSFER2, "Q", 0, false);
                    }

                    if (index == "2")
                    {
                        if (BeltArray2[row, col])
                        {
                            Destroy(BeltArray2[row, col].gameObject);
                        }

                        this.ObjTmp = Instantiate(this.CellPrefab);
                        this.ObjTmp.transform.SetParent(this.BeltParent2.transform, false);
                        EditorObj script1 = ObjTmp.GetComponent<EditorObj>();
                        BeltArray2[row, col] = script1;
                        script1.InitObj(row, col, EditorObjType.TRANSFER2, "Z", 0, false);
                    }
                }
            }
        }

        //barrier
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (BarrierArray[row, col])
                {
                    Destroy(BarrierArray[row, col].gameObject);
                }

                // Only the part before the first '#' is used. "N" marks a cell with no barrier.
                string barrier = Singleton<LevelManager>.Instance.barrier[row, col];
                string barrierkey = barrier.Split('#')[0].ToString();
                if (barrierkey != "N")
                {
                    this.ObjTmp = Instantiate(this.CellPrefab);
                    this.ObjTmp.transform.SetParent(this.BarrierParent.transform, false);
                    EditorObj script = ObjTmp.GetComponent<EditorObj>();
                    BarrierArray[row, col] = script;
                    script.InitObj(row, col, EditorObjType.BARRIER, barrierkey, 0, false);
                }
            }
        }

        //ice
        for (int row = 0; row < Singleton<LevelManager>.Instance.GribVisibleSize.height; row++)
        {
            for (int col = 0; col < Singleton<LevelManager>.Instance.GribVisibleSize.width; col++)
            {
                if (IceArray[row, col])
                {
                    Destroy(IceArray[row, col].gameObject);
                }

                // An ice entry has the form "key#n". If the resType for the key in dDataIce is 0,
                // the cell stays empty. Otherwise an object is made only for an anchor cell (n
                // "0") whose key is not "X". Cells with n "1" are covered parts that SaveLevel
                // rebuilds from the anchor's shape. A key missing from dDataIce throws.
                string ice = Singleton<LevelManager>.Instance.ice[row, col];
                string icekey = ice.Split('#')[0].ToString();
                string iceindex = ice.Split('#')[1].ToString();

                int itype = System.Int32.Parse(Singleton<DataManager>.Instance.dDataIce[icekey]["resType"]);
                if (itype == 0)
                {
                    IceArray[row, col] = null;
                }
                else
                {
                    if (icekey != "X" && iceindex == "0")
                    {
                        this.ObjTmp = Instantiate(this.IcePrefab);
                        this.ObjTmp.transform.SetParent(this.IceParent.transform, false);
                        EditorObj script = ObjTmp.GetComponent<EditorObj>();
                        IceArray[row, col] = script;
                        script.InitObj(row, col, EditorObjType.ICE, icekey, 0, false);
                    }
                }
            }
        }

        // The level field is overwritten with LevelManager's level name, so it may no longer hold
        // the number parsed at the start.
        level.text = Singleton<LevelManager>.Instance.LevelName;
        move.text = Singleton<LevelManager>.Instance.iConfigMove + "";

        // For Dingdan.
        Iscore1.text = Singleton<LevelManager>.Instance.levelMasteryScore1 + "";
        Iscore2.text = Singleton<LevelManager>.Instance.levelMasteryScore2 + "";
        Iscore3.text = Singleton<LevelManager>.Instance.levelMasteryScore3 + "";
        IPandaScore.text = Singleton<LevelManager>.Instance.iPandaScore + "";

        // Only the common, wolf and tiger level types reload their type-specific inputs.
        // Loadmubiao runs whatever the type is.
        if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.COMMON)
        {
            EditorLevelType.mEditorLevelType.LoadDingdanData();
        }
        else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.WOLF)
        {
            EditorLevelType.mEditorLevelType.LoadLanData();
        }
        else if (Singleton<LevelManager>.Instance.levelTpye == LevelsType.TIGER)
        {
            EditorLevelType.mEditorLevelType.LoadLaoHuData();
        }

        EditorLevelType.mEditorLevelType.Loadmubiao();
    }

    /// <summary>
    /// Creates the tile map.
    /// </summary>
    public void CreateMap()
    {
        Resolution.resolution.setScale();
        // Both map fields must hold whole numbers. A value that is not a number throws before any
        // of the old grid is cleared.
        mRow = System.Int32.Parse(mapH.text);
        mCol = System.Int32.Parse(mapV.text);
        // Order matters here. reset runs while the fields still point at the old arrays and
        // mOldRow/mOldCol still give their size; only then is the new size recorded and fresh
        // arrays made. Going from 9x9 to 7x8, for example, clears 81 old cells and then builds 56
        // new ones.
        reset();
        mOldRow = mRow;
        mOldCol = mCol;
        // All layer arrays are replaced together, so they always share one size. Skill flags start
        // as false and every other layer starts empty.
        CellObjArray = new EditorObj[mRow, mCol];
        TempArray = new EditorObj[mRow, mCol];

        CandyObjArray = new EditorObj[mRow, mCol];
        CandyObjDropArray = new EditorObj[mRow, mCol];
        CandyObjSkillArray = new bool[mRow, mCol];
        TopArray = new EditorObj[mRow, mCol];
        BarrierArray = new EditorObj[mRow, mCol];
        BeltArray = new EditorObj[mRow, mCol];
        BeltArray2 = new EditorObj[mRow, mCol];
        IceArray = new EditorObj[mRow, mCol];

        // Each cell gets two objects from CellInstantiate: a NONE-type background and a plain "X"
        // sub.
        for (int a = 0; a < mRow; a++)
        {
            for (int b = 0; b < mCol; b++)
            {
                this.CellInstantiate(a, b);
            }
        }
    }

    private void Update()
    {
        // GetMouseButton is true on every frame the button is held. Dragging therefore paints
        // every cell the pointer passes over, and a held cell is rebuilt on each frame.
        if (Input.GetMouseButton(0))
        {
            // Nothing is painted while the level selection panel is shown, or while the brush has
            // type NONE.
            if (EditorLevelType.mEditorLevelType.LevelSelect.active)
            {
                return;
            }

            if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.NONE)
            {
                return;
            }

            // The hit object is expected to carry an EditorObj. Its Position is read as row in x
            // and column in y, truncated to whole numbers.
            GameObject chkObj = CandyTouchChecker(Input.mousePosition);
            if (chkObj == null)
            {
                return;
            }

            Vector2 a = chkObj.GetComponent<EditorObj>().Position;

            int row = (int) a.x;
            int col = (int) a.y;

            // A sub cell is always replaced, never cleared, and takes the brush key.
            if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.SUB)
            {
                if (CellObjArray[row, col])
                {
                    Destroy(CellObjArray[row, col].gameObject);
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CellParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CellObjArray[row, col] = script;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, false);
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.OBJ)
            {
                // Painting a candy also removes the cell's skill flag and its drop candy, so the
                // new candy has neither.
                if (CandyObjArray[row, col])
                {
                    Destroy(CandyObjArray[row, col].gameObject);
                }

                if (CandyObjSkillArray[row, col])
                {
                    CandyObjSkillArray[row, col] = false;
                }

                // The drop reference stays in the array. A destroyed object compares equal to null
                // under Unity's overloaded equality from the next frame on, so SaveLevel then
                // treats the cell as having no drop.
                if (CandyObjDropArray[row, col])
                {
                    Destroy(CandyObjDropArray[row, col].gameObject);
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CandyParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CandyObjArray[row, col] = script;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, false);
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.OBJDROP)
            {
                // A painted drop candy takes the cell alone: the candy, the old drop and the skill
                // flag are all cleared before the drop object is made.
                if (CandyObjArray[row, col])
                {
                    Destroy(CandyObjArray[row, col].gameObject);
                }

                if (CandyObjDropArray[row, col])
                {
                    Destroy(CandyObjDropArray[row, col].gameObject);
                }

                if (CandyObjSkillArray[row, col])
                {
                    CandyObjSkillArray[row, col] = false;
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CandyDropParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CandyObjDropArray[row, col] = script;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, false);
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.TOP)
            {
                if (TopArray[row, col])
                {
                    Destroy(TopArray[row, col].gameObject);
                }

                // The "topQC" palette entry erases the top piece instead of placing one.
                if (editorObj.GetComponent<EditorSelectObj>().key == "topQC")
                {
                    TopArray[row, col] = null;
                }
                else
                {
                    // Destroy takes effect only at the end of the frame, so the old top piece can
                    // still be read here. If it is an SZ piece, its four side flags carry over,
                    // and the brush's TopIndex adds one more. A cell with top1 set, painted with
                    // TopIndex 3, ends with top1 and top3, which save as "1010". TopIndex 0 adds
                    // nothing.
                    bool top1 = false;
                    bool top2 = false;
                    bool top3 = false;
                    bool top4 = false;
                    if (TopArray[row, col])
                    {
                        if (TopArray[row, col].Key.Contains("SZ"))
                        {
                            top1 = TopArray[row, col].top1;
                            top2 = TopArray[row, col].top2;
                            top3 = TopArray[row, col].top3;
                            top4 = TopArray[row, col].top4;
                        }

                        Destroy(TopArray[row, col].gameObject);
                    }

                    if (editorObj.GetComponent<EditorSelectObj>().TopIndex == 1)
                    {
                        top1 = true;
                    }
                    else if (editorObj.GetComponent<EditorSelectObj>().TopIndex == 2)
                    {
                        top2 = true;
                    }
                    else if (editorObj.GetComponent<EditorSelectObj>().TopIndex == 3)
                    {
                        top3 = true;
                    }
                    else if (editorObj.GetComponent<EditorSelectObj>().TopIndex == 4)
                    {
                        top4 = true;
                    }

                    this.ObjTmp = Instantiate(this.CellPrefab);
                    this.ObjTmp.transform.SetParent(this.TopParent.transform, false);
                    EditorObj script = ObjTmp.GetComponent<EditorObj>();
                    TopArray[row, col] = script;
                    // The brush's Index is stored on the piece, and SaveLevel writes it as the
                    // number after the key.
                    script.InitObj(row, col,
                        editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                        editorObj.GetComponent<EditorSelectObj>().key,
                        editorObj.GetComponent<EditorSelectObj>().Index, false);
                    script.resetTop(top1, top2, top3, top4);
                }
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.TRANSFER)
            {
                if (BeltArray[row, col])
                {
                    Destroy(BeltArray[row, col].gameObject);
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.BeltParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                BeltArray[row, col] = script;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, false);
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.TRANSFER2)
            {
                if (BeltArray2[row, col])
                {
                    Destroy(BeltArray2[row, col].gameObject);
                }

                // The "QC" palette entry erases the second belt layer. A marker painted on a cell
                // with no first-layer belt is never saved, because SaveLevel reads this layer only
                // where a belt exists.
                if (editorObj.GetComponent<EditorSelectObj>().key == "QC")
                {
                    BeltArray2[row, col] = null;
                }
                else
                {
                    this.ObjTmp = Instantiate(this.CellPrefab);
                    this.ObjTmp.transform.SetParent(this.BeltParent2.transform, false);
                    EditorObj script = ObjTmp.GetComponent<EditorObj>();
                    BeltArray2[row, col] = script;
                    script.InitObj(row, col,
                        editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                        editorObj.GetComponent<EditorSelectObj>().key,
                        0, false);
                }
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.BARRIER)
            {
                if (BarrierArray[row, col])
                {
                    Destroy(BarrierArray[row, col].gameObject);
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.BarrierParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                BarrierArray[row, col] = script;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, false);
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.ICE)
            {
                if (IceArray[row, col])
                {
                    Destroy(IceArray[row, col].gameObject);
                }

                // The resType of the brush key decides what happens. A value of 0 turns the brush
                // into an ice eraser; anything else places a new anchor piece. A key missing from
                // dDataIce throws.
                int itype = System.Int32.Parse(
                    Singleton<DataManager>.Instance.dDataIce[editorObj.GetComponent<EditorSelectObj>().key][
                        "resType"]);
                if (itype == 0)
                {
                    IceArray[row, col] = null;
                }
                else
                {
                    this.ObjTmp = Instantiate(this.IcePrefab);
                    this.ObjTmp.transform.SetParent(this.IceParent.transform, false);
                    EditorObj script = ObjTmp.GetComponent<EditorObj>();
                    IceArray[row, col] = script;
                    script.InitObj(row, col,
                        editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                        editorObj.GetComponent<EditorSelectObj>().key,
                        0, false);
                }
            }
            else if (editorObj.GetComponent<EditorSelectObj>().mEditorObjType == EditorObjType.SKILL)
            {
                // Replaces the candy with a skill-flagged candy made from the brush key, and
                // leaves any drop candy in place. SaveLevel splits this key at '_' and uses both
                // halves, so the key must contain an underscore.
                if (CandyObjArray[row, col])
                {
                    Destroy(CandyObjArray[row, col].gameObject);
                }

                if (CandyObjSkillArray[row, col])
                {
                    CandyObjSkillArray[row, col] = false;
                }

                this.ObjTmp = Instantiate(this.CellPrefab);
                this.ObjTmp.transform.SetParent(this.CandyParent.transform, false);
                EditorObj script = ObjTmp.GetComponent<EditorObj>();
                CandyObjArray[row, col] = script;
                CandyObjSkillArray[row, col] = true;
                script.InitObj(row, col,
                    editorObj.GetComponent<EditorSelectObj>().mEditorObjType,
                    editorObj.GetComponent<EditorSelectObj>().key,
                    0, true);
            }
        }
    }

    /// <summary>
    /// Turns the screen position into a world point through the main camera. It then returns the
    /// GameObject of a 2D collider overlapping that point, or null when there is none.
    /// </summary>
    public GameObject CandyTouchChecker(Vector3 mouseposition)
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mouseposition);
        Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
        if (Physics2D.OverlapPoint(touchPos))
        {
            return Physics2D.OverlapPoint(touchPos).gameObject;
        }

        return null;
    }

    /// <summary>
    /// Destroys and clears every layer over the previous grid's size. Every check depends on
    /// TempArray being non-null, and CreateMap allocates all layers together, so a non-null
    /// TempArray means the others exist. Skill flags hold no objects and are only reset to false.
    /// </summary>
    public void reset()
    {
        for (int a = 0; a < mOldRow; a++)
        {
            for (int b = 0; b < mOldCol; b++)
            {
                if (this.TempArray != null)
                {
                    if (this.TempArray[a, b])
                    {
                        Destroy(TempArray[a, b].gameObject);
                        TempArray[a, b] = null;
                    }

                    if (this.CellObjArray[a, b])
                    {
                        Destroy(CellObjArray[a, b].gameObject);
                        CellObjArray[a, b] = null;
                    }

                    if (CandyObjArray[a, b])
                    {
                        Destroy(CandyObjArray[a, b].gameObject);
                        CandyObjArray[a, b] = null;
                    }

                    if (CandyObjDropArray[a, b])
                    {
                        Destroy(CandyObjDropArray[a, b].gameObject);
                        CandyObjDropArray[a, b] = null;
                    }

                    if (CandyObjSkillArray[a, b])
                    {
                        CandyObjSkillArray[a, b] = false;
                    }

                    if (TopArray[a, b])
                    {
                        Destroy(TopArray[a, b].gameObject);
                        TopArray[a, b] = null;
                    }

                    if (BarrierArray[a, b])
                    {
                        Destroy(BarrierArray[a, b].gameObject);
                        BarrierArray[a, b] = null;
                    }

                    if (BeltArray[a, b])
                    {
                        Destroy(BeltArray[a, b].gameObject);
                        BeltArray[a, b] = null;
                    }

                    if (BeltArray2[a, b])
                    {
                        Destroy(BeltArray2[a, b].gameObject);
                        BeltArray2[a, b] = null;
                    }

                    if (IceArray[a, b])
                    {
                        Destroy(IceArray[a, b].gameObject);
                        IceArray[a, b] = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cells the instantiate.
    /// </summary>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private void CellInstantiate(int row, int col)
    {
        // Two objects share CellParent for each cell. One is a NONE-type background kept in
        // TempArray; the other is an "X" sub in CellObjArray, which painting and loading replace.
        this.ObjTmp = Instantiate(this.CellPrefab);
        this.ObjTmp.transform.SetParent(this.CellParent.transform, false);
        EditorObj script = this.ObjTmp.GetComponent<EditorObj>();
        this.TempArray[row, col] = script;
        this.TempArray[row, col].InitObj(row, col, EditorObjType.NONE, "", 0, false);

        this.ObjTmp = Instantiate(this.CellPrefab);
        this.ObjTmp.transform.SetParent(this.CellParent.transform, false);
        CellObjArray[row, col] = ObjTmp.GetComponent<EditorObj>();
        CellObjArray[row, col].InitObj(row, col, EditorObjType.SUB, "X", 0, false);
    }

    /// <summary>
    /// Changes the type.
    /// </summary>
    public void changeType()
    {
        // Every panel is hidden first, so at most one palette panel is visible afterwards. The
        // option text must match one of the strings below exactly; an unmatched text leaves all of
        // them hidden.
        dingdanTr.SetActive(false);
        bingganTr.SetActive(false);
        xuegaoTr.SetActive(false);
        qiaokeliTr.SetActive(false);
        lanTr.SetActive(false);
        laohuTr.SetActive(false);

        subTr.SetActive(false);
        iceTr.SetActive(false);
        skillTr.SetActive(false);
        transferTr.SetActive(false);
        barrierTr.SetActive(false);
        objTr.SetActive(false);
        objDropTr.SetActive(false);
        topTr.SetActive(false);
        mubiaoTr.SetActive(false);
        if (this.dropdown.options[this.dropdown.value].text == "地形")
        {
            this.subTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "雪糕")
        {
            this.iceTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "传送门")
        {
            this.transferTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "障碍物")
        {
            this.barrierTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "糖果")
        {
            this.objTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "掉落糖果")
        {
            this.objDropTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "顶部")
        {
            this.topTr.SetActive(true);
        }
        else if (this.dropdown.options[this.dropdown.value].text == "技能")
        {
            this.skillTr.SetActive(true);
        }
        else
        {
            this.subTr.SetActive(false);
            this.iceTr.SetActive(false);
            this.skillTr.SetActive(false);
            this.transferTr.SetActive(false);
            this.barrierTr.SetActive(false);
            this.objTr.SetActive(false);
            this.objDropTr.SetActive(false);
            this.topTr.SetActive(false);
        }
    }

    /// <summary>
    /// Works like changeType but reads the level type dropdown. It also hides the editing panels,
    /// and two of the option texts open the same bingganTr panel. SaveLevel compares the same
    /// option texts to decide which objective to write.
    /// </summary>
    public void changeLevelType()
    {
        dingdanTr.SetActive(false);
        bingganTr.SetActive(false);
        xuegaoTr.SetActive(false);
        qiaokeliTr.SetActive(false);
        lanTr.SetActive(false);
        laohuTr.SetActive(false);

        subTr.SetActive(false);
        iceTr.SetActive(false);
        skillTr.SetActive(false);
        transferTr.SetActive(false);
        barrierTr.SetActive(false);
        objTr.SetActive(false);
        objDropTr.SetActive(false);
        topTr.SetActive(false);
        mubiaoTr.SetActive(false);

        if (this.leveldropdown.options[this.leveldropdown.value].text == "订单类型")
        {
            dingdanTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "饼干关卡")
        {
            bingganTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "收集地板")
        {
            bingganTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "雪糕关卡")
        {
            xuegaoTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "巧克力关卡")
        {
            qiaokeliTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "狼关卡")
        {
            this.lanTr.SetActive(true);
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "老虎关卡")
        {
            this.laohuTr.SetActive(true);
        }
        else
        {
            this.subTr.SetActive(false);
            this.iceTr.SetActive(false);
            this.skillTr.SetActive(false);
            this.transferTr.SetActive(false);
            this.barrierTr.SetActive(false);
            this.objTr.SetActive(false);
            this.objDropTr.SetActive(false);
            this.topTr.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every other panel and shows only mubiaoTr.
    /// </summary>
    public void mubiao()
    {
        dingdanTr.SetActive(false);
        bingganTr.SetActive(false);
        xuegaoTr.SetActive(false);
        qiaokeliTr.SetActive(false);
        lanTr.SetActive(false);
        laohuTr.SetActive(false);

        subTr.SetActive(false);
        iceTr.SetActive(false);
        skillTr.SetActive(false);
        transferTr.SetActive(false);
        barrierTr.SetActive(false);
        objTr.SetActive(false);
        objDropTr.SetActive(false);
        topTr.SetActive(false);
        mubiaoTr.SetActive(true);
    }

    /// <summary>
    /// Inits the sub item.
    /// </summary>
    public void initSub()
    {
        // Adds one terrain entry for each key of dDataGameSub, in the order the keys are
        // enumerated. Unlike the other init methods it does not skip an empty key.
        this.subTr.SetActive(true);
        int num = 0;
        foreach (string s in Singleton<DataManager>.Instance.dDataGameSub.Keys)
        {
            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(subTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.SUB, s, 0);
            // The y term evaluates as (100 * num) % 10, which is 0 for every num. All entries
            // therefore share y 80, while x grows by 100 without wrapping; entry 3 sits at (-30,
            // 80).
            ObjTmp.transform.localPosition = new Vector3(-330 + 100 * num, 80 - 100 * num % 10, 0);
            num++;
        }
    }

    /// <summary>
    /// Clears the sub layer over the current mRow by mCol grid.
    /// </summary>
    public void deleteSub()
    {
        //sub
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                if (CellObjArray[row, col])
                {
                    Destroy(CellObjArray[row, col].gameObject);
                }

                // Sub cells are set to null here; SaveLevel writes a cell left null as "X".
                CellObjArray[row, col] = null;
            }
        }
    }

    /// <summary>
    /// Inits the obj.
    /// </summary>
    public void initObj()
    {
        // Adds every non-empty candy key as an OBJ entry under objPar. The skill and drop palettes
        // reuse some of these tables but use their own types.
        this.subTr.SetActive(true);
        int num = 0;
        foreach (string s in Singleton<DataManager>.Instance.dDataGameObj.Keys)
        {
            if (s == "")
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(objPar.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.OBJ, s, 0);

            // Entries go eight to a row, 100 apart, starting at (-360, 430) and moving down 100
            // for each row. Entry 9, for example, sits at (-260, 330). The num 0 branch gives the
            // same point the general formula would.
            if (num > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-360 + 100 * (num % 8), 430 - 100 * (num / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-360 + 100 * num, 430, 0);
            }

            num++;
        }
    }

    /// <summary>
    /// Removes candy objects only. Skill flags and drop candies stay in place, which is why
    /// deleteSkill and deleteCandyDrop exist separately.
    /// </summary>
    public void deleteObj()
    {
        //object
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                if (CandyObjArray[row, col])
                {
                    Destroy(CandyObjArray[row, col].gameObject);
                    CandyObjArray[row, col] = null;
                }
            }
        }
    }

    /// <summary>
    /// Inits the Skill.
    /// </summary>
    public void initSkill()
    {
        // Builds the skill palette from dDataSkill, laid out like the candy palette but starting
        // at (-350, 100). Its entries carry type SKILL, which Update paints as a skill-flagged
        // candy.
        this.subTr.SetActive(true);
        int num = 0;
        foreach (string s in Singleton<DataManager>.Instance.dDataSkill.Keys)
        {
            if (s == "")
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(skillTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.SKILL, s, 0);

            if (num > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 100 - 100 * (num / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 100, 0);
            }

            num++;
        }
    }

    /// <summary>
    /// Deletes the skill.
    /// </summary>
    public void deleteSkill()
    {
        //object
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                if (CandyObjSkillArray[row, col])
                {
                    CandyObjSkillArray[row, col] = false;
                }
            }
        }
    }

    public void initCandyDrop()
    {
        this.subTr.SetActive(true);
        int num = 0;
        foreach (string s in Singleton<DataManager>.Instance.dDataGameObj.Keys)
        {
            if (s == "")
            {
                continue;
            }

            // Only candy types 7 to 22 are offered as drops. A type of 6 or less, or above 22, is
            // skipped, so 7 and 22 are offered and 23 is not. A type that is not a number throws.
            int itype = System.Int32.Parse(Singleton<DataManager>.Instance.dDataGameObj[s]["type"]);
            if (itype <= 6 || itype > 22)
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(objDropTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.OBJDROP, s, 0);

            if (num > 0)
            {
                // 180 - 100 * (num / 8) - 100 gives 80 for the first row, matching the num 0
                // branch. Entry 8 goes to (-350, -20).
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 180 - 100 * (num / 8) - 100, 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 80, 0);
            }

            num++;
        }
    }

    /// <summary>
    /// Removes every drop candy object. Candies and skill flags on the same cells are left alone.
    /// </summary>
    public void deleteCandyDrop()
    {
        //object
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                if (CandyObjDropArray[row, col])
                {
                    Destroy(CandyObjDropArray[row, col].gameObject);
                    CandyObjDropArray[row, col] = null;
                }
            }
        }
    }

    /// <summary>
    /// Inits the ice.
    /// </summary>
    public void initIce()
    {
        this.subTr.SetActive(true);
        int num = 0;
        // Every non-empty ice key is offered, including ones whose resType is 0. Update treats
        // those entries as an ice eraser.
        foreach (string s in Singleton<DataManager>.Instance.dDataIce.Keys)
        {
            if (s == "")
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(iceTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.ICE, s, 0);

            if (num > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 100 - 100 * (num / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 100, 0);
            }

            num++;
        }
    }

    /// <summary>
    /// Deletes the ice.
    /// </summary>
    public void deleteIce()
    {
        // ice.
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                // The cell is set to null even when it held nothing, so the whole layer ends
                // empty.
                if (IceArray[row, col])
                {
                    if (IceArray[row, col].gameObject)
                    {
                        Destroy(IceArray[row, col].gameObject);
                    }
                }

                IceArray[row, col] = null;
            }
        }
    }

    /// <summary>
    /// Inits the transfer.
    /// </summary>
    public void initTransfer()
    {
        this.subTr.SetActive(true);
        int num = 0;
        foreach (string s in Singleton<DataManager>.Instance.dDataGameTransfer.Keys)
        {
            if (s == "")
            {
                continue;
            }

            // Transfer keys whose type is 0 are left off the palette.
            int itype = System.Int32.Parse(Singleton<DataManager>.Instance.dDataGameTransfer[s]["type"]);
            if (itype == 0)
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(transferTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.TRANSFER, s, 0);

            if (num > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 100 - 100 * (num / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 100, 0);
            }

            num++;
        }

        // Three fixed second-layer entries follow. "Q" and "Z" are saved as 1 and 2 after the belt
        // key, and "QC" is the eraser for that layer in Update.
        ObjTmp = Instantiate(mGameObj);
        ObjTmp.transform.SetParent(transferTr.transform, false);
        EditorSelectObj script2 = ObjTmp.GetComponent<EditorSelectObj>();
        script2.initObj(EditorObjType.TRANSFER2, "Q", 0);
        ObjTmp.transform.localPosition = new Vector3(0, -100, 0);

        ObjTmp = Instantiate(mGameObj);
        ObjTmp.transform.SetParent(transferTr.transform, false);
        EditorSelectObj script3 = ObjTmp.GetComponent<EditorSelectObj>();
        script3.initObj(EditorObjType.TRANSFER2, "Z", 0);
        ObjTmp.transform.localPosition = new Vector3(100, -100, 0);


        ObjTmp = Instantiate(mGameObj);
        ObjTmp.transform.SetParent(transferTr.transform, false);
        EditorSelectObj script4 = ObjTmp.GetComponent<EditorSelectObj>();
        script4.initObj(EditorObjType.TRANSFER2, "QC", 0);
        ObjTmp.transform.localPosition = new Vector3(200, -100, 0);
    }

    /// <summary>
    /// Deletes the transfer.
    /// </summary>
    public void deleteTransfer()
    {
        // transfer.
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                // Both belt layers are cleared together, since second-layer markers are only saved
                // where a first-layer belt exists.
                if (BeltArray[row, col])
                {
                    Destroy(BeltArray[row, col].gameObject);
                    BeltArray[row, col] = null;
                }

                if (BeltArray2[row, col])
                {
                    Destroy(BeltArray2[row, col].gameObject);
                    BeltArray2[row, col] = null;
                }
            }
        }
    }

    /// <summary>
    /// Inits the barrier.
    /// </summary>
    public void initBarrier()
    {
        this.subTr.SetActive(true);
        int num = 0;
        // Every non-empty barrier key becomes a BARRIER entry, placed eight to a row starting at
        // (-350, 100).
        foreach (string s in Singleton<DataManager>.Instance.dDataGameBarrier.Keys)
        {
            if (s == "")
            {
                continue;
            }

            ObjTmp = Instantiate(mGameObj);
            ObjTmp.transform.SetParent(barrierTr.transform, false);
            EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
            script.initObj(EditorObjType.BARRIER, s, 0);

            if (num > 0)
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 100 - 100 * (num / 8), 0);
            }
            else
            {
                ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 100, 0);
            }

            num++;
        }
    }

    /// <summary>
    /// Deletes the barrier.
    /// </summary>
    public void deleteBarrier()
    {
        // Barrier.
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                // Only barrier objects are removed. Other layers on the same cells stay as they
                // are.
                if (BarrierArray[row, col])
                {
                    Destroy(BarrierArray[row, col].gameObject);
                    BarrierArray[row, col] = null;
                }
            }
        }
    }

    /// <summary>
    /// Inits the top.
    /// </summary>
    public void initTop()
    {
        this.subTr.SetActive(true);
        int num = 0;
        // Only the keys tested below get palette entries, and any other key in dDataGameTop is
        // skipped without using a slot. One counter, num, sets both the layout slot and, for many
        // entries, the Index passed to initObj. Those Index values therefore depend on the order
        // the keys come out of dDataGameTop.
        foreach (string s in Singleton<DataManager>.Instance.dDataGameTop.Keys)
        {
            if (s == "")
            {
                continue;
            }

            // The "Z" entry takes a slot but is given Index 0 whatever that slot is.
            if (s == "Z")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 0);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            if (s == "O")
            {
                // "O" adds ten entries whose Index values are their ten slot numbers. "I" below
                // does the same; for "I", LoadLevel adds 10 to a stored index, and SaveLevel
                // removes 10 again when the Index is above 10.
                for (int a = 0; a < 10; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // 冰墩墩
            if (s == "I")
            {
                for (int a = 0; a < 10; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // 水
            if (s == "S")
            {
                // S, T, T2, X1 and X2 each take one slot but a fixed Index from 21 to 25.
                // LoadLevel assigns the same numbers to those keys.
                this.ObjTmp = Instantiate(mGameObj);
                this.ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 21);

                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            //树干
            if (s == "T")
            {
                this.ObjTmp = Instantiate(mGameObj);
                this.ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 22);

                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            //树干
            if (s == "T2")
            {
                this.ObjTmp = Instantiate(mGameObj);
                this.ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 23);

                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            if (s == "X1")
            {
                this.ObjTmp = Instantiate(mGameObj);
                this.ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 24);

                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            if (s == "X2")
            {
                this.ObjTmp = Instantiate(mGameObj);
                this.ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, 25);

                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            // SZ1
            if (s == "SZ1")
            {
                // Each SZ key adds four entries with TopIndex 1 to 4, one for each side flag.
                // Update sets the flag named by TopIndex and keeps the flags already on the cell,
                // so a piece with several sides is built by painting its sides one at a time.
                for (int a = 0; a < 4; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    script.TopIndex = a + 1;
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // SZ2
            if (s == "SZ2")
            {
                for (int a = 0; a < 4; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    script.TopIndex = a + 1;
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // SZ3
            if (s == "SZ3")
            {
                for (int a = 0; a < 4; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    script.TopIndex = a + 1;
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // SZ4
            if (s == "SZ4")
            {
                for (int a = 0; a < 4; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    script.TopIndex = a + 1;
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // SZB
            if (s == "SZB")
            {
                for (int a = 0; a < 4; a++)
                {
                    ObjTmp = Instantiate(mGameObj);
                    ObjTmp.transform.SetParent(topTr2.transform, false);
                    EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                    script.initObj(EditorObjType.TOP, s, num);
                    script.TopIndex = a + 1;
                    if (num > 0)
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                    }
                    else
                    {
                        ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                    }

                    num++;
                }
            }

            // bgdj1
            if (s == "bgdj1")
            {
                // bgdj1 to bgdj3 each take one slot, with that slot number as Index.
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            // bgdj2
            if (s == "bgdj2")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            // bgdj3
            if (s == "bgdj3")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }

            // topQ, topZ and topQC each take one slot and use their slot number as Index. Update
            // treats topQC as the top-layer eraser rather than a piece.
            if (s == "topQ")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }
            else if (s == "topZ")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }
            else if (s == "topQC")
            {
                ObjTmp = Instantiate(mGameObj);
                ObjTmp.transform.SetParent(topTr2.transform, false);
                EditorSelectObj script = ObjTmp.GetComponent<EditorSelectObj>();
                script.initObj(EditorObjType.TOP, s, num);
                if (num > 0)
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * (num % 8), 320 - 100 * (num / 8), 0);
                }
                else
                {
                    ObjTmp.transform.localPosition = new Vector3(-350 + 100 * num, 320, 0);
                }

                num++;
            }
        }
    }

    public void deleteTop()
    {
        //Top.
        for (int row = 0; row < mRow; row++)
        {
            for (int col = 0; col < mCol; col++)
            {
                // Only top objects are removed. Their side flags are lost with them, since the
                // flags live on the objects.
                if (TopArray[row, col])
                {
                    Destroy(TopArray[row, col].gameObject);
                    TopArray[row, col] = null;
                }
            }
        }
    }

    public void SelectObj(EditorSelectObj obj)
    {
        // Background cells of type NONE can never become the brush.
        if (obj.mEditorObjType == EditorObjType.NONE)
        {
            return;
        }

        // The entry's sprite is shown on the brush, and its key, Index, TopIndex and type are
        // copied. Update reads these on every painted frame.
        Image a = editorObj.GetComponent<Image>();
        a.sprite = obj.sp.sprite;

        editorObj.GetComponent<EditorSelectObj>().key = obj.key;
        editorObj.GetComponent<EditorSelectObj>().Index = obj.Index;
        editorObj.GetComponent<EditorSelectObj>().TopIndex = obj.TopIndex;
        editorObj.GetComponent<EditorSelectObj>().mEditorObjType = obj.mEditorObjType;
    }

    public void SaveLevel()
    {
        
        // The file goes under the project's Resources/Data/level folder, or under Data/level when
        // local level data is used. It is named "lv" plus the level field text, so "12" gives
        // lv12.txt.
        string path = Application.dataPath + "/Resources/Data/level/";
        if (DataManager.isLocalDataLeve)
        {
            path = Application.dataPath + "/Data/level/";
        }

        string name = level.text;
        int imove = System.Int32.Parse(move.text);
        int levelTpye = 1;
        string filename = "lv" + name + ".txt";

        // Only the part before the first '_' becomes the current level number, so "12_2" sets
        // iSelectNowLv to 12. A first part that is not a number throws before anything is written.
        string[] sArray = name.Split('_');
        DataManager.iSelectNowLv = System.Int32.Parse(sArray[0].ToString());

        // "狼关卡" is saved as 3, "老虎关卡" as 2 and "收集地板" as 4. The other four listed texts are saved
        // as 1, and an unmatched text also keeps 1.
        if (this.leveldropdown.options[this.leveldropdown.value].text == "订单类型")
        {
            levelTpye = 1;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "饼干关卡")
        {
            levelTpye = 1;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "雪糕关卡")
        {
            levelTpye = 1;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "巧克力关卡")
        {
            levelTpye = 1;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "狼关卡") //--------狼关卡
        {
            levelTpye = 3;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "老虎关卡") //-------老虎关卡
        {
            levelTpye = 2;
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "收集地板")
        {
            levelTpye = 4;
        }

        // The board size comes from the last CreateMap, not from the map fields. Edits to mapH and
        // mapV take effect only after CreateMap runs again.
        int iMaxColoms = mCol;
        int iMaxRows = mRow;

        LitJson.JsonData resultAsJSON = new LitJson.JsonData();
        resultAsJSON["name"] = name;
        resultAsJSON["Objective"] = new LitJson.JsonData();
        resultAsJSON["Objective"]["levelTpye"] = levelTpye;
        resultAsJSON["Objective"]["imove"] = imove;

        if (this.leveldropdown.options[this.leveldropdown.value].text == "订单类型")
        {
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            // Each dindanArray entry adds one single-key object, key to count, to the target
            // array, in array order.
            for (int a = 0; a < EditorLevelType.mEditorLevelType.dindanArray.Length; a++)
            {
                LitJson.JsonData _data = new LitJson.JsonData();
                _data[EditorLevelType.mEditorLevelType.dindanArray[a].Key] =
                    System.Int32.Parse(EditorLevelType.mEditorLevelType.dindanArray[a].numField.text);
                resultAsJSON["Objective"]["target"].Add(_data);
            }

            resultAsJSON["Objective"]["targetPeople"] = new LitJson.JsonData();
            // targetPeople maps "1", "2" and so on to the name GetPeopleByID gives for each
            // entry's ID field. An ID field that is not a number throws here.
            for (int a = 0; a < EditorLevelType.mEditorLevelType.dindanArray.Length; a++)
            {
                int key = System.Int32.Parse(EditorLevelType.mEditorLevelType.dindanArray[a].IDField.text);
                resultAsJSON["Objective"]["targetPeople"][(a + 1) + ""] = GetPeopleByID(key);
            }
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "饼干关卡") // ----饼干关卡
        {
            // Each single-target type writes one object with a fixed key and a fixed "owl"
            // targetPeople entry. The two options that share the bingganTr panel read the same
            // input and differ only in that key.
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            LitJson.JsonData _data = new LitJson.JsonData();
            _data["CO1"] = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputbinggan.text);
            resultAsJSON["Objective"]["target"].Add(_data);

            resultAsJSON["Objective"]["targetPeople"] = new LitJson.JsonData();
            resultAsJSON["Objective"]["targetPeople"]["1"] = "owl";
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "收集地板")
        {
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            LitJson.JsonData _data = new LitJson.JsonData();
            _data["PDB"] = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputbinggan.text);
            resultAsJSON["Objective"]["target"].Add(_data);

            resultAsJSON["Objective"]["targetPeople"] = new LitJson.JsonData();
            resultAsJSON["Objective"]["targetPeople"]["1"] = "owl";
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "雪糕关卡") // ----雪糕关卡
        {
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            LitJson.JsonData _data = new LitJson.JsonData();
            _data["A_1_1"] = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputxuegao.text);
            resultAsJSON["Objective"]["target"].Add(_data);

            resultAsJSON["Objective"]["targetPeople"] = new LitJson.JsonData();
            resultAsJSON["Objective"]["targetPeople"]["1"] = "owl";
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "巧克力关卡") // ----巧克力关卡
        {
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            LitJson.JsonData _data = new LitJson.JsonData();
            _data["CHO"] = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputqiaokeli.text);
            resultAsJSON["Objective"]["target"].Add(_data);

            resultAsJSON["Objective"]["targetPeople"] = new LitJson.JsonData();
            resultAsJSON["Objective"]["targetPeople"]["1"] = "owl";
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "狼关卡") //--------狼关卡
        {
            // The wolf type writes no target or targetPeople. It writes HP, rounds and one skill
            // with its count, followed by a wolftarget map.
            resultAsJSON["Objective"]["wolfHp"] = System.Int32.Parse(EditorLevelType.mEditorLevelType.wolfLife.text);
            resultAsJSON["Objective"]["wolfbout"] =
                System.Int32.Parse(EditorLevelType.mEditorLevelType.wolfHuihe.text);

            resultAsJSON["Objective"]["wolfskill"] = new LitJson.JsonData();
            resultAsJSON["Objective"]["wolfskill"][EditorLevelType.mEditorLevelType.wolfSkill.text] =
                System.Int32.Parse(EditorLevelType.mEditorLevelType.wolfSkillNum.text);

            resultAsJSON["Objective"]["wolftarget"] = new LitJson.JsonData();
            // Each of the four inputLan slots whose type is not NONE adds its key and count to
            // wolftarget. Two slots with the same key keep only the later value.
            if (EditorLevelType.mEditorLevelType.inputLan1.mEditorLevelTypeObjType !=
                EditorLevelTypeObjType.NONE)
            {
                string key = EditorLevelType.mEditorLevelType.inputLan1.Key;
                int value = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputLan1.numField.text);
                resultAsJSON["Objective"]["wolftarget"][key] = value;
            }

            if (EditorLevelType.mEditorLevelType.inputLan2.mEditorLevelTypeObjType !=
                EditorLevelTypeObjType.NONE)
            {
                string key = EditorLevelType.mEditorLevelType.inputLan2.Key;
                int value = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputLan2.numField.text);
                resultAsJSON["Objective"]["wolftarget"][key] = value;
            }

            if (EditorLevelType.mEditorLevelType.inputLan3.mEditorLevelTypeObjType !=
                EditorLevelTypeObjType.NONE)
            {
                string key = EditorLevelType.mEditorLevelType.inputLan3.Key;
                int value = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputLan3.numField.text);
                resultAsJSON["Objective"]["wolftarget"][key] = value;
            }

            if (EditorLevelType.mEditorLevelType.inputLan4.mEditorLevelTypeObjType !=
                EditorLevelTypeObjType.NONE)
            {
                string key = EditorLevelType.mEditorLevelType.inputLan4.Key;
                int value = System.Int32.Parse(EditorLevelType.mEditorLevelType.inputLan4.numField.text);
                resultAsJSON["Objective"]["wolftarget"][key] = value;
            }
        }
        else if (this.leveldropdown.options[this.leveldropdown.value].text == "老虎关卡") //-------老虎关卡
        {
            // The tiger type writes one single-key object for each laohuArray entry and no
            // targetPeople.
            resultAsJSON["Objective"]["target"] = new LitJson.JsonData();
            for (int a = 0; a < EditorLevelType.mEditorLevelType.laohuArray.Length; a++)
            {
                LitJson.JsonData _data = new LitJson.JsonData();
                _data[EditorLevelType.mEditorLevelType.laohuArray[a].Key] =
                    System.Int32.Parse(EditorLevelType.mEditorLevelType.laohuArray[a].numField.text);
                resultAsJSON["Objective"]["target"].Add(_data);
            }
        }

        // These remaining-move skill values are the same for every level saved here, whatever its
        // type.
        resultAsJSON["Objective"]["RemainMoveChangeSkill"] = new LitJson.JsonData();
        resultAsJSON["Objective"]["RemainMoveChangeSkill"]["C_5_SKILL"] = 80;
        resultAsJSON["Objective"]["RemainMoveChangeSkill"]["V_SKILL"] = 120;
        resultAsJSON["Objective"]["RemainMoveChangeSkill"]["H_SKILL"] = 150;

        resultAsJSON["levelMasteryScore1"] = System.Int32.Parse(Iscore1.text);
        resultAsJSON["levelMasteryScore2"] = System.Int32.Parse(Iscore2.text);
        resultAsJSON["levelMasteryScore3"] = System.Int32.Parse(Iscore3.text);
        
        // A panda score of exactly 1 becomes 50000, in the field as well as in the file.
        if (System.Int32.Parse(IPandaScore.text) == 1)
        {
            IPandaScore.text = "50000";
        }
        resultAsJSON["iPandaScore"] = System.Int32.Parse(IPandaScore.text);

        // gemSpawnChance is written for every level type, with one key for each mubiaoArray entry.
        // A repeated key keeps its last value.
        resultAsJSON["gemSpawnChance"] = new LitJson.JsonData();
        for (int a = 0; a < EditorLevelType.mEditorLevelType.mubiaoArray.Length; a++)
        {
            resultAsJSON["gemSpawnChance"][EditorLevelType.mEditorLevelType.mubiaoArray[a].Key] =
                System.Int32.Parse(EditorLevelType.mEditorLevelType.mubiaoArray[a].numField.text);
        }

        resultAsJSON["board"] = new LitJson.JsonData();

        resultAsJSON["board"]["visibleSize"] = new LitJson.JsonData();
        // Width is the column count and height is the row count. LoadLevel reads them back into
        // mapV and mapH.
        resultAsJSON["board"]["visibleSize"]["width"] = iMaxColoms;
        resultAsJSON["board"]["visibleSize"]["height"] = iMaxRows;

        // ice.
        TempIceObj[,] iceTempObj = new TempIceObj[iMaxRows, iMaxColoms];
        // The first pass builds a full ice grid. Each anchor writes itself with index 0 and
        // spreads its key over its shape through GetPosList. Array row (rows-1-a) is visited for
        // each a, so anchors are handled from the last row to the first, and that order decides
        // which entry wins on overlapping cells.
        for (int a = 0; a < iMaxRows; a++)
        {
            for (int b = 0; b < iMaxColoms; b++)
            {
                if (IceArray[(iMaxRows - 1) - a, b] != null)
                {
                    TempIceObj script = new TempIceObj();
                    script.index = 0;
                    script.key = IceArray[(iMaxRows - 1) - a, b].Key;
                    iceTempObj[(iMaxRows - 1) - a, b] = script;

                    // The ice's anchor cell gets index 0 and every extra cell its shape covers
                    // gets index 1, save the cells that fall off the grid. A covered cell
                    // overwrites any entry written there before, and a later anchor at that cell
                    // overwrites it in turn.
                    List<Vector2> _pos = GetPosList((iMaxRows - 1) - a, b,
                        IceArray[(iMaxRows - 1) - a, b].shape,
                        IceArray[(iMaxRows - 1) - a, b].direction);
                    for (int k = 0; k < _pos.Count; k++)
                    {
                        TempIceObj script1 = new TempIceObj();
                        script1.index = 1;
                        script1.key = IceArray[(iMaxRows - 1) - a, b].Key;
                        // GetPosList only lowers the row and raises the column, so these two
                        // checks are enough to keep every written cell inside the grid.
                        if (_pos[k].x >= 0 && _pos[k].y < iMaxColoms)
                        {
                            iceTempObj[(int) _pos[k].x, (int) _pos[k].y] = script1;
                        }
                    }
                }
            }
        }

        // Rows are written from the last array row to the first, so output row a is array row
        // rows-1-a. A cell becomes "key#index#N#", or "X#0#N#" when it has no ice. Each row is
        // serialized as its own JSON string, which the replacements at the end turn back into a
        // plain array.
        resultAsJSON["board"]["ice"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                if (iceTempObj[(iMaxRows - 1) - a, b] != null)
                {
                    mybinArr[b] = iceTempObj[(iMaxRows - 1) - a, b].key + "#" +
                                  iceTempObj[(iMaxRows - 1) - a, b].index + "#N#";
                }
                else
                {
                    mybinArr[b] = "X#0#N#";
                }
            }

            resultAsJSON["board"]["ice"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // transfer.
        resultAsJSON["board"]["transfer"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                // A belt cell is written as "key#1#" with a "Q" marker, "key#2#" with "Z" and
                // "key#0#" with none. A cell without a belt is written as "N#0#", and any marker
                // on it is dropped.
                if (BeltArray[(iMaxRows - 1) - a, b] != null)
                {
                    if (BeltArray2[(iMaxRows - 1) - a, b] != null)
                    {
                        if (BeltArray2[(iMaxRows - 1) - a, b].Key == "Q")
                        {
                            mybinArr[b] = BeltArray[(iMaxRows - 1) - a, b].Key + "#1#";
                        }
                        else if (BeltArray2[(iMaxRows - 1) - a, b].Key == "Z")
                        {
                            mybinArr[b] = BeltArray[(iMaxRows - 1) - a, b].Key + "#2#";
                        }
                    }
                    else
                    {
                        mybinArr[b] = BeltArray[(iMaxRows - 1) - a, b].Key + "#0#";
                    }
                }
                else
                {
                    mybinArr[b] = "N#0#";
                }
            }

            resultAsJSON["board"]["transfer"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // sub.
        resultAsJSON["board"]["sub"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                // A sub cell cleared by deleteSub and not painted again is written as "X", the
                // plain cell CreateMap fills a new map with.
                mybinArr[b] = (CellObjArray[(iMaxRows - 1) - a, b] != null
                    ? CellObjArray[(iMaxRows - 1) - a, b].Key : "X") + "#@#0#@#";
            }

            resultAsJSON["board"]["sub"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // barrier.
        resultAsJSON["board"]["barrier"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                // Barrier cells are written as "key#0#" and empty cells as "N#0#". LoadLevel reads
                // only the key back.
                if (BarrierArray[(iMaxRows - 1) - a, b] != null)
                {
                    mybinArr[b] = BarrierArray[(iMaxRows - 1) - a, b].Key + "#0#";
                }
                else
                {
                    mybinArr[b] = "N#0#";
                }
            }

            resultAsJSON["board"]["barrier"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // obj.
        TempObj[,] ObjArr = new TempObj[iMaxRows, iMaxColoms];
        // The first pass fills ObjArr only for the pieces that span several cells. Every other
        // candy stays out of it and is written straight from the layer arrays in the second pass.
        for (int a = 0; a < iMaxRows; a++)
        {
            for (int b = 0; b < iMaxColoms; b++)
            {
                if (CandyObjArray[(iMaxRows - 1) - a, b] != null)
                {
                    TempObj script = new TempObj();
                    script.index = 0;
                    script.key = CandyObjArray[(iMaxRows - 1) - a, b].Key;
                    // Only "FM" and "QP" pieces are expanded over their shape. Their covered cells
                    // are numbered 1, 2, 3… in the order GetPosList returns them, and the anchor
                    // keeps 0; cells that fall off the grid are left out but keep their number.
                    if (script.key == "FM" ||
                        script.key == "QP")
                    {
                        ObjArr[(iMaxRows - 1) - a, b] = script;
                        int _index = 1;
                        List<Vector2> _pos = GetPosList((iMaxRows - 1) - a, b,
                            CandyObjArray[(iMaxRows - 1) - a, b].shape,
                            CandyObjArray[(iMaxRows - 1) - a, b].direction);
                        for (int k = 0; k < _pos.Count; k++)
                        {
                            TempObj script1 = new TempObj();
                            script1.index = _index++;
                            script1.key = CandyObjArray[(iMaxRows - 1) - a, b].Key;
                            if (_pos[k].x >= 0 && _pos[k].y < iMaxColoms)
                            {
                                ObjArr[(int) _pos[k].x, (int) _pos[k].y] = script1;
                            }
                        }
                    }
                }
            }
        }

        resultAsJSON["board"]["obj"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                // A multi-cell entry wins the cell and is written as "key#@#n#@#". Next comes a
                // candy: a skill candy "K_S" becomes "K#S#0#@#", and its drop is not written. A
                // plain candy becomes "K#@#0#D#" with a drop and "K#@#0#@#" without one. A lone
                // drop gives "@#@#0#D#", and an empty cell gives "@#@#0#@#".
                if (ObjArr[(iMaxRows - 1) - a, b] != null)
                {
                    mybinArr[b] = ObjArr[(iMaxRows - 1) - a, b].key + "#@#" + ObjArr[(iMaxRows - 1) - a, b].index +
                                  "#@#";
                }
                else if (CandyObjArray[(iMaxRows - 1) - a, b] != null)
                {
                    if (CandyObjSkillArray[(iMaxRows - 1) - a, b])
                    {
                        string key = CandyObjArray[(iMaxRows - 1) - a, b].Key;
                        mybinArr[b] = key.Split('_')[0].ToString() + "#" + key.Split('_')[1].ToString() + "#0#@#";
                    }
                    else if (CandyObjDropArray[(iMaxRows - 1) - a, b] != null &&
                             CandyObjDropArray[(iMaxRows - 1) - a, b])
                    {
                        mybinArr[b] = CandyObjArray[(iMaxRows - 1) - a, b].Key + "#@#0#" +
                                      CandyObjDropArray[(iMaxRows - 1) - a, b].Key + "#";
                    }
                    else
                    {
                        mybinArr[b] = CandyObjArray[(iMaxRows - 1) - a, b].Key + "#@#0#@#";
                    }
                }
                else if (CandyObjDropArray[(iMaxRows - 1) - a, b] != null && CandyObjDropArray[(iMaxRows - 1) - a, b])
                {
                    mybinArr[b] = "@#@#0#" + CandyObjDropArray[(iMaxRows - 1) - a, b].Key + "#";
                }
                else
                {
                    mybinArr[b] = "@#@#0#@#";
                }
            }

            resultAsJSON["board"]["obj"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // top.
        resultAsJSON["board"]["top"] = new LitJson.JsonData();
        for (int a = 0; a < iMaxRows; a++)
        {
            string[] mybinArr = new string[iMaxColoms];
            for (int b = 0; b < iMaxColoms; b++)
            {
                if (TopArray[(iMaxRows - 1) - a, b] != null)
                {
                    // An "I" piece's Index above 10 is written 10 lower, undoing LoadLevel's
                    // shift, so 13 is saved as 3.
                    int index = TopArray[(iMaxRows - 1) - a, b].Index;
                    if (index > 10 && TopArray[(iMaxRows - 1) - a, b].Key == "I")
                    {
                        index = index - 10;
                    }

                    // The four side flags become one character each, '1' or '0', in the order top1
                    // to top4. top1 and top3 together give "1010".
                    string _transfer = "0";
                    if (TopArray[(iMaxRows - 1) - a, b].top1)
                    {
                        _transfer = "1";
                    }
                    else
                    {
                        _transfer = "0";
                    }

                    if (TopArray[(iMaxRows - 1) - a, b].top2)
                    {
                        _transfer = _transfer + "1";
                    }
                    else
                    {
                        _transfer = _transfer + "0";
                    }

                    if (TopArray[(iMaxRows - 1) - a, b].top3)
                    {
                        _transfer = _transfer + "1";
                    }
                    else
                    {
                        _transfer = _transfer + "0";
                    }

                    if (TopArray[(iMaxRows - 1) - a, b].top4)
                    {
                        _transfer = _transfer + "1";
                    }
                    else
                    {
                        _transfer = _transfer + "0";
                    }

                    mybinArr[b] = TopArray[(iMaxRows - 1) - a, b].Key + "#" + index + "#" + _transfer + "#";
                }
                else
                {
                    // A cell with no top piece is written as "@#0#0#".
                    mybinArr[b] = "@#0#0#";
                }
            }

            resultAsJSON["board"]["top"].Add(LitJson.JsonMapper.ToJson(mybinArr));
        }

        // Removing backslashes and the quotes around "[" and "]" turns each row string back into a
        // real JSON array. Line breaks are then added after brackets, braces and commas, and taken
        // out again between quoted cell strings, so each board row ends up on one line. Any
        // backslash in a key or name is removed as well.
        string jsonStr = resultAsJSON.ToJson();
        jsonStr = jsonStr.Replace("\\", "");
        jsonStr = jsonStr.Replace("\"[", "[");
        jsonStr = jsonStr.Replace("]\"", "]");
        jsonStr = jsonStr.Replace("[", "[\r\n");
        jsonStr = jsonStr.Replace("]", "]\r\n");
        jsonStr = jsonStr.Replace(",", ",\r\n");
        jsonStr = jsonStr.Replace("}", "}\r\n");
        jsonStr = jsonStr.Replace("{", "{\r\n");
        jsonStr = jsonStr.Replace("{", "{\r\n");
        jsonStr = jsonStr.Replace("\",\r\n", "\",");
        jsonStr = jsonStr.Replace("]\r\n,", "],");
        jsonStr = jsonStr.Replace("[\r\n\"", "[\"");
        jsonStr = jsonStr.Replace("{\r\n\"", "{\"");
        jsonStr = jsonStr.Replace("\r\n\r\n", "\r\n");
        // This is the only write in the method. An exception from any parse above therefore leaves
        // the level file as it was.
        Singleton<FileManager>.Instance.SaveUserData(filename, jsonStr, path, true);
    }

    /// <summary>
    /// Clears the one layer whose option text is selected in the second dropdown. An unmatched text
    /// clears nothing.
    /// </summary>
    public void deleteLevelData()
    {
        if (this.dropdown2.options[this.dropdown2.value].text == "地形")
        {
            this.deleteSub();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "雪糕")
        {
            this.deleteIce();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "传送门")
        {
            this.deleteTransfer();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "障碍物")
        {
            this.deleteBarrier();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "糖果")
        {
            this.deleteObj();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "掉落糖果")
        {
            this.deleteCandyDrop();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "顶部")
        {
            this.deleteTop();
        }
        else if (this.dropdown2.options[this.dropdown2.value].text == "技能")
        {
            this.deleteSkill();
        }
    }

    public void SaveLevelPlay()
    {
        // The level is saved first. The scene change is started only if SaveLevel returns without
        // throwing, and it then waits one second.
        SaveLevel();
        StartCoroutine(SaveLevelPlay1());
    }

    public IEnumerator SaveLevelPlay1()
    {
        yield return new WaitForSeconds(1);
        // isNetLoadOver is cleared before GameScene is requested.
        LevelManager.isNetLoadOver = false;
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.GameScene);
    }

    /// <summary>
    /// Maps order IDs 1 to 10 to the character names written to targetPeople. Any other ID falls
    /// back to "cow", the same name as ID 1.
    /// </summary>
    public string GetPeopleByID(int iID)
    {
        string str = "cow";
        switch (iID)
        {
            case 1:
                str = "cow";
                break;
            case 2:
                str = "dog";
                break;
            case 3:
                str = "elephant";
                break;
            case 4:
                str = "leopard";
                break;
            case 5:
                str = "penguin";
                break;
            case 6:
                str = "hippo";
                break;
            case 7:
                str = "eagle";
                break;
            case 8:
                str = "crocodile";
                break;
            case 9:
                str = "owl";
                break;
            case 10:
                str = "sloth";
                break;
        }

        return str;
    }

    public List<Vector2> GetPosList(int row, int col, int shape, int direction)
    {
        // Returns the cells a multi-cell piece covers besides its anchor at (row, col), as row in
        // x and column in y. Offsets only go to lower rows and higher columns. For shapes 2, 6, 8
        // and 12, direction 1 extends the piece along rows and any other value along columns. A
        // shape not listed here gives an empty list, so the piece covers only its anchor.
        pos.Clear();
        if (shape == 2) // 1x2
        {
            // Shape 2 adds one cell: the row below in index (row - 1) for direction 1, otherwise
            // the next column.
            if (direction == 1)
            {
                pos.Add(new Vector2(row - 1, col));
            }
            else
            {
                pos.Add(new Vector2(row, col + 1));
            }
        }
        else if (shape == 4) //2x2
        {
            // Shape 4 ignores direction. At anchor (5, 2) it yields (5, 3), (4, 2) and (4, 3).
            pos.Add(new Vector2(row, col + 1));
            pos.Add(new Vector2(row - 1, col));
            pos.Add(new Vector2(row - 1, col + 1));
        }
        else if (shape == 6) //2x3
        {
            // Shape 6 covers three rows by two columns for direction 1, otherwise two rows by
            // three columns, adding five cells either way.
            if (direction == 1)
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row - 2, col));
                pos.Add(new Vector2(row - 2, col + 1));
            }
            else
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row, col + 2));
                pos.Add(new Vector2(row - 1, col + 2));
            }
        }
        else if (shape == 8) //2x4
        {
            // Shape 8 covers four rows by two columns for direction 1, otherwise two rows by four
            // columns, adding seven cells either way.
            if (direction == 1)
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row - 2, col));
                pos.Add(new Vector2(row - 2, col + 1));
                pos.Add(new Vector2(row - 3, col));
                pos.Add(new Vector2(row - 3, col + 1));
            }
            else
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row, col + 2));
                pos.Add(new Vector2(row - 1, col + 2));
                pos.Add(new Vector2(row, col + 3));
                pos.Add(new Vector2(row - 1, col + 3));
            }
        }
        else if (shape == 12) //3X4
        {
            // Shape 12 covers four rows by three columns for direction 1, otherwise three rows by
            // four columns, adding eleven cells. The order of this list sets the 1, 2, 3…
            // numbering SaveLevel gives to FM and QP cells.
            if (direction == 1)
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row - 2, col));
                pos.Add(new Vector2(row - 2, col + 1));
                pos.Add(new Vector2(row - 3, col));
                pos.Add(new Vector2(row - 3, col + 1));
                pos.Add(new Vector2(row, col + 2));
                pos.Add(new Vector2(row - 1, col + 2));
                pos.Add(new Vector2(row - 2, col + 2));
                pos.Add(new Vector2(row - 3, col + 2));
            }
            else
            {
                pos.Add(new Vector2(row, col + 1));
                pos.Add(new Vector2(row - 1, col));
                pos.Add(new Vector2(row - 1, col + 1));
                pos.Add(new Vector2(row, col + 2));
                pos.Add(new Vector2(row - 1, col + 2));
                pos.Add(new Vector2(row, col + 3));
                pos.Add(new Vector2(row - 1, col + 3));
                pos.Add(new Vector2(row - 2, col));
                pos.Add(new Vector2(row - 2, col + 1));
                pos.Add(new Vector2(row - 2, col + 2));
                pos.Add(new Vector2(row - 2, col + 3));
            }
        }

        return pos;
    }
}
