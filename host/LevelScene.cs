// LevelScene's setup: what the Unity scene held (the camera, the Canvas with the map, the top bar and the
// loading cover, and the scene's touch checker). LevelMapUI is added before LevelSceneUI, so its Start
// (which publishes LevelMapUI.action and builds the map pages) runs first, as LevelSceneUI.Start expects.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void LevelScene()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;

        // Panels opened by UIManager go under the object named "Canvas".
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        new GameObject("GameControllerStart").AddComponent<GameControllerStart>();

        GameObject map = new GameObject("LevelMapUI");
        map.transform.SetParent(canvas.transform, false);
        // The scene holds the map's page list empty; InitMap adds the pages to it in order.
        map.AddComponent<LevelMapUI>().LMapBaseScript = new System.Collections.Generic.List<MapBaseScript>();

        GameObject top = new GameObject("LevelSceneUI");
        top.transform.SetParent(canvas.transform, false);
        Wire(top.AddComponent<LevelSceneUI>());

        GameObject loading = new GameObject("LoadingSceneUI");
        loading.transform.SetParent(canvas.transform, false);
        loading.AddComponent<LoadingSceneUI>();

        // SettingUI's switches show their state on the handles of their scrollbars (Scrollbar.handleRect), a
        // reference the panel's prefab sets; the template holds them, with the mask and Panel the panel's
        // entry and exit animations move.
        GameObject setting = new GameObject("SettingUI");
        new GameObject("mask").AddComponent<Image>().transform.SetParent(setting.transform, false);
        new GameObject("Panel").transform.SetParent(setting.transform, false);
        SettingUI settingUI = setting.AddComponent<SettingUI>();
        // The panel's box (a press on it keeps the panel open; one outside closes it).
        setting.AddComponent<BoxCollider2D>().size = new Vector2(6f, 8f);
        Wire(settingUI);
        foreach (Scrollbar bar in new[] { settingUI.MusicScrollbar, settingUI.SoundScrollbar })
        {
            GameObject handle = new GameObject("Handle");
            handle.transform.SetParent(bar.transform, false);
            handle.AddComponent<Image>();
            bar.handleRect = (RectTransform)handle.transform;
        }
        Resources.RegisterPrefab(UIManager.UIPrefabPath + "SettingUI", setting);
    }
}
