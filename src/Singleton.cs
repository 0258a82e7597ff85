/*
 * Lazily creates one shared instance of T on the first access to Instance and returns that same
 * instance afterwards.
 */
using System;

// 普通类单例
public class Singleton<T> where T : class, new()
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (Singleton<T>._instance == null)
			{
				Singleton<T>._instance = Activator.CreateInstance<T>();
			}
			return Singleton<T>._instance;
		}
	}
}
