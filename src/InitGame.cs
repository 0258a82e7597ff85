/*
 * Boot entry of the main scene. On the first launch, detected by GameActivity.activity being
 * unset, Start loads data, initializes the user, creates the persistent controller objects and
 * switches to the level scene. When the scene is entered again, Awake carries bFirstInLevelS over
 * from the previous instance. Update then lets a tap return to the level scene, or the Android
 * back key toggle the exit screen.
 */
using System;
using UnityEngine;

/// <summary>
/// 主场景的启动：第一次进入时读配置表、建新玩家、创建常驻对象，然后进入选关场景。
/// 从选关场景退出回到主场景时停在这里：返回键打开退出界面（在主场景退出就是关掉游戏），点一下回到选关。
/// </summary>
public class InitGame : MonoBehaviour
{
    //国内版（发布时设置，默认国际版）
    public static bool isChina = false;
    public static InitGame Action;
    //已经进过选关场景
    public bool bFirstInLevelS = false;

    void Awake()
    {
        // ReferenceEquals bypasses Unity's overloaded null check, so a previous instance that was
        // already destroyed still hands over its flag.
        if (!ReferenceEquals(Action, null))
        {
            bFirstInLevelS = Action.bFirstInLevelS;
        }
        Action = this;
    }

    void Start()
    {
        //常驻对象还没有，说明是刚启动
        if (!GameActivity.activity)
        {
            bFirstInLevelS = false;
            Boot();
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
        }
    }

    private void Boot()
    {
        Singleton<DataManager>.Instance.LoadData();
        Singleton<UserManager>.Instance.InitUser();

        new GameObject("BaseUIAnimation").AddComponent<BaseUIAnimation>();
        CoroutineController coroutine = DDOLSingleton<CoroutineController>.Instance;
        new GameObject("SoundController").AddComponent<SoundController>();
        new GameObject("MusicController").AddComponent<MusicController>();
        new GameObject("GameActivity").AddComponent<GameActivity>();
        new GameObject("GamePush").AddComponent<GamePush>();
        new GameObject("DebugManager").AddComponent<DebugManager>();
        new GameObject("FaceBookApi").AddComponent<FaceBookApi>();
        new GameObject("PayManager").AddComponent<PayManager>();
    }

    void Update()
    {
        //返回键：关掉或打开退出界面
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (ExitUI.action)
            {
                ExitUI.action.CloseUI(false);
            }
            else
            {
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.ExitUI);
            }
            // Returning here keeps the same frame from also changing scene.
            return;
        }

        //点一下进入选关
        if (Input.GetMouseButtonDown(0) && !ExitUI.action)
        {
            Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
        }
    }
}
