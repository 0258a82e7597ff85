/*
 * TouchChecker converts a screen position through the main camera into world space and returns the
 * object whose 2D collider covers that point, or null when there is none.
 */
using System;
using UnityEngine;

/// <summary>
/// 选关场景的控制：点击检测
/// </summary>
public class GameControllerStart : MonoBehaviour
{
    public static GameControllerStart Instance;

    void Awake()
    {
        Instance = this;
    }

    //屏幕坐标下点到的物体（2D 碰撞体），没有返回 null
    public GameObject TouchChecker(Vector3 screenPos)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
        Collider2D collider = Physics2D.OverlapPoint(new Vector2(worldPos.x, worldPos.y));
        if (collider)
        {
            return collider.gameObject;
        }
        return null;
    }
}
