/*
 * Lazy MonoBehaviour singleton base. When _Instance is null, Instance creates a GameObject named
 * after T, keeps it across scene loads and adds T to it; quitting clears the reference.
 */
using System;
using UnityEngine;

// 跨场景不销毁的 MonoBehaviour 单例
public abstract class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
{
	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (DDOLSingleton<T>._Instance == null)
			{
				GameObject gameObject = new GameObject(typeof(T).Name);
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				DDOLSingleton<T>._Instance = gameObject.AddComponent<T>();
			}
			return DDOLSingleton<T>._Instance;
		}
	}

	private void OnApplicationQuit()
	{
		DDOLSingleton<T>._Instance = (T)((object)null);
	}
}
