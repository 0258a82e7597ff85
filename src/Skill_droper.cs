/*
 * Activates only the particle for the piece type, where type 1 maps to par[0]; a type outside 1 to
 * par.Length shows none.
 */
using UnityEngine;

/// <summary>
/// 吸管道具飞向同色棋子的粒子，颜色跟着棋子
/// </summary>
public class Skill_droper : MonoBehaviour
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
