/*
 * Records the requested scene type in DataManager, then loads the Unity scene whose name equals
 * the enum member's name.
 */
using System;
using UnityEngine;

/// <summary>
/// 场景切换
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
    public void ChangeScene(EnumSceneType sceneType)
    {
        Singleton<DataManager>.Instance.ChangeSceneType = sceneType;
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneType.ToString());
    }
}
