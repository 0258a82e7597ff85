using System;
using UnityEngine;

/// <summary>
/// 给普通类（和会被关掉的界面）跑协程，跨场景不销毁
/// </summary>
public class CoroutineController : DDOLSingleton<CoroutineController>
{
}
