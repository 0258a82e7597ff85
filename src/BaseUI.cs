using UnityEngine;
using System.Collections;

/// <summary>
/// 所有弹出界面的基类。界面由 UIManager 打开：加载预设、挂上子类、调用 OnAwake/OnStart 并播放进场动效；
/// 关闭时由 CloseUI 播放退出动效，动效结束后 BaseUIAnimation.End 交给 UIManager 销毁并接着打开后续界面。
/// 基类自己不写 Awake/Start/Update，子类可以各自声明。
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// 正在关闭（退出动效中），UIManager 据此允许再打开一个同类界面
    /// </summary>
    [System.NonSerialized]
    public bool bClosing = false;

    /// <summary>
    /// 界面类型
    /// </summary>
    public abstract EnumUIType GetUIType();

    /// <summary>
    /// ui开始事件，UIManager 打开界面时调用
    /// </summary>
    public virtual void OnStart()
    {
    }

    /// <summary>
    /// 初始化脚本，在 OnStart 之前调用
    /// </summary>
    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// 释放脚本，UIManager 销毁界面前调用
    /// </summary>
    protected virtual void OnRelease()
    {
    }

    /// <summary>
    /// UIManager 创建界面后调用：初始化、开始事件、进场动效
    /// </summary>
    public void Load()
    {
        OnAwake();
        OnStart();
        switch (GetUIType())
        {
            // 游戏内的面板自己摆放，胜利界面带星星的进场由 WinUI 调 StartAnimation_WinUI
            case EnumUIType.GamePanelUI:
            case EnumUIType.WinUI:
                break;
            case EnumUIType.LoseUI:
            case EnumUIType.ReadyWinUI:
            case EnumUIType.TipWinUI:
                BaseUIAnimation.action.StartAnimation_CenterUI(gameObject);
                break;
            default:
                BaseUIAnimation.action.StartAnimation(gameObject);
                break;
        }
    }

    /// <summary>
    /// UIManager 销毁界面前调用
    /// </summary>
    public void Release()
    {
        OnRelease();
    }

    /// <summary>
    /// 关闭界面：播放退出动效，动效结束时 BaseUIAnimation.End 关闭它并打开后续界面。
    /// 调用方多数传 false，两种写法走同一流程；正在关闭时再调用不重复执行。
    /// </summary>
    public void CloseUI(bool bBool = true)
    {
        if (bClosing)
        {
            return;
        }
        bClosing = true;
        switch (GetUIType())
        {
            case EnumUIType.WinUI:
                BaseUIAnimation.action.ReleaseAnimation_WinUI(gameObject, GetUIType());
                break;
            case EnumUIType.LoseUI:
            case EnumUIType.ReadyWinUI:
            case EnumUIType.TipWinUI:
                BaseUIAnimation.action.ReleaseAnimation_CenterUI(gameObject, GetUIType());
                break;
            default:
                BaseUIAnimation.action.ReleaseAnimation(gameObject, GetUIType());
                break;
        }
    }
}
