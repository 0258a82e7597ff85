// GameScene's setup: what the Unity scene held (the camera, the Canvas the game panels open under, the board
// and the scene's scripts that the code reaches by their statics), and the piece prefab template, whose
// project components the code never asks for by type (CandySpawner only instantiates it).
// GameLogic is added last: its Start builds the level on the spawners that the others' Awake published.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void GameScene()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;

        // Panels opened by UIManager (GamePanelUI, ReadyGoUI, the win and lose panels) go under "Canvas".
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        new GameObject("BaseUIAnimation").AddComponent<BaseUIAnimation>();
        // The top sprites run to type 19 (topQC): more than a placeholder array holds.
        GameObject controller = new GameObject("GameController");
        controller.SetActive(false);
        controller.AddComponent<GameController>().TopSprite = EditorSprites("TopSprite", 20);
        controller.SetActive(true);

        // The board: pieces, cells and tops are placed by row and column under this object (0.76 a cell);
        // GameLogic centres it for the level's size.
        GameObject board = new GameObject("CandyParent");

        CandySpawner spawner = new GameObject("CandySpawner").AddComponent<CandySpawner>();
        spawner.CandyParent = board;
        spawner.CandyPrefab = CandyPrefab();

        new GameObject("DropController").AddComponent<DropController>();
        new GameObject("RemoveControlle").AddComponent<RemoveControlle>();
        new GameObject("SkillController").AddComponent<SkillController>();
        new GameObject("GribSpawner").AddComponent<GribSpawner>();
        new GameObject("TopSpawner").AddComponent<TopSpawner>();
        new GameObject("EffectSpawner").AddComponent<EffectSpawner>();
        new GameObject("CandyShuffleParent").AddComponent<CandyShuffleParent>();
        new GameObject("GameUI").AddComponent<GameUI>();
        // The booster icons (tapped to put a booster back unused) and the panda icon are real objects
        // with colliders, beside the board.
        GameObject skillBg = new GameObject("SkillBg");
        skillBg.SetActive(false);
        SkillBg bg = skillBg.AddComponent<SkillBg>();
        bg.Icon_spoon = Icon("Icon_spoon", 0);
        bg.Icon_dropper = Icon("Icon_dropper", 1);
        bg.Icon_brush = Icon("Icon_brush", 2);
        bg.Icon_xipai = Icon("Icon_xipai", 3);
        bg.Icon_cream = Icon("Icon_cream", 4);
        skillBg.SetActive(true);
        GameObject panda = new GameObject("pandaSkill");
        panda.SetActive(false);
        panda.AddComponent<pandaSkill>().pandaSkilliCon = Icon("pandaSkilliCon", 5);
        panda.SetActive(true);
        new GameObject("Guide").AddComponent<Guide>();
        new GameObject("SkillLevel").AddComponent<SkillLevel>();

        // The game panel's booster buttons carry their counts (SkilliNumber), as its prefab held them.
        GameObject panel = new GameObject("GamePanelUI");
        panel.isPlaceholder = true;
        panel.SetActive(false);
        GamePanelUI ui = panel.AddComponent<GamePanelUI>();
        foreach (GameObject b in new[] { ui.Gskill_spoon, ui.Gskill_dropper, ui.Gskill_brush, ui.Gskill_xipai, ui.Gskill_cream })
            b.AddComponent<SkilliNumber>();
        Wire(ui);
        Resources.RegisterPrefab(UIManager.UIPrefabPath + "GamePanelUI", panel);

        PassLevel pass = new GameObject("PassLevel").AddComponent<PassLevel>();
        pass.CandyParent = board;

        GameLogic logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        logic.mainCameraS = cam;
    }

    static GameObject Icon(string name, int slot)
    {
        GameObject icon = new GameObject(name);
        icon.transform.position = new Vector3(-2.4f + slot * 0.96f, -5f, 0);
        icon.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
        icon.AddComponent<SpriteRenderer>();
        return icon;
    }

    /// <summary>
    /// The piece: CandyObj and a box collider (one cell) on the root, and the "render" child with the
    /// SpriteRenderer and the CandyObjAnim that animates it.
    /// </summary>
    static GameObject CandyPrefab()
    {
        GameObject piece = new GameObject("CandyObj");
        Resources.RegisterPrefab("Prefabs/CandyObj", piece);
        piece.AddComponent<BoxCollider2D>().size = new Vector2(0.76f, 0.76f);

        GameObject render = new GameObject("render");
        render.transform.SetParent(piece.transform, false);
        render.AddComponent<SpriteRenderer>().sortingOrder = 2;

        CandyObj candy = piece.AddComponent<CandyObj>();
        Object.DestroyImmediate(candy.render);
        Object.DestroyImmediate(candy.candyObjAnim.gameObject);
        candy.render = render;

        CandyObjAnim anim = render.AddComponent<CandyObjAnim>();
        Object.DestroyImmediate(anim.candyObjScript.gameObject);
        Object.DestroyImmediate(anim.LinePrefab);
        anim.candyObjScript = candy;
        candy.candyObjAnim = anim;
        return piece;
    }
}
