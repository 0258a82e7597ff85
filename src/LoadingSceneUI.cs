/*
 * Loading cover that publishes itself as action and hides through a BaseUIAnimation call.
 */
using UnityEngine;

/// <summary>
/// 选关场景的加载遮罩：场景打开时显示，地图页全部加载完后（LevelMapUI.checkLoadEnd）隐藏。
/// </summary>
public class LoadingSceneUI : MonoBehaviour
{
    public static LoadingSceneUI action;

    void Awake()
    {
        action = this;
    }

    public void HideLoadingSceneUI()
    {
        BaseUIAnimation.action.HideLoadingSceneUI(gameObject);
    }
}
