// LevelEditor's setup: what the Unity scene held (the camera, the Canvas, the GameController with the piece
// sprites, the editor with its board layers, palettes, dropdowns and goal panels, the goal panel script and the
// hidden piece picker), and the editor's prefab templates (a cell, an ice cell, a palette button, a goal slot,
// a picker icon) with the inspector values that placeholders can't give: the dropdowns' options, the sprite
// arrays longer than a placeholder array, the goal slot arrays (empty, as a scene saves them) and which panels
// start hidden. The editor's components are added to inactive objects and set before their Awake runs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void LevelEditor()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        new GameObject("GameController").AddComponent<GameController>();

        // The goal panels' script (Awake publishes EditorLevelType.mEditorLevelType) and the piece picker,
        // hidden until a goal slot opens it.
        GameObject typeObj = new GameObject("EditorLevelType");
        typeObj.transform.SetParent(canvas.transform, false);
        typeObj.SetActive(false);
        EditorLevelType levelType = typeObj.AddComponent<EditorLevelType>();
        foreach (EditorLevelTypeObj slot in levelType.dindanArray) Object.DestroyImmediate(slot.gameObject);
        foreach (EditorLevelTypeObj slot in levelType.laohuArray) Object.DestroyImmediate(slot.gameObject);
        foreach (EditorLevelTypeObj slot in levelType.mubiaoArray) Object.DestroyImmediate(slot.gameObject);
        levelType.dindanArray = new EditorLevelTypeObj[0];
        levelType.laohuArray = new EditorLevelTypeObj[0];
        levelType.mubiaoArray = new EditorLevelTypeObj[0];
        Object.DestroyImmediate(levelType.levelTypePrefab);
        levelType.levelTypePrefab = EditorLevelTypeObjPrefab();

        GameObject select = new GameObject("LevelSelect");
        select.transform.SetParent(canvas.transform, false);
        select.SetActive(false);
        EditorLevelSelect picker = select.AddComponent<EditorLevelSelect>();
        Object.DestroyImmediate(picker.mGameObj);
        picker.mGameObj = EditorLevelSelectObjPrefab();
        Object.DestroyImmediate(picker.levelTypeObj.gameObject);   // set by the goal slot that opens the picker
        picker.levelTypeObj = null;
        Object.DestroyImmediate(levelType.LevelSelect);
        levelType.LevelSelect = select;
        Wire(levelType);
        typeObj.SetActive(true);

        // The editor; its board layers share one origin, cell (0, 0) (cells are placed by
        // DataManager.GetPositionByRowCol, 0.76 a cell up and right of it), set so that the largest map, 9×9,
        // sits in the middle of the screen and smaller ones fit from its lower left corner.
        GameObject editorGo = new GameObject("LevelEditor");
        editorGo.SetActive(false);
        LevelEditor editor = editorGo.AddComponent<LevelEditor>();

        GameObject board = new GameObject("Board");
        board.transform.localPosition = new Vector3(-4 * 0.76f, -4 * 0.76f, 0);
        foreach (GameObject placeholder in new[] { editor.CellParent, editor.IceParent, editor.BeltParent,
                     editor.BeltParent2, editor.BarrierParent, editor.CandyParent, editor.CandyDropParent,
                     editor.TopParent, editor.CellPrefab, editor.IcePrefab, editor.mGameObj })
            Object.DestroyImmediate(placeholder);
        editor.CellParent = EditorChild(board, "CellParent");
        editor.IceParent = EditorChild(board, "IceParent");
        editor.BeltParent = EditorChild(board, "BeltParent");
        editor.BeltParent2 = EditorChild(board, "BeltParent2");
        editor.BarrierParent = EditorChild(board, "BarrierParent");
        editor.CandyParent = EditorChild(board, "CandyParent");
        editor.CandyDropParent = EditorChild(board, "CandyDropParent");
        editor.TopParent = EditorChild(board, "TopParent");

        editor.CellPrefab = EditorCellPrefab("EditorObj", true);
        editor.IcePrefab = EditorCellPrefab("EditorIceObj", false);
        editor.mGameObj = EditorSelectObjPrefab();

        editor.TransferSprite = EditorSprites("TransferSprite", 16);
        editor.TopSprite = EditorSprites("TopSprite", 49);

        // The candy and top palettes sit inside their tool's panel.
        editor.objPar.transform.SetParent(editor.objTr.transform, false);
        editor.topTr2.transform.SetParent(editor.topTr.transform, false);

        // The tool dropdown (paint) and the delete dropdown list the same layers; the level dropdown the goals.
        string[] tools = { "地形", "雪糕", "传送门", "障碍物", "糖果", "掉落糖果", "顶部", "技能" };
        EditorOptions(editor.dropdown, tools);
        EditorOptions(editor.dropdown2, tools);
        EditorOptions(editor.leveldropdown, new[] { "订单类型", "饼干关卡", "收集地板", "雪糕关卡", "巧克力关卡", "狼关卡", "老虎关卡" });
        editor.dropdown.onValueChanged.AddListener(v => editor.changeType());
        editor.leveldropdown.onValueChanged.AddListener(v => editor.changeLevelType());

        // Only the terrain palette shows at the start (Awake shows it); the other panels wait for their dropdown.
        foreach (GameObject panel in new[] { editor.iceTr, editor.transferTr, editor.barrierTr, editor.objTr,
                     editor.objDropTr, editor.topTr, editor.skillTr, editor.dingdanTr, editor.bingganTr,
                     editor.xuegaoTr, editor.qiaokeliTr, editor.lanTr, editor.laohuTr, editor.mubiaoTr })
            panel.SetActive(false);

        Wire(editor);
        editorGo.SetActive(true);
    }

    static GameObject EditorChild(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Sprite[] EditorSprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    static void EditorOptions(Dropdown dropdown, string[] texts)
    {
        dropdown.ClearOptions();
        dropdown.AddOptions(new List<string>(texts));
    }

    /// <summary>A board cell: EditorObj (its render children are placeholders) and, for the paintable cells, a
    /// box collider of one cell so that a press finds the cell under it.</summary>
    static GameObject EditorCellPrefab(string name, bool collider)
    {
        GameObject cell = new GameObject(name);
        Resources.RegisterPrefab("Prefabs/LevelEditor/" + name, cell);
        cell.AddComponent<EditorObj>();
        if (collider) cell.AddComponent<BoxCollider2D>().size = new Vector2(0.76f, 0.76f);
        return cell;
    }

    /// <summary>A palette button: its Button calls SelectObj.</summary>
    static GameObject EditorSelectObjPrefab()
    {
        GameObject go = new GameObject("EditorSelectObj");
        Resources.RegisterPrefab("Prefabs/LevelEditor/EditorSelectObj", go);
        go.AddComponent<Image>();
        EditorSelectObj obj = go.AddComponent<EditorSelectObj>();
        Object.DestroyImmediate(obj.sp.gameObject);   // initObj takes the button's own Image
        Wire(obj);
        return go;
    }

    /// <summary>A goal slot: the piece image, the count and character fields; its Button opens the picker.</summary>
    static GameObject EditorLevelTypeObjPrefab()
    {
        GameObject go = new GameObject("EditorLevelTypeObj");
        Resources.RegisterPrefab("Prefabs/LevelEditor/EditorLevelTypeObj", go);
        go.AddComponent<Image>();
        EditorLevelTypeObj obj = go.AddComponent<EditorLevelTypeObj>();
        Wire(obj);
        return go;
    }

    /// <summary>A picker icon: its Button hands its piece to the goal slot.</summary>
    static GameObject EditorLevelSelectObjPrefab()
    {
        GameObject go = new GameObject("EditorLevelSelectObj");
        Resources.RegisterPrefab("Prefabs/LevelEditor/EditorLevelSelectObj", go);
        go.AddComponent<Image>();
        EditorLevelSelectObj obj = go.AddComponent<EditorLevelSelectObj>();
        Wire(obj);
        return go;
    }
}
