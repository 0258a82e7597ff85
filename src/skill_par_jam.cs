/*
 * SetStyle turns on only the particle at index iCandyType - 1; a type outside 1 to par.Length
 * turns all of them off.
 */
using UnityEngine;

/// <summary>
/// 铺地板（果酱）时在棋子上播放的粒子，颜色跟着棋子
/// </summary>
public class skill_par_jam : MonoBehaviour
{
	public GameObject[] par;		//每种颜色一个粒子，按棋子类型 1..6

	public void SetStyle(int iCandyType)
	{
		for (int i = 0; i < par.Length; i++)
		{
			par[i].SetActive(i == iCandyType - 1);
		}
	}
}
